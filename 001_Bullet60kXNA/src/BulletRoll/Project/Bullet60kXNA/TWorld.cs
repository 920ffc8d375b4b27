/*
 * Keeps score and game-over state. Score counts Update frames until GameOver is set. Each frame it
 * asks the bullets whether one touches the player; a hit adds damage and ends the game. Draw
 * prints the slow level, bullet level, bullet count, score and damage, with the last two turning
 * yellow after game over.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bullet60k
{
	// 全体管理
	// スコアとかも含む
	public class TWorld : TGameObject
	{
		// ゲームオーバーフラグ
		public bool GameOver;
		// ゲームオーバーになるまでのFrame
		public int Score;

		public TWorld(TBullet60k owner) : base(owner)
		{
		}

		public override void Reset()
		{
			GameOver = false;
			Score = 0;
		}

		/// <summary>
		/// Hit checks keep running after game over, so Damage can still rise while Score stays
		/// fixed.
		/// </summary>
		public override void Update()
		{
			// スコア加算
			if (!GameOver)
				Score++;

			// 当たり判定を行う
			HitCheck();
		}

		public override void Draw()
		{
			var font = o.Font;

			o.SpriteBatch.Begin();

			// 設定値
			o.SpriteBatch.DrawString(font, "Slow-Lv: " + o.SlowLv.ToString() + "/2", new Vector2(0, 16), Color.White);
			o.SpriteBatch.DrawString(font, "Bullet-Lv: " + o.Bullets.Lv.ToString(), new Vector2(0, 32), Color.White);
			o.SpriteBatch.DrawString(font, "Bullet-Count: " + o.Bullets.Count.ToString(), new Vector2(0, 48), Color.White);

			// ゲーム進行状況
			var color = GameOver ? Color.Yellow : Color.White;
			o.SpriteBatch.DrawString(font, "Score: " + Score, new Vector2(460, 0), color);
			o.SpriteBatch.DrawString(font, "Damage: " + o.Player.Damage, new Vector2(460, 16), color);
			
			o.SpriteBatch.End();
		}

		public void SetGameOver()
		{
			GameOver = true;
		}

		// 自機に当たっているか
		void HitCheck()
		{
			if (o.Bullets.HitCheck(o.Player.Pos))
			{
				o.Player.Damaged();
				SetGameOver();
			}
		}
	}
}
