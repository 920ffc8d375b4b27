/*
 * A single bullet stored by value. It spawns at a random point in the top 640x120 strip with a
 * random angle. Each step it moves by its Move vector times the slow-level speed, and Update
 * returns true once it is more than 10 pixels off screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ExUtils.Xna;

namespace Bullet60k
{
	// 弾
	public struct TBullet
	{
		public Vector2 Pos;
		public Vector2 Move;

		public float Roll;

		// 初期化
		public void Initialize(Random random)
		{
			Pos = new Vector2(random.Next(640), random.Next(120));
			Roll = (float)(random.NextDouble() * 2 * Math.PI);
			// Passes a magnitude from 0.10 to 0.49, together with Roll, to Vector2Ex.Roll.
			Move = Vector2Ex.Roll((10 + random.Next(40)) / 100f, Roll);
		}
		
		// 更新処理
		public bool Update(int speed)
		{
			Pos += Move * speed;

			// 画面外
			if (Pos.X < -10 || Pos.X > 640+10 || Pos.Y < -10 || Pos.Y > 480+10)
				return true;
			else
				return false;
		}

		// 描画
		public void Draw(SpriteBatch batch, Texture2D tex)
		{
			// Rotates by Roll about pixel (8, 4) of the texture.
			batch.Draw(tex, Pos, null, Color.White, Roll, new Vector2(8, 4), 1, SpriteEffects.None, 0);
		}
	}
}
