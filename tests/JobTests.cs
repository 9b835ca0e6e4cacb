/*
 * xUnit tests drive the two levels built by Scenes through Engine frames, then check saved
 * PlayerPrefs, what GameObject.Find sees and what was written to the console. Before each test the
 * constructor points Console output at a StringWriter that the tests search, wipes scene, prefs
 * and time with Engine.Reset, sets AndroidJavaObject.paid so billing answers unpaid, and registers
 * the levels again. Engine, Console and the prefs are static and shared, so the assembly attribute
 * turns off parallel runs. The helpers load a level and run its first frame, send clicks to the
 * first live lalala, or move the ball or pointer and step one frame, measuring the ball's move.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test searches only the output written
	/// since its own constructor ran.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public JobTests()
	{
		Console.SetOut(this.output);
		Engine.Reset();
		AndroidJavaObject.paid = false;
		Scenes.Register();
	}

	static void Open(int level)
	{
		Engine.Load(level);
		Engine.Frame();
	}

	static void Click(string method, string arg = null)
	{
		UnityEngine.Object.FindObjectOfType<lalala>().gameObject.SendMessage(method, arg);
		Engine.Frame();
	}

	/// <summary>
	/// Find sees only objects active in the hierarchy, so a hidden panel and all of its children
	/// count as not shown.
	/// </summary>
	static bool Shown(string name) => GameObject.Find(name) != null;

	static Transform Ball => GameObject.Find("ball").transform;

	static int Cubes => Engine.scene.Count(g => g.tag == "cube");

	static Vector3 Step()
	{
		Vector3 before = Ball.position;
		Engine.Frame();
		return Ball.position - before;
	}

	static float Speed()
	{
		Vector3 step = Step();
		return MathF.Sqrt(step.x * step.x + step.y * step.y);
	}

	static void Hold(float x)
	{
		Input.held = true;
		// This converts world x at y -1.5 to screen pixels. In level 1 the camera sits at (3,
		// 0.75) with size 6, which gives 480 / 2 / 6 = 40 pixels per unit, so x 4 maps to (440,
		// 150). That point is above the paddle.
		Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, -1.5f, 0f));
		Engine.Frame();
	}

	/// <summary>
	/// The frame's collision pass then tests the ball near its new spot; a pair that was already
	/// touching in the last frame does not fire again.
	/// </summary>
	static void Put(float x, float y)
	{
		Ball.position = new Vector3(x, y, 0f);
		Engine.Frame();
	}

	[Fact]
	public void StartGameLoadsTheClassicLevelWhoseBallSpeedsUpToTen()
	{
		Open(0);
		// Engine.Frame loads a level asked for by Application.LoadLevel only at the frame's end,
		// so the extra frame is the first one in which the new level's Awake and Start run. A
		// GameMode of 9 would show only if it was never saved.
		Click("StartGame");
		Engine.Frame();
		Assert.Equal((1, 0), (Engine.level, PlayerPrefs.GetInt("GameMode", 9)));
		float first = Speed();
		Time.time = 90f;
		float fast = Speed();
		Assert.InRange(fast, 5f * first, 6f * first);
		Time.time = 200f;
		Assert.Equal(fast, Speed(), 4);
	}

	[Fact]
	public void ModePanelShowsAndOnlyTheBoughtModePlaysBricks()
	{
		Open(0);
		Click("choosemode");
		Assert.True(Shown("mode"));
		Click("closemode");
		Assert.False(Shown("mode"));
		Click("openmessage");
		Assert.True(Shown("message"));
		Click("closemessage");
		Assert.Equal((false, true, 0), (Shown("message"), Shown("mode"), Engine.level));
		PlayerPrefs.SetInt("buyGameMode", 1);
		Click("openmessage");
		Engine.Frame();
		Engine.Frame();
		Assert.Equal((1, 1, 7), (Engine.level, PlayerPrefs.GetInt("GameMode"), Cubes));
	}

	[Fact]
	public void StoreOpensAndCloses()
	{
		Open(0);
		Click("OpenStore");
		Assert.True(Shown("Store"));
		Click("CloseStore");
		Assert.False(Shown("Store"));
	}

	[Fact]
	public void ItemDialogShowsEachItemAndCancelPaysNothing()
	{
		Open(0);
		string[] prices = { "10", "12", "15", "20", "30", "0.1" };
		for (int i = 1; i <= 6; i++)
		{
			Click("OpenStore");
			Click("DisplayTipPanle", "Item" + i);
			Assert.Equal((true, false, i.ToString()), (Shown("tipPanle"), Shown("Store"), lalala.paycode));
			Assert.EndsWith("消费" + prices[i - 1] + "元", GameObject.Find("tip").GetComponent<UILabel>().text);
		}
		Click("CloseTipPanle", "cancle");
		Assert.Equal((false, true), (Shown("tipPanle"), Shown("Store")));
		Assert.DoesNotContain("UnityPay", this.output.ToString());
	}

	[Fact]
	public void BuyingAsksTheCarrierBillingWhichGrantsOnlyAPaidAnswer()
	{
		Open(0);
		Click("DisplayTipPanle", "Item4");
		Click("CloseTipPanle", "ok");
		Assert.Contains("activity: UnityPay 3", this.output.ToString());
		Assert.Equal(0, PlayerPrefs.GetInt("longban"));
		// The billing answers "2" while unpaid and "1" once paid, and only the second click is
		// expected to grant longban.
		AndroidJavaObject.paid = true;
		Click("CloseTipPanle", "ok");
		Assert.Equal(1, PlayerPrefs.GetInt("longban"));
	}

	[Fact]
	public void PaymentAnswerThroughTheBridgeGrantsOnlyOnSuccess()
	{
		Open(0);
		GameObject platform = GameObject.Find("PlatformConnectManager");
		foreach (string state in new[] { "2", "3" })
		{
			lalala.paycode = "4";
			platform.SendMessage("SDKPayCB", state);
		}
		Assert.Equal(0, PlayerPrefs.GetInt("longban"));
		for (int i = 1; i <= 6; i++)
		{
			lalala.paycode = i.ToString();
			platform.GetComponent<PlatformConnectManager>().Pay("any");
		}
		Assert.Equal((4f, 1, 1, 1), (PlayerPrefs.GetFloat("RATIO"), PlayerPrefs.GetInt("longban"), PlayerPrefs.GetInt("buyGameMode"), PlayerPrefs.GetInt("givemoney")));
	}

	[Fact]
	public void PaymentAnswerToTheStoreGrantsTheItemAndHidesTheTenthItemForGood()
	{
		Open(0);
		GameObject menu = UnityEngine.Object.FindObjectOfType<lalala>().gameObject;
		for (int i = 1; i <= 6; i++)
		{
			lalala.paycode = i.ToString();
			menu.SendMessage("PayMoney", "ok");
		}
		Assert.Equal((4f, 1, 1, 1), (PlayerPrefs.GetFloat("RATIO"), PlayerPrefs.GetInt("longban"), PlayerPrefs.GetInt("givemoney"), PlayerPrefs.GetInt("fuhuo")));
		lalala.paycode = "5";
		menu.SendMessage("PayMoney", "ok");
		Assert.Equal(2, PlayerPrefs.GetInt("fuhuo"));
		Open(0);
		Click("OpenStore");
		Assert.Equal((true, false), (Shown("buy6"), Shown("yimaoqian")));
	}

	[Fact]
	public void SoundSettingIsSavedAndFollowedByEveryLevel()
	{
		Open(0);
		GameObject platform = GameObject.Find("PlatformConnectManager");
		platform.SendMessage("EnableVoice");
		Assert.Equal((1, true), (PlayerPrefs.GetInt("sounds"), Camera.main.GetComponent<AudioListener>().enabled));
		Open(1);
		Assert.True(Camera.main.GetComponent<AudioListener>().enabled);
		platform.SendMessage("CloseVoice");
		Assert.Equal((0, false), (PlayerPrefs.GetInt("sounds"), Camera.main.GetComponent<AudioListener>().enabled));
		Open(0);
		Assert.False(Camera.main.GetComponent<AudioListener>().enabled);
	}

	[Fact]
	public void ExitButtonAndBackKeyQuit()
	{
		Open(0);
		Click("ExitGame");
		Assert.True(Engine.quit);
		Engine.quit = false;
		Input.keyUp = KeyCode.Escape;
		Engine.Frame();
		Assert.True(Engine.quit);
		Assert.Contains("activity: exitGame", this.output.ToString());
	}

	[Fact]
	public void PaddleFollowsThePointerOnTheBackground()
	{
		Open(1);
		Hold(4f);
		Hold(5f);
		Transform paddle = GameObject.Find("Player").transform;
		Assert.Equal(new Vector3(5f, -2.5f, 0f), paddle.position);
		Assert.Equal(1f, paddle.localScale.x);
		Hold(5f);
		Assert.Equal(-1f, paddle.GetComponent<PlayerCtrl>().position3.x, 3);
	}

	[Fact]
	public void PaddleStaysInItsBoundsAndGrowsAfterLongban()
	{
		PlayerPrefs.SetInt("longban", 1);
		Open(1);
		Transform paddle = GameObject.Find("Player").transform;
		Hold(-5f);
		Assert.Equal(-0.4f, paddle.position.x);
		Hold(15f);
		Assert.Equal(6f, paddle.position.x);
		Assert.Equal(1.8f, paddle.localScale.x);
	}

	[Fact]
	public void BallBouncesOffTheLeftWallWithSoundAndParticles()
	{
		Open(1);
		Vector3 before = Step();
		// At x -1.45 the ball overlaps the left wall: the centres are 0.55 apart on x, which is
		// under the half sizes' sum of (0.3 + 1) / 2 = 0.65.
		Put(-1.45f, 1f);
		Vector3 after = Step();
		Assert.Equal((-Math.Sign(before.x), Math.Sign(before.y)), (Math.Sign(after.x), Math.Sign(after.y)));
		Assert.True(Ball.GetComponent<AudioSource>().isPlaying);
		Assert.True(Shown("particles(Clone)"));
	}

	[Fact]
	public void BallTurnsOffTopRightAndPaddleAndDiesAtTheBottomUsingOneRevive()
	{
		Open(1);
		Vector3 up = Step();
		// y 4.9 is 0.6 from wall_top's centre, under the 0.65 limit; the later x of 7.45 is
		// likewise 0.55 from wall_right's centre.
		Put(3f, 4.9f);
		Vector3 down = Step();
		Assert.Equal((Math.Sign(up.x), -Math.Sign(up.y)), (Math.Sign(down.x), Math.Sign(down.y)));
		Put(7.45f, 1f);
		Assert.Equal(-Math.Sign(down.x), Math.Sign(Step().x));
		Vector3 straight = Step();
		Hold(4f);
		Hold(4f);
		// At y -2.35 the ball is 0.15 above the paddle's centre at -2.5, which is under the
		// overlap limit of (0.3 + 0.3) / 2 = 0.3.
		Put(4f, -2.35f);
		Vector3 bent = Step();
		Assert.True(straight.y < 0f && bent.y > 0f);
		Assert.InRange((bent.x - straight.x) / MathF.Sqrt(straight.x * straight.x + straight.y * straight.y), 1.9f, 2.1f);
		PlayerPrefs.SetInt("fuhuo", 1);
		// y -3.6 puts the ball 0.4 from wall_bottom's centre, under the 0.65 limit.
		Put(3f, -3.6f);
		Assert.Equal((0f, false, true, 0), (Time.timeScale, Shown("ball"), Shown("fuhuobbuttom"), PlayerPrefs.GetInt("fuhuo")));
		Click("TryAgain");
		Engine.Frame();
		Put(3f, -3.6f);
		Assert.False(Shown("fuhuobbuttom"));
	}

	static void ClearBricks()
	{
		// The list is copied first because each Put runs a frame that may change Engine.scene; the
		// ball is then placed on each cube in turn.
		foreach (GameObject cube in Engine.scene.Where(g => g.tag == "cube").ToList())
		{
			Put(cube.transform.position.x, cube.transform.position.y);
		}
	}

	[Fact]
	public void BrickModeClearsItsCubesAndBringsTheNextLevel()
	{
		PlayerPrefs.SetInt("buyGameMode", 1);
		Open(0);
		Click("openmessage");
		Engine.Frame();
		Engine.Frame();
		Assert.Equal(7, Cubes);
		float score = Score.score;
		ClearBricks();
		Assert.Equal((score + 7 * 50 + 6, 0f), (Score.score, Time.timeScale));
		Engine.Frame();
		Assert.Equal(14, Cubes);
		Assert.Equal(4.5f - 0.65f, Engine.scene.Where(g => g.tag == "cube").Min(g => g.transform.position.y), 3);
	}

	[Fact]
	public void BrickModeGoesBackToOneRowWithATwiceFasterBallAfterFive()
	{
		PlayerPrefs.SetInt("GameMode", 1);
		Engine.Load(1);
		// FindObjectOfType scans only the scene, so the CubeGroup template is reached through
		// BallDri's field. Its level is set before the first frame, which runs Awake and Start.
		newGameMode bricks = UnityEngine.Object.FindObjectOfType<BallDri>().cubeGroup.GetComponent<newGameMode>();
		bricks.level = 5;
		Engine.Frame();
		Engine.Frame();
		Assert.Equal(35, Cubes);
		float speed = Speed();
		ClearBricks();
		Assert.Equal((1, 0f, 0), (bricks.level, Time.timeScale, Cubes));
		Time.timeScale = 1f;
		Assert.Equal(2f * speed, Speed(), 3);
	}

	[Fact]
	public void ScoreStartsFromTheSavedOneAndGrowsByRatioWhileNotPaused()
	{
		PlayerPrefs.SetFloat("score", 100f);
		PlayerPrefs.SetFloat("RATIO", 3f);
		Open(1);
		Engine.Frame();
		Assert.Equal((106f, 0f), (Score.score, PlayerPrefs.GetFloat("score")));
		Assert.Equal(new[] { "Score :106" }, Engine.drawn);
		// At timeScale 0 the engine skips FixedUpdate and the collision pass, but Update and OnGUI
		// still run.
		Time.timeScale = 0f;
		Engine.Frame();
		Assert.Equal(106f, Score.score);
		PlayerPrefs.SetInt("givemoney", 1);
		Open(1);
		Assert.Equal((1000f, 0), (Score.score, PlayerPrefs.GetInt("givemoney")));
	}

	[Fact]
	public void AfterAGameContinueKeepsTheScoreTryAgainClearsItBackmenuLeaves()
	{
		Open(1);
		Put(3f, -3.6f);
		float score = Score.score;
		Click("ContinueGame");
		Engine.Frame();
		Assert.Equal((1f, score + 1f, true), (Time.timeScale, Score.score, Shown("ball")));
		Click("TryAgain");
		Engine.Frame();
		Assert.Equal(1f, Score.score);
		Click("Backmenu");
		Assert.Equal(0, Engine.level);
	}

	[Fact]
	public void KeptObjectSurvivesALevelLoad()
	{
		Open(0);
		GameObject platform = GameObject.Find("PlatformConnectManager");
		Click("StartGame");
		// The object is the same one, not a new one with that name: Load destroys only objects not
		// marked as kept, and level 1 builds no PlatformConnectManager.
		Assert.Same(platform, GameObject.Find("PlatformConnectManager"));
	}

	[Fact]
	public void ViewportCameraFollowsItsCornersAsTheMainCameraSeesThem()
	{
		Open(0);
		Camera view = GameObject.Find("viewport").GetComponent<Camera>();
		// The rect matches the corners' screen points. At size 5 a unit is 48 pixels, so (-2, 2)
		// and (2, -2) map to (304, 336) and (496, 144), giving x 304/800 = 0.38, width 192/800 =
		// 0.24, y 144/480 = 0.3 and height 192/480 = 0.4.
		Assert.Equal(new Rect(0.38f, 0.3f, 0.24f, 0.4f), view.rect);
		Assert.Equal(0.4f, view.orthographicSize, 4);
		Camera.main.orthographicSize = 10f;
		Engine.Frame();
		// At size 10 a unit is 24 pixels, so the corners map to (352, 288) and (448, 192), giving
		// x 0.44, width 0.12, y 0.4 and height 0.2.
		Assert.Equal(new Rect(0.44f, 0.4f, 0.12f, 0.2f), view.rect);
	}
}
