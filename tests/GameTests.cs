using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the example's scene and drives frames through the stand-in engine.
public class GameTests
{
	StringWriter output = new();
	Transform player, rig;

	public GameTests ()
	{
		Host.Clear();
		Console.SetOut(output);
		Host.LoadScene(Program.Game);
		player = GameObject.Find("Player").transform;
		rig = GameObject.Find("Camera Rig").transform;
	}

	static void Run (int frames, float seconds = 1f / 60)
	{
		for(int i = 0; i < frames; i++)
		{
			Host.Frame(seconds);
		}
	}

	static void Press (string key)
	{
		Host.Key(key, true);
		Run(1);
		Host.Key(key, false);
		Run(1);
	}

	static void Near (Vector3 expected, Vector3 actual, float within = 0.01f) => Assert.True(Vector3.Distance(expected, actual) < within, $"{expected} != {actual}");
	static void Near (Rect expected, Rect actual)
	{
		Near(new Vector3(expected.x, expected.y, 0), new Vector3(actual.x, actual.y, 0));
		Near(new Vector3(expected.width, expected.height, 0), new Vector3(actual.width, actual.height, 0));
	}
	string State => player.GetComponent<Player>().currentState.ToString();
	Animator Model => player.Find("Model").GetComponent<Animator>();
	int Count (string text) => output.ToString().Split(text).Length - 1;

	[Fact]
	public void SpaceTogglesTheExampleStateMachine ()
	{
		Host.Clear();
		output.GetStringBuilder().Clear();
		Host.LoadScene(Program.Fsm);
		Run(1);
		Press("Space");
		Host.Key("Space", true);
		Run(1);
		Assert.Equal("enter idle,idle,idle,exit idle,enter walk,walk,walk,exit walk,enter idle", string.Join(",", output.ToString().Split(Environment.NewLine).SkipLast(1)));
	}

	[Fact]
	public void WalkFollowsTheRigYawAndSneaks ()
	{
		Host.Mouse(1, 360);
		Run(30);
		Host.Mouse(640, 360);
		float yaw = rig.eulerAngles.y;
		Host.Axis("Vertical", 1);
		Run(31);
		Assert.Equal("Walk", State);
		Assert.Equal(1, Model.GetFloat("moveSpeed"), 0.0001f);
		Assert.Equal(yaw, player.eulerAngles.y, 0.01f);
		Near(Quaternion.Euler(0, yaw, 0) * new Vector3(0, 0, 14), player.position);
		Host.Key("Etc", true);
		Run(60);
		Near(Quaternion.Euler(0, yaw, 0) * new Vector3(0, 0, 18.48f), player.position);
		Host.Axis("Vertical", 0);
		Run(1);
		Assert.Equal("Idle", State);
	}

	[Fact]
	public void Axis1DropsDriftAndCutsDiagonals ()
	{
		InputController input = player.GetComponent<InputController>();
		Host.Axis("Horizontal", 0.09f);
		Assert.Equal(Vector3.zero, input.Axis1());
		Host.Axis("Horizontal", 0.2f);
		Assert.Equal(new Vector3(0.2f, 0, 0), input.Axis1());
		Host.Axis("Horizontal", 1);
		Host.Axis("Vertical", 1);
		Assert.Equal(1, input.Axis1().magnitude, 0.0001f);
	}

	[Fact]
	public void ButtonsReadHoldPressAndRelease ()
	{
		InputController input = player.GetComponent<InputController>();
		foreach((string name, Func<int, bool> button) in new (string, Func<int, bool>)[] { ("Jump", input.Jump), ("Etc", input.Etc) })
		{
			Host.Key(name, true);
			Assert.Equal(new[] { true, true, false }, new[] { button(0), button(1), button(2) });
			Run(1);
			Assert.Equal(new[] { true, false, false }, new[] { button(0), button(1), button(2) });
			Host.Key(name, false);
			Assert.Equal(new[] { false, false, true }, new[] { button(0), button(1), button(2) });
		}
	}

	float Jump (int heldFrames)
	{
		float top = 0;
		for(int i = 0; i < 150; i++)
		{
			Host.Key("Jump", i < heldFrames);
			Run(1);
			top = MathF.Max(top, player.position.y);
		}
		return top;
	}

	[Fact]
	public void JumpRisesFallsAndLands ()
	{
		Run(1);
		Host.Key("Jump", true);
		Run(1);
		Assert.Equal("Airborne", State);
		Assert.Equal(1, Count("Player plays jump at volume 1.00"));
		// A standing jump has no ground speed for air steering to follow.
		Host.Axis("Horizontal", 1);
		Run(56);
		Assert.Equal("Land", State);
		Assert.Equal(0, player.position.x);
		Host.Axis("Horizontal", 0);
		Assert.False(Model.GetBool("landed"));
		Run(60);
		Assert.Equal("Idle", State);
		Assert.True(Model.GetBool("landed"));
		Assert.Equal(0, player.position.y);
	}

	[Fact]
	public void ReleasingEarlyGivesALowerHop ()
	{
		float high = Jump(149), low = Jump(2);
		Assert.InRange(high, 11, 12);
		Assert.InRange(low, 1, 3);
	}

	[Fact]
	public void WalkingOffTheEdgeFallsBackToTheOrigin ()
	{
		player.position = new Vector3(149.9f, 0, 0);
		Host.Axis("Horizontal", 1);
		Run(3);
		Assert.Equal("Airborne", State);
		Host.Axis("Horizontal", 0);
		Run(150);
		Assert.Equal(0, player.position.y);
		Assert.InRange(player.position.x, 0, 2);
	}

	[Fact]
	public void IdleTurnsSleepyAfterTenSeconds ()
	{
		Run(99, 0.1f);
		Assert.Equal(0, Model.GetInteger("idle"));
		Run(2, 0.1f);
		Assert.Equal(1, Model.GetInteger("idle"));
		Host.Axis("Vertical", 1);
		Run(1);
		Assert.Equal(0, Model.GetInteger("idle"));
	}

	[Fact]
	public void MouseEdgesAndTheGamepadTurnTheRig ()
	{
		Host.Mouse(1, 360);
		Run(30);
		Assert.InRange(rig.eulerAngles.y, 210, 211);
		Press("F5");
		Host.Mouse(640, 360);
		Host.Axis("Horizontal2", 1);
		Run(30);
		Assert.InRange(rig.eulerAngles.y, 310, 311);
		Near(player.position + new Vector3(0, 7, 0), rig.position);
		Near(new Vector3(0, rig.eulerAngles.y, 0), rig.Find("Player Direction").eulerAngles);
	}

	[Fact]
	public void PitchStopsAtItsLimitsAndSetsTheCameraDistance ()
	{
		Host.Mouse(640, 719);
		Run(60);
		Assert.Equal(320, rig.eulerAngles.x, 0.01f);
		Assert.Equal(-7, Camera.main.transform.localPosition.z, 0.01f);
		Host.Mouse(640, 1);
		Run(60);
		Assert.Equal(60, rig.eulerAngles.x, 0.01f);
		Assert.Equal(-20, Camera.main.transform.localPosition.z, 0.01f);
	}

	[Fact]
	public void CameraSnapTurnsTheRigToThePlayerAndThenFreesIt ()
	{
		Host.Axis("Horizontal", 1);
		Run(3);
		Host.Axis("Horizontal", 0);
		Host.Mouse(640, 1);
		Run(20);
		Host.Mouse(640, 360);
		Press("Camera Snap");
		Run(20);
		Near(new Vector3(0, 90, 0), rig.eulerAngles);
		Near(new Vector3(0, 0, -13), Camera.main.transform.localPosition);
		Near(new Vector3(5, 0, 0), Camera.main.transform.localRotation.eulerAngles);
		Host.Mouse(1, 360);
		Run(10);
		Assert.InRange(rig.eulerAngles.y, 30, 50);
		// A snap to a player tilted 1 degree ends just under level, not at the pitch limit.
		player.eulerAngles = new Vector3(-1, 90, 0);
		Host.Mouse(640, 360);
		Press("Camera Snap");
		Run(20);
		Assert.Equal(359, rig.eulerAngles.x, 0.01f);
		Assert.Equal(-12.85f, Camera.main.transform.localPosition.z, 0.01f);
	}

	[Fact]
	public void TheNpcHeadWatchesThePlayer ()
	{
		Host.Axis("Horizontal", 1);
		Run(30);
		Transform head = GameObject.Find("NPC/Head").transform, look = player.Find("LookPoint");
		Near((look.position - head.position).normalized, head.rotation * new Vector3(0, 0, 1));
		Assert.True((head.rotation * Vector3.up).x > 0.9f);
	}

	[Fact]
	public void QuickTestReturnsToTheLookPoint ()
	{
		Transform quick = GameObject.Find("QuickTest").transform, look = player.Find("LookPoint");
		Run(1);
		Near(look.position, quick.position);
		Host.Axis("Vertical", 1);
		Run(30);
		Host.Axis("Vertical", 0);
		Assert.NotEqual(look.position, quick.position);
		Press("Space");
		Near(look.position, quick.position);
	}

	[Fact]
	public void LetterboxKeeps16By9AndKeysSetTheResolution ()
	{
		Run(2);
		Near(new Rect(0, 0, 1, 1), Camera.main.rect);
		Camera box = GameObject.Find("Main Camera/Aspect Ratio Box").GetComponent<Camera>();
		Assert.Equal((-500f, 0, Color.black), (box.depth, box.cullingMask, box.backgroundColor));
		Host.Display(1024, 768);
		Press("F4");
		Assert.Equal((1024, 768, true), (Screen.width, Screen.height, Screen.fullScreen));
		Near(new Rect(0, 0.125f, 1, 0.75f), Camera.main.rect);
		Press("F4");
		Host.Display(2560, 1080);
		Press("F4");
		Near(new Rect(0.125f, 0, 0.75f, 1), Camera.main.rect);
		Press("F4");
		Press("F1");
		Assert.Equal((1920, 1080, false), (Screen.width, Screen.height, Screen.fullScreen));
		Press("F3");
		Assert.Equal((640, 360), (Screen.width, Screen.height));
	}

	[Fact]
	public void NumberKeysSetTheQualityAndEscapeQuits ()
	{
		bool quit = false;
		Action quitting = () => quit = true;
		Application.quitting += quitting;
		foreach((string key, int level) in new[] { ("Alpha1", 5), ("Alpha2", 4), ("Alpha3", 2) })
		{
			Press(key);
			Assert.Equal(level, QualitySettings.GetQualityLevel());
		}
		Assert.False(quit);
		Press("Escape");
		Application.quitting -= quitting;
		Assert.True(quit);
	}

	[Fact]
	public void TheHudShowsTheMeanFpsInItsColour ()
	{
		GUIText hud = GameObject.Find("FPS").GetComponent<GUIText>();
		foreach((float seconds, string text, Color colour) in new[] { (0.02f, "50.00", Color.green), (0.05f, "20.00", Color.yellow), (0.2f, "5.00", Color.red) })
		{
			Run((int)(1.5f / seconds), seconds);
			Assert.Equal((text, colour), (hud.text, hud.material.color));
		}
		Assert.Equal(60, Application.targetFrameRate);
	}

	[Fact]
	public void ASecondHudDestroysItselfAndOneWithoutTextStops ()
	{
		Run(1);
		HUDFPS first = HUDFPS.Instance;
		first.gameObject.name = "First";
		Host.LoadScene(Program.Game);
		GameObject second = GameObject.Find("FPS");
		Run(31);
		Assert.False(second);
		Assert.Same(first, HUDFPS.Instance);
		Assert.Equal("60.00", first.GetComponent<GUIText>().text);
		Host.Clear();
		HUDFPS bare = new GameObject("Bare", typeof(HUDFPS)).GetComponent<HUDFPS>();
		Run(1);
		Assert.False(bare.enabled);
		Assert.Equal(1, Count("Warning: HUDFPS needs a GUIText component!"));
	}

	[Fact]
	public void TheSkyTurnsWithinOneTurn ()
	{
		Run(60);
		Assert.Equal(-0.5f, RenderSettings.skybox.GetFloat("_Rotation"), 0.001f);
		Run(1, 1000);
		Assert.Equal(-140.5f, RenderSettings.skybox.GetFloat("_Rotation"), 0.01f);
	}

	[Fact]
	public void MusicPlaysLoopsAndGoesOnAcrossLoads ()
	{
		Run(2);
		AudioSource source = Music.Instance.GetComponent<AudioSource>();
		Assert.Equal(1470, source.timeSamples);
		Press("S");
		Assert.Equal(396900 + 2 * 735, source.timeSamples);
		Run(60);
		Assert.InRange(source.timeSamples, 1, 1470);
		Press("A");
		Assert.Equal(1, Count(source.timeSamples - 1470 + " / 441000"));
		Music.Instance.gameObject.name = "First";
		int position = source.timeSamples;
		Host.LoadScene(Program.Game);
		GameObject second = GameObject.Find("Music");
		Run(1);
		Assert.False(second);
		Assert.Equal(position + 735, source.timeSamples);
		Assert.Equal(1, Count("Music plays music"));
	}

	[Fact]
	public void PlayMusicLoopsFromItsLoopPointAndStopMusicResets ()
	{
		Run(1);
		Music music = Music.Instance;
		AudioSource source = music.GetComponent<AudioSource>();
		AudioClip song = AudioClip.Create("song", 44100, 1, 44100, false);
		music.PlayMusic(song, 22050);
		Run(10);
		Assert.Equal(7350, source.timeSamples);
		Run(51);
		Assert.Equal(22785, source.timeSamples);
		music.PlayMusic(song, 0);
		Assert.Equal((22785, 1), (source.timeSamples, Count("Music plays song")));
		music.StopMusic();
		Assert.Equal((null, 0, false), (source.clip, source.timeSamples, source.isPlaying));
		music.PlayMusic(song, 0);
		Run(61);
		Assert.Equal(735, source.timeSamples);
	}

	[Fact]
	public void FeetPlayTheStepOfTheTerrainTheyLandOn ()
	{
		Run(70);
		Jump(20);
		Assert.Equal(1, Count("Feet plays step on grass at volume 1.00"));
		player.position = new Vector3(60, 0, 0);
		Run(10);
		Jump(20);
		Assert.Equal(1, Count("Feet plays step on stone at volume 1.00"));
		Assert.Equal(2, Count("Feet plays"));
	}

	[Fact]
	public void StepsWaitForTheFirstSecondAndForLeavingAndSneakQuietly ()
	{
		Transform feet = player.Find("Feet");
		Host.Axis("Vertical", 1);
		Host.Key("Etc", true);
		foreach((int framesUp, int steps) in new[] { (10, 0), (60, 1), (1, 1), (10, 2) })
		{
			feet.localPosition = new Vector3(0, 1, 0);
			Run(framesUp);
			feet.localPosition = Vector3.zero;
			Run(1);
			Assert.Equal(steps, Count("Feet plays step on grass at volume 0.30"));
		}
	}
}
