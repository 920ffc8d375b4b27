/*
 * Base for frame objects: holds the owning game and offers empty Reset, Update and Draw hooks.
 */
namespace Bullet60k
{
	public class TGameObject
	{
		protected TBullet60k o { get; private set; }

		public TGameObject(TBullet60k owner)
		{
			o = owner;
		}

		public virtual void Reset()
		{
		}

		public virtual void Update()
		{
		}

		public virtual void Draw()
		{
		}
	}
}
