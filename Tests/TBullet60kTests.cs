/*
 * Drives the real game one frame at a time with simulated keys, then checks movement, spawning,
 * hits, restart and debug keys. Each test builds a fresh game and reaches the held-key list and
 * the bullet store through reflection, so it can press keys and place bullets directly. Several
 * keys act only on a fresh press, so tests put an empty Tick between repeated presses.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Bullet60k;
using ExUtils.Collections;
using ExUtils.Xna;
using Xunit;

// SDL のウィンドウを開くので、ゲームは同時に一つだけ
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TBullet60kTests : System.IDisposable
{
	readonly TBullet60k Game = new TBullet60k();
	readonly List<Keys> Held;
	readonly TDataList<TBullet> Items;

	public TBullet60kTests()
	{
		Game.RunOneFrame();
		// Keyboard.GetState() が読むリスト (SDL のキーイベントが埋める)
		Held = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Items = (TDataList<TBullet>)typeof(TBullets).GetField("Items", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.Bullets);
	}

	public void Dispose()
	{
		Game.Dispose();
	}

	// keys を押したまま1フレーム進める
	void Tick(params Keys[] keys)
	{
		// The list is replaced rather than appended. A key passed in consecutive ticks stays held,
		// and Tick() with no keys releases every key.
		Held.Clear();
		Held.AddRange(keys);
		Game.Tick();
	}

	int AddBullet(Vector2 pos, Vector2 move)
	{
		var bullet = -1;
		// If the list is full, Add refuses and the result stays -1.
		Items.Add(id => { bullet = id; Items.Data[id].Pos = pos; Items.Data[id].Move = move; });
		return bullet;
	}

	[Fact]
	public void StartLoadsContentAndSpawnsBullets()
	{
		Assert.All(new object[] { Game.Key, Game.World, Game.Player, Game.Bullets, Game.Font }, Assert.NotNull);
		Assert.Equal(new[] { 30, 64, 16 }, new[] { Game.Textures[0].Width, Game.Textures[1].Width, Game.Textures[2].Width });
		Assert.Equal(1, Game.Bullets.Count);
	}

	[Fact]
	public void BulletsMoveLeaveTheScreenAndSpawnByLv()
	{
		Items.Clear();
		var inside = AddBullet(new Vector2(100, 100), new Vector2(1, 0.5f));
		AddBullet(new Vector2(-5, 100), new Vector2(-1, 0));	// -9: 10 以内なので残る
		AddBullet(new Vector2(648, 100), new Vector2(1, 0));	// 652: 消える
		Game.Bullets.Lv = 199;
		Tick();
		// At the starting slow level a bullet advances four times Move per frame: (100,100) +
		// 4*(1,0.5) = (104,102).
		Assert.Equal(new Vector2(104, 102), Items.Data[inside].Pos);
		Assert.Equal(200, Game.Bullets.Lv);
		// The bullet at 648 is dropped past the margin, and reaching Lv 200 adds three new
		// bullets.
		Assert.Equal(2 + 3, Game.Bullets.Count);
	}

	[Fact]
	public void ArrowsMoveThePlayerWithinTheScreen()
	{
		var player = Game.Player;
		player.Pos = new Vector2(320, 240);
		Tick(Keys.Right, Keys.Down);
		// Arrows move 2 per frame and LeftShift halves that to 1. The last two cases clamp to
		// 0..639 by 0..479.
		Assert.Equal(new Vector2(322, 242), player.Pos);
		Tick(Keys.Left, Keys.Up, Keys.LeftShift);
		Assert.Equal(new Vector2(321, 241), player.Pos);
		player.Pos = new Vector2(1, 478);
		Tick(Keys.Left, Keys.Down);
		Assert.Equal(new Vector2(0, 479), player.Pos);
		player.Pos = new Vector2(638, 1);
		Tick(Keys.Right, Keys.Up);
		Assert.Equal(new Vector2(639, 0), player.Pos);
	}

	[Fact]
	public void ZAndXChangeSlowLvWithinRange()
	{
		Tick(Keys.Z);
		Tick(Keys.Z);
		// Holding Z across two frames counts as a single press.
		Assert.Equal(1, Game.SlowLv);
		foreach (var key in new[] { Keys.Z, Keys.Z })
		{
			Tick();
			Tick(key);
		}
		// Two more presses from 1 stop at 2.
		Assert.Equal(2, Game.SlowLv);

		Items.Clear();
		var bullet = AddBullet(new Vector2(100, 100), new Vector2(1, 0));
		var pos = Game.Player.Pos;
		Tick(Keys.Right);
		// At slow level 2 motion is quartered, so the bullet moves 1 instead of 4 and the player
		// 0.5 instead of 2.
		Assert.Equal(new Vector2(101, 100), Items.Data[bullet].Pos);
		Assert.Equal(pos + new Vector2(0.5f, 0), Game.Player.Pos);

		foreach (var key in new[] { Keys.X, Keys.X, Keys.X })
		{
			Tick();
			Tick(key);
		}
		Assert.Equal(0, Game.SlowLv);
	}

	[Fact]
	public void ABulletOnThePlayerDamagesItAndStopsTheScore()
	{
		Items.Clear();
		var bullet = AddBullet(Game.Player.Pos + new Vector2(1, 0), Vector2.Zero);
		var score = Game.World.Score;
		Tick();
		// An offset of exactly 1 on one axis does not hit, and the score still grows by one each
		// frame.
		Assert.Equal((score + 1, 0, false), (Game.World.Score, Game.Player.Damage, Game.World.GameOver));
		Items.Data[bullet].Pos = Game.Player.Pos + new Vector2(0.9f, -0.9f);
		Tick();
		// Offset (0.9, -0.9) hits, so damage becomes 1 and the game ends. That frame still scores.
		Assert.Equal((score + 2, 1, true), (Game.World.Score, Game.Player.Damage, Game.World.GameOver));
		Tick();
		Assert.Equal(score + 2, Game.World.Score);
	}

	[Fact]
	public void F1RestartsTheGame()
	{
		var start = (Game.World.Score, Game.Bullets.Lv, Game.Bullets.Count);
		Tick();
		Tick();
		Game.Player.Damaged();
		Game.World.SetGameOver();
		Tick(Keys.F1);
		// Restart restores the score, level and bullet count left by the first frame.
		Assert.Equal(start, (Game.World.Score, Game.Bullets.Lv, Game.Bullets.Count));
		Assert.Equal((0, false), (Game.Player.Damage, Game.World.GameOver));
	}

	[Fact]
	public void F2HeldRaisesBulletLvAndEndsTheGame()
	{
		var lv = Game.Bullets.Lv;
		Tick(Keys.F2);
		Tick(Keys.F2);
		// Two held frames together raise the level by exactly 200.
		Assert.Equal(lv + 200, Game.Bullets.Lv);
		Assert.True(Game.World.GameOver);
	}

	[Fact]
	public void F4TogglesFullScreenAndEscQuits()
	{
		var graphics = (GraphicsDeviceManager)Game.Services.GetService<IGraphicsDeviceManager>();
		Tick(Keys.F4);
		Assert.True(graphics.IsFullScreen);
		// Releasing F4 first lets the next press toggle again.
		Tick();
		Tick(Keys.F4);
		Assert.False(graphics.IsFullScreen);

		var exiting = false;
		Game.Exiting += (sender, e) => exiting = true;
		Tick(Keys.Escape);
		Assert.True(exiting);
	}

	[Fact]
	public void FpsTextShowsTheCounts()
	{
		// 数字だけのフォント: "%d" や "%u" が残ると DrawString が例外を投げる
		var digits = new List<char>("0123456789");
		var boxes = digits.ConvertAll(c => new Rectangle(0, 0, 1, 1));
		var fps = new TFps(Game);
		Game.Components.Add(fps);
		// With only digit glyphs and no default character, any placeholder left unreplaced would
		// make drawing throw.
		fps.SpriteFont = new SpriteFont(Game.Font.Texture, boxes, boxes, digits, 1, 0, digits.ConvertAll(c => Vector3.UnitY), null);
		fps.DrawString = "%d%u";
		fps.Show = true;
		var watch = Stopwatch.StartNew();
		while (watch.ElapsedMilliseconds < 1100)
			Tick();
		Assert.True(fps.DCount > 0 && fps.UCount > 0);
	}
}
