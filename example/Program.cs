// The host's part: builds the objects of the two levels as their scenes would, then runs frames from typed commands.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds each level's objects in code and fills the fields the scripts read; Register must run
/// before Engine.Load, which looks the builder up in Engine.levels by index.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The position is set before parenting, and assigning transform.parent keeps the world
	/// position, so x and y are world coordinates even when a parent is given.
	/// </summary>
	public static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f)
	{
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0f);
		if (parent != null)
		{
			g.transform.parent = parent;
		}
		return g;
	}

	/// <summary>
	/// Both the collision test and Physics.Raycast treat position plus or minus half of localScale
	/// as the box, so width and height are its full size.
	/// </summary>
	public static GameObject Box(string name, float x, float y, float width, float height)
	{
		GameObject g = Make(name, null, x, y);
		g.transform.localScale = new Vector3(width, height, 1f);
		g.AddComponent<BoxCollider>();
		return g;
	}

	private static GameObject MainCamera(float x, float y, float size)
	{
		GameObject g = Make("Main Camera");
		g.tag = "MainCamera";
		g.transform.position = new Vector3(x, y, -10f);
		g.AddComponent<Camera>().orthographicSize = size;
		g.AddComponent<AudioListener>();
		g.AddComponent<sounds>();
		return g;
	}

	public static void Register()
	{
		Engine.levels[0] = Scenes.Menu;
		Engine.levels[1] = Scenes.Game;
	}

	public static void Menu()
	{
		MainCamera(0f, 0f, 5f);
		GameObject platform = Make("PlatformConnectManager");
		platform.AddComponent<PlatformConnectManager>();
		platform.AddComponent<SDKConnect>();
		platform.AddComponent<DontDestory>();
		GameObject viewport = Make("viewport");
		viewport.AddComponent<Camera>();
		UIViewport view = viewport.AddComponent<UIViewport>();
		view.topLeft = Make("topLeft", viewport.transform, -2f, 2f).transform;
		view.bottomRight = Make("bottomRight", viewport.transform, 2f, -2f).transform;
		Transform ui = Make("UI").transform;
		lalala menu = ui.gameObject.AddComponent<lalala>();
		menu.Store = Make("Store", ui).transform;
		menu.mode = Make("mode", ui).transform;
		menu.message = Make("message", ui).transform;
		menu.tipPanle = Make("tipPanle", ui);
		menu.tip = Make("tip", menu.tipPanle.transform);
		menu.tip.AddComponent<UILabel>();
		menu.yimaoqian = Make("yimaoqian", menu.Store, 2f, -2f);
		// i runs from 1 to 6, so the buttons sit at x -3 to 2 along y 1 under Store, and the tuple
		// hands them out to buy1 through buy6 in order.
		Transform[] buy = Enumerable.Range(1, 6).Select(i => Make("buy" + i, menu.Store, i - 4f, 1f).transform).ToArray();
		(menu.buy1, menu.buy2, menu.buy3, menu.buy4, menu.buy5, menu.buy6) = (buy[0], buy[1], buy[2], buy[3], buy[4], buy[5]);
		// GameObject.Find and the frame loop see only objects active in the hierarchy, so these
		// panels and everything under them, such as tip, yimaoqian and the buy buttons, stay
		// hidden until set active.
		foreach (Transform panel in new[] { menu.Store, menu.mode, menu.message, menu.tipPanle.transform })
		{
			panel.gameObject.SetActive(false);
		}
	}

	public static void Game()
	{
		MainCamera(3f, 0.75f, 6f).AddComponent<Score>();
		// bg is moved to z 10 after Box builds it at z 0. Collisions also need the z centres
		// closer than 1, so bg never collides with the field, yet a camera ray still reaches it
		// wherever nothing nearer covers the point.
		Box("bg", 3f, 0.75f, 30f, 20f).transform.position = new Vector3(3f, 0.75f, 10f);
		// The walls are 1 thick, which leaves an open field from x -1.5 to 7.5 and from y -3.5 to
		// 5.
		Box("wall_left", -2f, 0.75f, 1f, 12f);
		Box("wall_right", 8f, 0.75f, 1f, 12f);
		Box("wall_top", 3f, 5.5f, 11f, 1f);
		Box("wall_bottom", 3f, -4f, 11f, 1f);
		GameObject player = Box("Player", 3f, -2.5f, 1f, 0.3f);
		player.AddComponent<PlayerCtrl>();
		GameObject particles = Make("particles");
		// Engine.Prefab takes the object out of the scene, so it gets no frames or collisions and
		// Find misses it; it stays as a template for Instantiate, whose copies join the scene.
		Engine.Prefab(particles);
		GameObject group = Make("CubeGroup");
		newGameMode bricks = group.AddComponent<newGameMode>();
		Transform[] cubes = Enumerable.Range(1, 4).Select(i => Make("cube" + i).transform).ToArray();
		foreach (Transform cube in cubes)
		{
			cube.gameObject.tag = "cube";
			// The collider goes on an untagged child built at the origin and parented with its
			// world position kept, so it sits on its cube; the cubes themselves have no parent.
			Box("box", 0f, 0f, 0.9f, 0.5f).transform.parent = cube;
			Engine.Prefab(cube.gameObject);
		}
		(bricks.cube1, bricks.cube2, bricks.cube3, bricks.cube4) = (cubes[0], cubes[1], cubes[2], cubes[3]);
		Engine.Prefab(group);
		GameObject revive = Make("fuhuobbuttom", null, 3f, 0f);
		revive.SetActive(false);
		GameObject ball = Box("ball", 3f, 0f, 0.3f, 0.3f);
		ball.AddComponent<AudioSource>();
		BallDri dri = ball.AddComponent<BallDri>();
		(dri.particles_1, dri.player, dri.cubeGroup, dri.fuhuobbuttom) = (particles.transform, player.transform, group.transform, revive);
		Make("UI").AddComponent<lalala>().ball = ball.transform;
	}
}

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.Load(0);
		Engine.Frame();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			// Two empty strings are appended so word[1] and word[2] always exist: "frames" alone
			// becomes ("frames", "", ""), and int.Parse("") then throws FormatException, which
			// prints the help.
			string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").Append("").ToArray();
			try
			{
				Program.Run(word[0], word[1], word[2]);
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException)
			{
				// Number parsing throws FormatException, and Enum.Parse throws ArgumentException
				// for a name that KeyCode lacks; both land here.
				Program.Run("help", "", "");
			}
		}
	}

	private static void Run(string command, string a, string b)
	{
		switch (command)
		{
			// The when clause sends "click PayMoney" to the default branch, so the console cannot
			// send that message.
			case "click" when a != "PayMoney":
				UnityEngine.Object.FindObjectOfType<lalala>().gameObject.SendMessage(a, b);
				Engine.Frame();
				break;
			case "mouse":
				Input.held = true;
				// Coordinates are screen pixels; no frame runs, so the pointer takes effect from
				// the next click or frames command.
				Input.mousePosition = new Vector3(float.Parse(a), float.Parse(b), 0f);
				break;
			case "release":
				Input.held = false;
				break;
			case "key":
				// Frame clears keyUp at its end, so the key counts as released for one frame only.
				Input.keyUp = Enum.Parse<KeyCode>(a);
				break;
			case "voice":
				GameObject.Find("PlatformConnectManager").SendMessage(a == "on" ? "EnableVoice" : "CloseVoice");
				break;
			case "frames":
				for (int i = int.Parse(a); i > 0 && !Engine.quit; i--)
				{
					Engine.Frame();
				}
				break;
			case "show":
				Console.WriteLine("level " + Engine.level);
				foreach (GameObject g in Engine.scene.Where(g => g.activeInHierarchy))
				{
					Camera camera = g.GetComponent<Camera>();
					AudioListener listener = g.GetComponent<AudioListener>();
					Console.WriteLine("  " + g.name + " " + g.transform.position + (g.GetComponent<UILabel>() != null ? " \"" + g.GetComponent<UILabel>().text + "\"" : "") + (listener != null ? " listener " + (listener.enabled ? "on" : "off") : "") + (camera != null ? " " + camera.rect + " size " + camera.orthographicSize : ""));
				}
				// drawn holds only the labels of the last frame, since Frame clears it first.
				Engine.drawn.ForEach(text => Console.WriteLine("  gui: " + text));
				break;
			default:
				Console.WriteLine("commands: click METHOD [ARG], mouse X Y, release, key Escape, voice on|off, frames N, show");
				break;
		}
	}
}
