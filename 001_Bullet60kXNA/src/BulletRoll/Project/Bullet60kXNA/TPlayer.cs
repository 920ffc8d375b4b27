/*
 * The player ship. It moves by the shared key input, scaled by MoveSpeed and the slow level, and
 * is clamped to 0..639 by 0..479. It draws a light flash on the frame after Damaged is called.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bullet60k
{
	public class TPlayer : TGameObject
	{
		readonly Vector2 Move = new Vector2(0.25f, 0.25f);

		public Vector2 Pos;
		public int SlowLv;

		public int Damage;
		bool NowDamaged;

		public TPlayer(TBullet60k owner) : base(owner)
		{
			Pos = new Vector2(320.0f, 440.0f);
			SlowLv = 0;
		}

		public override void Reset()
		{
			Damage = 0;

			NowDamaged = false;
		}
		
		/// <summary>
		/// Step = 0.25 × direction × MoveSpeed × SlowLvSpeed; moving right with MoveSpeed 2 at
		/// level 0 gives 0.25×1×2×4 = 2 px.
		/// </summary>
		public override void Update()
		{
			// 上下左右移動
			Pos += Move * o.Key.Move * o.Key.MoveSpeed * o.SlowLvSpeed[o.SlowLv];

			// 画面から出ないようにする
			if (Pos.X < 0)
				Pos.X = 0;
			else if (Pos.X >= 640-1)
				Pos.X = 640-1;
			if (Pos.Y < 0)
				Pos.Y = 0;
			else if (Pos.Y >= 480-1)
				Pos.Y = 480-1;
		}

		public override void Draw()
		{
			var t = o.Textures[(int)TBullet60k.TTextureID.Fighter];
			var t2 = o.Textures[(int)TBullet60k.TTextureID.Light];

			// 自機描画
			o.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
			o.SpriteBatch.Draw(t, Pos, null, Color.White, 0, new Vector2(15, 20), 1, SpriteEffects.None, 0);

			// ダメージエフェクト
			if (NowDamaged)
			{
				// Cleared while drawing, so each hit flashes for only the next drawn frame.
				NowDamaged = false;
				o.SpriteBatch.Draw(t2, Pos, null, Color.White, 0, new Vector2(32, 32), 1, SpriteEffects.None, 0);
			}

			o.SpriteBatch.End();
		}

		public void Damaged()
		{
			Damage++;
			NowDamaged = true;
		}
	}
}
