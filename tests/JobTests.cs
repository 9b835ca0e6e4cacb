using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	private readonly StringWriter output = new StringWriter();

	public JobTests()
	{
		Console.SetOut(this.output);
		Engine.Reset();
		AndroidJavaObject.paid = false;
		Scenes.Register();
	}

	private static void Open(int level)
	{
		Engine.Load(level);
		Engine.Frame();
	}

	private static void Click(string method, string arg = null)
	{
		UnityEngine.Object.FindObjectOfType<lalala>().gameObject.SendMessage(method, arg);
		Engine.Frame();
	}

	private static bool Shown(string name) => GameObject.Find(name) != null;

	private static Transform Ball => GameObject.Find("ball").transform;

	private static int Cubes => Engine.scene.Count(g => g.tag == "cube");

	private static Vector3 Step()
	{
		Vector3 before = JobTests.Ball.position;
		Engine.Frame();
		return JobTests.Ball.position - before;
	}

	private static float Speed()
	{
		Vector3 step = JobTests.Step();
		return MathF.Sqrt(step.x * step.x + step.y * step.y);
	}

	private static void Hold(float x, float y)
	{
		Input.held = true;
		Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f));
		Engine.Frame();
	}

	private static void Sink()
	{
		JobTests.Ball.position = new Vector3(3f, -3.6f, 0f);
		Engine.Frame();
	}

	[Fact]
	public void StartGameLoadsTheClassicLevelWhoseBallSpeedsUpToTen()
	{
		JobTests.Open(0);
		JobTests.Click("StartGame");
		Engine.Frame();
		Assert.Equal((1, 0), (Engine.level, PlayerPrefs.GetInt("GameMode", 9)));
		float first = JobTests.Speed();
		Time.time = 90f;
		float fast = JobTests.Speed();
		Assert.InRange(fast, 5f * first, 6f * first);
		Time.time = 200f;
		Assert.Equal(fast, JobTests.Speed(), 4);
	}

	[Fact]
	public void ModePanelShowsAndOnlyTheBoughtModePlaysBricks()
	{
		JobTests.Open(0);
		JobTests.Click("choosemode");
		Assert.True(JobTests.Shown("mode"));
		JobTests.Click("closemode");
		Assert.False(JobTests.Shown("mode"));
		JobTests.Click("openmessage");
		Assert.True(JobTests.Shown("message"));
		JobTests.Click("closemessage");
		Assert.Equal((false, true, 0), (JobTests.Shown("message"), JobTests.Shown("mode"), Engine.level));
		PlayerPrefs.SetInt("buyGameMode", 1);
		JobTests.Click("openmessage");
		Engine.Frame();
		Engine.Frame();
		Assert.Equal((1, 1, 7), (Engine.level, PlayerPrefs.GetInt("GameMode"), JobTests.Cubes));
	}

	[Fact]
	public void StoreOpensAndCloses()
	{
		JobTests.Open(0);
		JobTests.Click("OpenStore");
		Assert.True(JobTests.Shown("Store"));
		JobTests.Click("CloseStore");
		Assert.False(JobTests.Shown("Store"));
	}

	[Fact]
	public void ItemDialogShowsEachItemAndCancelPaysNothing()
	{
		JobTests.Open(0);
		string[] prices = { "10", "12", "15", "20", "30", "0.1" };
		for (int i = 1; i <= 6; i++)
		{
			JobTests.Click("OpenStore");
			JobTests.Click("DisplayTipPanle", "Item" + i);
			Assert.Equal((true, false, i.ToString()), (JobTests.Shown("tipPanle"), JobTests.Shown("Store"), lalala.paycode));
			Assert.EndsWith("消费" + prices[i - 1] + "元", GameObject.Find("tip").GetComponent<UILabel>().text);
		}
		JobTests.Click("CloseTipPanle", "cancle");
		Assert.Equal((false, true), (JobTests.Shown("tipPanle"), JobTests.Shown("Store")));
		Assert.DoesNotContain("UnityPay", this.output.ToString());
	}

	[Fact]
	public void BuyingAskesTheCarrierBillingWhichGrantsOnlyAPaidAnswer()
	{
		JobTests.Open(0);
		JobTests.Click("DisplayTipPanle", "Item4");
		JobTests.Click("CloseTipPanle", "ok");
		Assert.Contains("activity: UnityPay 3", this.output.ToString());
		Assert.Equal(0, PlayerPrefs.GetInt("longban"));
		AndroidJavaObject.paid = true;
		JobTests.Click("CloseTipPanle", "ok");
		Assert.Equal(1, PlayerPrefs.GetInt("longban"));
	}

	[Fact]
	public void PaymentAnswerThroughTheBridgeGrantsOnlyOnSuccess()
	{
		JobTests.Open(0);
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
		lalala.paycode = "2";
		platform.SendMessage("SDKPayCB", "1");
		Assert.Equal(3f, PlayerPrefs.GetFloat("RATIO"));
	}

	[Fact]
	public void PaymentAnswerToTheStoreGrantsTheItemAndHidesTheTenthItemForGood()
	{
		JobTests.Open(0);
		GameObject menu = UnityEngine.Object.FindObjectOfType<lalala>().gameObject;
		for (int i = 1; i <= 6; i++)
		{
			lalala.paycode = i.ToString();
			menu.SendMessage("PayMoney", "ok");
		}
		menu.SendMessage("PayMoney", "ok");
		Assert.Equal((4f, 1, 1, 1), (PlayerPrefs.GetFloat("RATIO"), PlayerPrefs.GetInt("longban"), PlayerPrefs.GetInt("givemoney"), PlayerPrefs.GetInt("fuhuo")));
		lalala.paycode = "5";
		menu.SendMessage("PayMoney", "ok");
		Assert.Equal(2, PlayerPrefs.GetInt("fuhuo"));
		JobTests.Open(0);
		JobTests.Click("OpenStore");
		Assert.Equal((true, false), (JobTests.Shown("buy6"), JobTests.Shown("yimaoqian")));
	}

	[Fact]
	public void SoundSettingIsSavedAndFollowedByEveryLevel()
	{
		JobTests.Open(0);
		GameObject platform = GameObject.Find("PlatformConnectManager");
		platform.SendMessage("EnableVoice");
		Assert.Equal((1, true), (PlayerPrefs.GetInt("sounds"), Camera.main.GetComponent<AudioListener>().enabled));
		JobTests.Open(1);
		Assert.True(Camera.main.GetComponent<AudioListener>().enabled);
		platform.SendMessage("CloseVoice");
		Assert.Equal((0, false), (PlayerPrefs.GetInt("sounds"), Camera.main.GetComponent<AudioListener>().enabled));
		JobTests.Open(0);
		Assert.False(Camera.main.GetComponent<AudioListener>().enabled);
	}

	[Fact]
	public void ExitButtonAndBackKeyQuit()
	{
		JobTests.Open(0);
		JobTests.Click("ExitGame");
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
		JobTests.Open(1);
		JobTests.Hold(4f, -1.5f);
		JobTests.Hold(5f, -1.5f);
		Transform paddle = GameObject.Find("Player").transform;
		Assert.Equal(new Vector3(5f, -2.5f, 0f), paddle.position);
		Assert.Equal(1f, paddle.localScale.x);
		JobTests.Hold(5f, -1.5f);
		Assert.Equal(-1f, paddle.GetComponent<PlayerCtrl>().position3.x, 3);
	}

	[Fact]
	public void PaddleStaysInItsBoundsAndGrowsAfterLongban()
	{
		PlayerPrefs.SetInt("longban", 1);
		JobTests.Open(1);
		Transform paddle = GameObject.Find("Player").transform;
		JobTests.Hold(-5f, -1.5f);
		Assert.Equal(-0.4f, paddle.position.x);
		JobTests.Hold(15f, -1.5f);
		Assert.Equal(6f, paddle.position.x);
		Assert.Equal(1.8f, paddle.localScale.x);
	}

	[Fact]
	public void BallBouncesOffTheLeftWallWithSoundAndParticles()
	{
		JobTests.Open(1);
		Vector3 before = JobTests.Step();
		JobTests.Ball.position = new Vector3(-1.45f, 1f, 0f);
		Engine.Frame();
		Vector3 after = JobTests.Step();
		Assert.Equal((-Math.Sign(before.x), Math.Sign(before.y)), (Math.Sign(after.x), Math.Sign(after.y)));
		Assert.True(JobTests.Ball.GetComponent<AudioSource>().isPlaying);
		Assert.True(JobTests.Shown("particles(Clone)"));
	}

	[Fact]
	public void BallTurnsOffTopRightAndPaddleAndDiesAtTheBottomUsingOneRevive()
	{
		JobTests.Open(1);
		Vector3 up = JobTests.Step();
		JobTests.Ball.position = new Vector3(3f, 4.9f, 0f);
		Engine.Frame();
		Vector3 down = JobTests.Step();
		Assert.Equal((Math.Sign(up.x), -Math.Sign(up.y)), (Math.Sign(down.x), Math.Sign(down.y)));
		JobTests.Ball.position = new Vector3(7.45f, 1f, 0f);
		Engine.Frame();
		Assert.Equal(-Math.Sign(down.x), Math.Sign(JobTests.Step().x));
		Vector3 straight = JobTests.Step();
		JobTests.Hold(4f, -1.5f);
		JobTests.Hold(4f, -1.5f);
		JobTests.Ball.position = new Vector3(4f, -2.35f, 0f);
		Engine.Frame();
		Vector3 bent = JobTests.Step();
		Assert.True(straight.y < 0f && bent.y > 0f);
		Assert.InRange((bent.x - straight.x) / MathF.Sqrt(straight.x * straight.x + straight.y * straight.y), 1.9f, 2.1f);
		PlayerPrefs.SetInt("fuhuo", 1);
		JobTests.Sink();
		Assert.Equal((0f, false, true, 0), (Time.timeScale, JobTests.Shown("ball"), JobTests.Shown("fuhuobbuttom"), PlayerPrefs.GetInt("fuhuo")));
		JobTests.Click("TryAgain");
		Engine.Frame();
		JobTests.Sink();
		Assert.False(JobTests.Shown("fuhuobbuttom"));
	}

	private static void ClearBricks()
	{
		foreach (GameObject cube in Engine.scene.Where(g => g.tag == "cube").ToList())
		{
			JobTests.Ball.position = cube.transform.position;
			Engine.Frame();
		}
	}

	[Fact]
	public void BrickModeClearsItsCubesAndBringsTheNextLevel()
	{
		PlayerPrefs.SetInt("buyGameMode", 1);
		JobTests.Open(0);
		JobTests.Click("openmessage");
		Engine.Frame();
		Engine.Frame();
		Assert.Equal(7, JobTests.Cubes);
		float score = Score.score;
		JobTests.ClearBricks();
		Assert.Equal((score + 7 * 50 + 6, 0f), (Score.score, Time.timeScale));
		Engine.Frame();
		Assert.Equal(14, JobTests.Cubes);
		Assert.Equal(4.5f - 0.65f, Engine.scene.Where(g => g.tag == "cube").Min(g => g.transform.position.y), 3);
	}

	[Fact]
	public void BrickModeGoesBackToOneRowWithATwiceFasterBallAfterFive()
	{
		PlayerPrefs.SetInt("GameMode", 1);
		Engine.Load(1);
		newGameMode bricks = UnityEngine.Object.FindObjectOfType<BallDri>().cubeGroup.GetComponent<newGameMode>();
		bricks.level = 5;
		Engine.Frame();
		Engine.Frame();
		Assert.Equal(35, JobTests.Cubes);
		float speed = JobTests.Speed();
		JobTests.ClearBricks();
		Assert.Equal((1, 0f, 0), (bricks.level, Time.timeScale, JobTests.Cubes));
		Time.timeScale = 1f;
		Assert.Equal(2f * speed, JobTests.Speed(), 3);
	}

	[Fact]
	public void ScoreStartsFromTheSavedOneAndGrowsByRatioWhileNotPaused()
	{
		PlayerPrefs.SetFloat("score", 100f);
		PlayerPrefs.SetFloat("RATIO", 3f);
		JobTests.Open(1);
		Engine.Frame();
		Assert.Equal((106f, 0f), (Score.score, PlayerPrefs.GetFloat("score")));
		Assert.Equal(new[] { "Score :106" }, Engine.drawn);
		Time.timeScale = 0f;
		Engine.Frame();
		Assert.Equal(106f, Score.score);
		PlayerPrefs.SetInt("givemoney", 1);
		JobTests.Open(1);
		Assert.Equal((1000f, 0), (Score.score, PlayerPrefs.GetInt("givemoney")));
	}

	[Fact]
	public void AfterAGameContinueKeepsTheScoreTryAgainClearsItBackmenuLeaves()
	{
		JobTests.Open(1);
		JobTests.Sink();
		float score = Score.score;
		JobTests.Click("ContinueGame");
		Engine.Frame();
		Assert.Equal((1f, score + 1f, true), (Time.timeScale, Score.score, JobTests.Shown("ball")));
		JobTests.Click("TryAgain");
		Engine.Frame();
		Assert.Equal(1f, Score.score);
		JobTests.Click("Backmenu");
		Assert.Equal(0, Engine.level);
	}

	[Fact]
	public void KeptObjectSurvivesALevelLoad()
	{
		JobTests.Open(0);
		GameObject platform = GameObject.Find("PlatformConnectManager");
		JobTests.Click("StartGame");
		Assert.Same(platform, GameObject.Find("PlatformConnectManager"));
		Assert.False(JobTests.Shown("UI") && GameObject.Find("UI").GetComponent<lalala>().Store != null);
	}

	[Fact]
	public void ViewportCameraFollowsItsCornersAsTheMainCameraSeesThem()
	{
		JobTests.Open(0);
		Camera view = GameObject.Find("viewport").GetComponent<Camera>();
		Assert.Equal(new Rect(0.38f, 0.3f, 0.24f, 0.4f), view.rect);
		Assert.Equal(0.4f, view.orthographicSize, 4);
		Camera.main.orthographicSize = 10f;
		Engine.Frame();
		Assert.Equal(new Rect(0.44f, 0.4f, 0.12f, 0.2f), view.rect);
	}
}
