/*
 * Hosts the bullet-dodging demo in a 640x480 window. Each Update reads the keyboard into the
 * shared TGameKey and SlowLv, then updates the bullets, player and world in that order. Draw and
 * Reset walk the same list. Game objects reach the textures, font, keys and one another through
 * this instance.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ExUtils.Xna;

namespace Bullet60k
{
	public class TBullet60k : Game
	{	// システム
		GraphicsDeviceManager Graphics;

		TFps Fps;

		TGameObject[] ObjectList;

		/// <summary>
		/// Current and previous keyboard states; comparing them lets IsKeyPush fire once per press.
		/// </summary>
		KeyboardState Key_new, Key_old;

		// ゲーム
		public TGameKey Key { get; private set; }
		public TWorld World { get; private set; }
		public TPlayer Player { get; private set; }
		public TBullets Bullets { get; private set; }
	
		/// <summary>
		/// Index into SlowLvSpeed (4, 2, 1), clamped to 0..2 in Update; a higher level slows both
		/// bullets and player.
		/// </summary>
		public int SlowLv;
		
		// グラフィックス
		public SpriteBatch SpriteBatch { get; private set; }
		public SpriteFont Font { get; private set; }
		public TContentList<Texture2D> Textures { get; private set; }
		public enum TTextureID
		{
			Fighter, Light, Shot
		}
		/// <summary>
		/// Textures are looked up by casting TTextureID to int, so this order must match the enum.
		/// </summary>
		readonly string[] TextureAssets =
		{
			"Fighter", "Light", "Shot"
		};

		// 処理
		public readonly int[] SlowLvSpeed = new int[]{4, 2, 1};

		public TBullet60k()
		{
			Graphics = new GraphicsDeviceManager(this);
			Graphics.PreferredBackBufferWidth = 640;
			Graphics.PreferredBackBufferHeight = 480;

			Content.RootDirectory = "Content";
			
			// Update and Draw run as fast as possible rather than at a fixed rate, and all
			// movement is per frame, so game speed follows the frame rate.
			IsFixedTimeStep = false;			
		}

		protected override void Initialize()
		{
			Fps = new TFps(this);
			Components.Add(Fps);

			Key = new TGameKey();
			World = new TWorld(this);
			Player = new TPlayer(this);
			Bullets = new TBullets(this);

			// Order matters: bullets and player move before World checks for hits, and World's
			// text draws over them.
			ObjectList = new TGameObject[] {Bullets, Player, World};

			base.Initialize();
		}

		protected override void LoadContent()
		{
			// Create a new SpriteBatch, which can be used to draw textures.
			SpriteBatch = new SpriteBatch(GraphicsDevice);
			Font = Content.Load<SpriteFont>("Arial");

			Textures = new TContentList<Texture2D>(Content);
			Textures.Load(TextureAssets);

			Fps.DrawString = "FPS: %d";
			Fps.SpriteFont = Font;
			Fps.Show = true;

			Reset();

			base.LoadContent();
		}

		protected override void Update(GameTime gameTime)
		{
			Key_new = Keyboard.GetState();

			if (Key_new.IsKeyDown(Keys.Escape))
				Exit();

			if (IsKeyPush(Key_new, Key_old, Keys.F1))
				Reset();

			if (Key_new.IsKeyDown(Keys.F2))
				Key.ShotCheat = true;
			else
				Key.ShotCheat = false;


			if (IsKeyPush(Key_new, Key_old, Keys.F4))
				Graphics.ToggleFullScreen();

			Key.Move = new Vector2(0, 0);
			if (Key_new.IsKeyDown(Keys.Left))
				Key.Move.X--;
			if (Key_new.IsKeyDown(Keys.Right))
				Key.Move.X++;
			if (Key_new.IsKeyDown(Keys.Up))
				Key.Move.Y--;
			if (Key_new.IsKeyDown(Keys.Down))
				Key.Move.Y++;

			// Holding Shift halves the player's movement step.
			if (Key_new.IsKeyDown(Keys.LeftShift))
				Key.MoveSpeed = 1;
			else
				Key.MoveSpeed = 2;

			if (IsKeyPush(Key_new, Key_old, Keys.Z))
				SlowLv++;
			if (IsKeyPush(Key_new, Key_old, Keys.X))
				SlowLv--;
			if (SlowLv < 0)
				SlowLv = 0;
			else if (SlowLv > 2)
				SlowLv = 2;

			// Stored last so that every IsKeyPush check above compares against the previous frame.
			Key_old = Key_new;

			Array.ForEach<TGameObject>(ObjectList, obj => obj.Update());

			base.Update(gameTime);
		}

		protected override void Draw(GameTime gameTime)
		{
			GraphicsDevice.Clear(Color.Black);

			Array.ForEach<TGameObject>(ObjectList, obj => obj.Draw());

			base.Draw(gameTime);
		}

		void Reset()
		{
			Array.ForEach<TGameObject>(ObjectList, obj => obj.Reset());
		}

		// キー押したかどうか
		bool IsKeyPush(KeyboardState newState, KeyboardState oldState, Keys key)
		{
			if (newState.IsKeyDown(key) && oldState.IsKeyUp(key))
				return true;
			else
				return false;
		}
	}
}
