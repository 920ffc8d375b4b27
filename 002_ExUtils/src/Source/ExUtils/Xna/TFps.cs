/*
 * Game component that counts Update and Draw calls, and once more than a second has passed it
 * publishes the finished window's counts as UCount and DCount. When Show is set, it draws
 * DrawString with %d replaced by the draw count and %u by the update count.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ExUtils.Xna
{
    public class TFps : DrawableGameComponent
    {
        public int DCount { get; private set; }

        public int UCount { get; private set; }

        public bool Show;

        public string DrawString;

        public Vector2 Pos;

        public Color Color;

        public SpriteFont SpriteFont;

        private SpriteBatch SpriteBatch;

        private readonly TimeSpan SampleSpan = TimeSpan.FromSeconds(1.0);
        private int DrawCount;
        private int UpdateCount;
        private int LastUpdateTime;

        public TFps(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            DCount = 0;
            UCount = 0;
            // Hidden by default; SpriteFont is not set here, so it must be assigned before Show is
            // turned on.
            Show = false;
            DrawString = "%d";
            Pos = Vector2.Zero;

            Color = Color.White;

            DrawCount = 0;
            UpdateCount = 0;
            LastUpdateTime = Environment.TickCount;
            base.Initialize();
        }

        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            // The uint cast keeps the elapsed time correct when Environment.TickCount wraps from
            // int.MaxValue to negative values.
            if ((uint)(Environment.TickCount - LastUpdateTime) > SampleSpan.TotalMilliseconds)
            {
                DCount = DrawCount;
                UCount = UpdateCount;
                DrawCount = 0;
                UpdateCount = 0;
                LastUpdateTime = Environment.TickCount;
            }
            // Counted after the window check, so the call that closes a window counts toward the
            // next one.
            UpdateCount += 1;
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (Show)
            {
                var text = DrawString.Replace("%d", DCount.ToString());
                text = text.Replace("%u", UCount.ToString());
                SpriteBatch.Begin();
                SpriteBatch.DrawString(SpriteFont, text, Pos, Color);
                SpriteBatch.End();
            }

            // Counted whether or not text is shown.
            DrawCount += 1;
            base.Draw(gameTime);
        }
    }
}
