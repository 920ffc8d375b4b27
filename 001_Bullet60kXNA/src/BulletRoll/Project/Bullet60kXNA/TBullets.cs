/*
 * Holds the bullet pool and its spawn level. Each frame it moves every bullet by the current
 * slow-level speed, raises Lv, and adds Lv/100+1 new bullets. It draws them additively with the
 * Shot texture and reports whether any bullet lies within one pixel of a point.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ExUtils.Collections;
using ExUtils.Xna;

namespace Bullet60k
{
	public class TBullets : TGameObject
	{
		TDataList<TBullet> Items;
		Random Random;

		public int Count { get { return Items.Count; } }
		
		public int Lv;

		public TBullets(TBullet60k owner) : base(owner)
		{
			Items = new TDataList<TBullet>(65535);
			Random = new Random();
		}

		public override void Reset()
		{
			Items.Clear();

			Lv = 0;
		}

		public override void Update()
		{
			// 位置の更新
			Items.ForEach(id => Items.Data[id].Update(o.SlowLvSpeed[o.SlowLv]));

			// The F2 cheat raises Lv a hundred times faster and sets game over, which stops the
			// score.
			if (o.Key.ShotCheat)
			{
				Lv += 100;
				o.World.SetGameOver();
			}
			else
				Lv++;

			// 新規追加
			for (var i = 0; i <= Lv/100; i++)
				Items.Add(id => Items.Data[id].Initialize(Random));
		}

		public override void Draw()
		{
			var t = o.Textures[(int)TBullet60k.TTextureID.Shot];

			// 弾を描画
			o.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
			Items.ForEach(id => Items.Data[id].Draw(o.SpriteBatch, t));
			o.SpriteBatch.End();
		}

		// 当たり
		public bool HitCheck(Vector2 vector)
		{
			int targetIndex = Items.Find(id =>
			{
				var v = Vector2.Subtract(Items.Data[id].Pos, vector);
				// Square test: |dx| and |dy| both under 1, so an offset of (0.9, -0.5) counts as a
				// hit.
				if (Math.Abs(v.X) < 1 && Math.Abs(v.Y) < 1)
					return true;
				else
					return false;
			});

			if (targetIndex == -1)
				return false;
			else
				return true;
		}
	}
}
