/*
 * Per-frame input snapshot written by TBullet60k.Update and read by objects.
 */
using Microsoft.Xna.Framework;

namespace Bullet60k
{
	// キー入力
	// XNA依存だけど入力
	public class TGameKey
	{	
		public bool ShotCheat;

		public Vector2 Move;
		public int MoveSpeed;
	}
}
