// The engine's part for the example: it builds a scene in code (clips and materials are blank
// placeholders), reads typed commands from standard input and runs frames of the stand-in engine.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main (string[] args)
	{
		bool quit = false;
		Application.quitting += () => quit = true;
		Action scene = args.FirstOrDefault() == "fsm" ? Fsm : Game;
		Host.LoadScene(scene);
		string line;
		while(!quit && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(w.Length == 0)
			{
				continue;
			}
			string rest = string.Join(" ", w.Skip(1));
			switch(w[0])
			{
				case "press": Host.Key(rest, true); break;
				case "release": Host.Key(rest, false); break;
				case "axis": Host.Axis(w[1], Number(w[2])); break;
				case "mouse": Host.Mouse(Number(w[1]), Number(w[2])); break;
				case "display": Host.Display((int)Number(w[1]), (int)Number(w[2])); break;
				case "reload": Host.LoadScene(scene); break;
				case "step":
					for(int i = 0; i < Number(w[1]) && !quit; i++)
					{
						Host.Frame(w.Length > 2 ? Number(w[2]) : 1f / 60);
					}
					Status();
					break;
				default: Console.WriteLine("unknown command: " + line); break;
			}
		}
		if(quit)
		{
			Console.WriteLine("The application quit.");
		}
	}

	static float Number (string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static GameObject Make (string name, Transform parent, Vector3 localPosition, params Type[] types)
	{
		GameObject o = new(name, types);
		o.transform.parent = parent;
		o.transform.localPosition = localPosition;
		return o;
	}

	static T Part<T> (string name, params Type[] types) => Make(name, null, Vector3.zero, types.Append(typeof(T)).ToArray()).GetComponent<T>();

	static AudioClip Clip (string name, float seconds) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);

	public static void Fsm () => new GameObject("State Machine", typeof(NewBehaviourScript));

	public static void Game ()
	{
		for(int i = 0; i < 2; i++)
		{
			BoxCollider box = Part<BoxCollider>(i == 0 ? "Ground" : "Stone", typeof(TerrainType));
			box.center = new Vector3(100 * i, -0.5f, 0);
			box.size = new Vector3(100, 1, 100);
			box.GetComponent<TerrainType>().myType = (TerrainType.Types)i;
		}

		Player player = Part<Player>("Player", typeof(CharacterController), typeof(InputController), typeof(AudioSource));
		player.sfx = new[] { Clip("jump", 0.5f) };
		player.sfxFootstep = new[] { Clip("step on grass", 0.2f), Clip("step on stone", 0.2f) };
		Make("Model", player.transform, Vector3.zero, typeof(Animator));
		Transform lookPoint = Make("LookPoint", player.transform, new Vector3(0, 1.5f, 0)).transform;
		FootstepSound feet = Make("Feet", player.transform, Vector3.zero, typeof(BoxCollider), typeof(AudioSource), typeof(FootstepSound)).GetComponent<FootstepSound>();
		feet.GetComponent<BoxCollider>().isTrigger = true;
		feet.GetComponent<BoxCollider>().size = new Vector3(1, 0.4f, 1);
		feet.player = player;
		feet.playerTrans = player.transform;

		Transform rig = Part<PlayerCamera>("Camera Rig").transform;
		player.playerDir = Make("Player Direction", rig, Vector3.zero).transform;
		GameObject camera = Make("Main Camera", rig, new Vector3(0, 0, -13), typeof(Camera), typeof(CameraAspectRatio));
		camera.tag = "MainCamera";
		camera.transform.localRotation = Quaternion.Euler(5, 0, 0);

		Transform npc = Make("NPC", null, new Vector3(10, 0, 10)).transform;
		Make("Head", npc, new Vector3(0, 2, 0), typeof(NPCHead));
		Make("FocusPoint", npc, new Vector3(0, 1.5f, 0));

		Part<HUDFPS>("FPS", typeof(GUIText)).frameRate = 60;
		Music music = Part<Music>("Music", typeof(AudioSource));
		music.GetComponent<AudioSource>().loop = true;
		music.cl = Clip("music", 10);
		RenderSettings.skybox = new Material();
		Part<SkyboxRotate>("Sky");
		Part<QuickTest>("QuickTest").target = lookPoint;
	}

	static void Status ()
	{
		Console.WriteLine($"time {Time.time:F2}: screen {Screen.width}x{Screen.height}{(Screen.fullScreen ? " fullscreen" : "")}, quality {QualitySettings.GetQualityLevel()}, target frame rate {Application.targetFrameRate}");
		GameObject player = GameObject.Find("Player");
		if(!player)
		{
			return;
		}
		Animator a = player.transform.Find("Model").GetComponent<Animator>();
		Console.WriteLine($"  player {player.transform.position} yaw {player.transform.eulerAngles.y:F1}, {player.GetComponent<Player>().currentState}, moveSpeed {a.GetFloat("moveSpeed"):F2} idle {a.GetInteger("idle")} isGrounded {a.GetBool("isGrounded")} vertSpeed {a.GetFloat("vertSpeed"):F2} landed {a.GetBool("landed")}");
		Transform camera = Camera.main.transform;
		Console.WriteLine($"  rig {camera.parent.position} angles {camera.parent.eulerAngles}, camera z {camera.localPosition.z:F2} rect {Camera.main.rect}, head angles {GameObject.Find("NPC/Head").transform.eulerAngles}");
		GUIText hud = HUDFPS.Instance.GetComponent<GUIText>();
		Color c = hud.material.color;
		AudioSource music = Music.Instance.GetComponent<AudioSource>();
		Console.WriteLine($"  hud {hud.text} {(c == Color.green ? "green" : c == Color.yellow ? "yellow" : c == Color.red ? "red" : "-")}, music {music.clip?.name} at {music.timeSamples}, sky {RenderSettings.skybox.GetFloat("_Rotation"):F2}, quicktest {GameObject.Find("QuickTest").transform.position}");
	}
}
