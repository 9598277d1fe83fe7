/*
 * Game components are placed in small scenes and driven frame by frame through the host loop, with
 * assertions on scene objects, static fields, PlayerPrefs and the requested level. Each test
 * starts from a cleared host, empty prefs and no requested level, set by the constructor. Most
 * steps are 0.02 s of game time: at speed 2 a walker covers 2 units in 50 steps. Parallel runs are
 * turned off because the tests share static state such as GameManager.checkPoint,
 * ChangeCameraPosition.changeCam, PlayerPrefs and Application.levelAsked.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a small scene of the real components stepped on the engine stand-in's loop: what
// each part of the game does, then the rules that it rests on.
public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this reset runs before each one.
	/// </summary>
	public GameTests()
	{
		// Removes the objects and components left by the previous test so they are not stepped
		// again.
		Host.Clear();
		PlayerPrefs.DeleteAll();
		// Level loads are recorded here rather than performed, so a null value means no load was
		// asked for.
		Application.levelAsked = null;
	}

	/// <summary>
	/// Every scene object in these tests is made here, optionally placed at a world position.
	/// </summary>
	private static GameObject Make(string name, float x = 0, float y = 0, float z = 0)
	{
		var made = new GameObject(name);
		made.transform.position = new Vector3(x, y, z);
		return made;
	}

	private static GUITexture Button(float x)
	{
		// The 100 by 100 inset starts at screen x, so buttons made at 0, 200 and 400 do not
		// overlap.
		var button = Make("button").AddComponent<GUITexture>();
		(button.pixelInset, button.texture) = (new Rect(x, 0, 100, 100), new Texture2D());
		return button;
	}

	/// <summary>
	/// Gives the centre of a button made by Button. For Button(200) this is (250, 50).
	/// </summary>
	private static Vector2 At(GUITexture button) => new Vector2(button.pixelInset.x + 50, 50);

	private static Texture2D[] Textures() => new[] { new Texture2D(), new Texture2D() };

	/// <summary>
	/// Sends one touch in the given phase at the button's centre, then runs a single frame so the
	/// component reads it.
	/// </summary>
	private static void Press(TouchPhase phase, GUITexture button)
	{
		Input.touches = new[] { new Touch { phase = phase, position = At(button) } };
		Host.Step();
	}

	// Missions: start, clock, fail and win

	[Fact]
	public void MissionShowsItsLevelAndTheClockRunsFromTheFirstTap()
	{
		// The mission shown follows the stored level, which is set to match the level passed to
		// Build.
		PlayerPrefs.SetInt("level", 3);
		// MusicON set to 1 keeps the background music off, which the assertion below checks.
		PlayerPrefs.SetInt("MusicON", 1);
		Program.Build(3);
		var game = Program.manager;
		Host.Step();
		Assert.True(game.missions[3].activeSelf && game.Inst[3].gameObject.activeSelf && game.bus_sound.activeSelf);
		Assert.False(game.missions[2].activeSelf || game.bg_Music.activeSelf);
		// A completion time of 270 seconds is shown on the clock as "04 : 30".
		Assert.Equal(270f, game.completionTime);
		// The instruction card stays up until the tap prompt appears. The limit of 300 steps is 6
		// s, and the check below finds this happens at about 5 s.
		Host.StepUntil(() => game.tap.gameObject.activeSelf, 300);
		Assert.InRange(Time.time, 5f, 5.05f);
		Assert.False(game.Inst[3].gameObject.activeSelf);
		// The clock still reads 04 : 30 about a second after the prompt appears, so it has not
		// started yet.
		Host.Step(50);
		Assert.Equal("04 : 30", game.timer.text);
		// Any tap on the screen starts play. After that the prompt is gone and the clock begins to
		// count down.
		Host.Click(new Vector2(640, 500));
		Host.Step(50);
		Assert.False(game.tap.gameObject.activeSelf);
		Assert.Equal("04 : 28", game.timer.text);
	}

	/// <summary>
	/// Both keys get the same value. Music plays only at 0 and the bus sound is off only at 1, so
	/// key 2 gives no music but keeps the bus sound.
	/// </summary>
	[Theory]
	[InlineData(0, true, true)]
	[InlineData(1, false, false)]
	[InlineData(2, false, true)]
	public void MissionTurnsMusicOnOnlyAtZeroAndBusSoundOffOnlyAtOne(int key, bool music, bool busSound)
	{
		PlayerPrefs.SetInt("MusicON", key);
		PlayerPrefs.SetInt("Sound", key);
		Program.Build(0);
		Host.Step();
		Assert.Equal(music, Program.manager.bg_Music.activeSelf);
		Assert.Equal(busSound, Program.manager.bus_sound.activeSelf);
	}

	[Fact]
	public void ExampleLevelIsWonByTakingEveryoneIn()
	{
		// The example run returns 0 once every person has boarded. The win hides the HUD, raises
		// MissionClear, marks an ad and asks for the level selection scene.
		Assert.Equal(0, Program.Main(new[] { "9" }));
		Assert.True(Program.manager.taskComp.activeSelf);
		Assert.All(Program.people, person => Assert.False(person.activeSelf));
		Assert.False(Program.manager.HUD.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("MissionClear"));
		Assert.Equal(1, PlayerPrefs.GetInt("ShowAd"));
		Assert.Equal("levelSelectionLive", Application.levelAsked);
	}

	[Fact]
	public void ExampleWaitingOutTheClockFailsTheMission()
	{
		// Play returns false when the clock runs out. The fail state shows taskFail, slows time to
		// 0.01 and hides the HUD, the text, the pause texture and the mission.
		Assert.False(Program.Play(0, true));
		var game = Program.manager;
		Assert.True(game.taskFail.activeSelf);
		Assert.Equal("00 : 00", game.timer.text);
		Assert.Equal(0.01f, Time.timeScale);
		Assert.False(game.HUD.activeSelf || game.text.activeSelf || game.pauseTexture.enabled || game.missions[0].activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("MissionClear"));
	}

	[Fact]
	public void MissionIsWonOnlyAtTheLevelsCountAndWithTimeLeft()
	{
		PlayerPrefs.SetInt("level", 2);
		Program.Build(2);
		var game = Program.manager;
		Host.StepUntil(() => !game.instrution, 300);
		// Four checkpoints are not enough to win level 2, so no win panel is shown.
		GameManager.checkPoint = 4;
		Host.Step();
		Assert.False(game.taskComp.activeSelf);
		GameManager.checkPoint = 5;
		// With five checkpoints but no time left the mission fails, showing that a win needs time
		// remaining as well as the count.
		game.completionTime = 0;
		Host.Step();
		Assert.True(game.taskFail.activeSelf);
		Assert.False(game.taskComp.activeSelf);
	}

	[Fact]
	public void MissionClearAdvancesOnlyWhenTheClearedLevelIsNew()
	{
		var game = Make("game").AddComponent<GameManager>();
		PlayerPrefs.SetInt("MissionClear", 3);
		// The stored value is 3, so clearing level 1 leaves it unchanged. Clearing level 3, the
		// newest, moves it to 4.
		game.setPlayerprefValue(1);
		Assert.Equal(3, PlayerPrefs.GetInt("MissionClear"));
		game.setPlayerprefValue(3);
		Assert.Equal(4, PlayerPrefs.GetInt("MissionClear"));
	}

	// Checkpoints and people walking to the bus

	[Fact]
	public void PersonEnteredByTheBusHidesAndCountsOneCheckpoint()
	{
		GameManager.checkPoint = 0;
		var person = Make("person");
		person.AddComponent<BoxCollider>().isTrigger = true;
		person.AddComponent<EnterBus>();
		// A collider on an untagged object does not trigger boarding, so the person stays visible
		// and the count stays at 0.
		Make("car").AddComponent<BoxCollider>();
		Host.Step();
		Assert.True(person.activeSelf);
		Assert.Equal(0, GameManager.checkPoint);
		var bus = Make("bus");
		// Only a collider tagged "Bus" makes the person board. Boarding hides the person and adds
		// one to the static checkpoint count.
		bus.tag = "Bus";
		bus.AddComponent<BoxCollider>();
		// Several frames are run so the new trigger contact can be found and handled.
		Host.Step(3);
		Assert.False(person.activeSelf);
		Assert.Equal(1, GameManager.checkPoint);
	}

	[Fact]
	public void PersonWalksTowardTheTargetAtItsSpeed()
	{
		var walk = Make("person").AddComponent<MoveTowardsBus>();
		(walk.target, walk.speed) = (Make("bus stop", 0, 0, 10).transform, 2);
		Host.Step(50);
		// At speed 2 and 50 steps of 0.02 s, the walker moves 2 units along z toward the stop at z
		// = 10.
		Assert.Equal(2f, walk.transform.position.z, 3);
	}

	// Computer cars

	private static AI_Script ComputerCar()
	{
		// A 10 kg box body with four wheel colliders placed at x ±1 and z ±1.5, giving front and
		// back pairs, and the AI script wired to those four wheels.
		var car = Make("computer car");
		car.AddComponent<Rigidbody>().mass = 10;
		car.AddComponent<BoxCollider>().size = new Vector3(2, 1, 5);
		var wheels = new[] { (-1, 1.5f), (1, 1.5f), (-1, -1.5f), (1, -1.5f) }.Select(at =>
		{
			var wheel = Make("wheel", at.Item1, 0, at.Item2);
			wheel.transform.parent = car.transform;
			wheel.AddComponent<WheelCollider>();
			return wheel.transform;
		}).ToArray();
		var ai = car.AddComponent<AI_Script>();
		(ai.frontLeftWheel, ai.frontRightWheel, ai.backLeftWheel, ai.backRightWheel) = (wheels[0], wheels[1], wheels[2], wheels[3]);
		return ai;
	}

	private static WayPoint Point(float x, float z, bool isStart)
	{
		var point = Make("waypoint", x, 0, z);
		// The object is kept inactive while the collider and isStart are set up. In Unity a
		// component added to an inactive object does not wake until the object is activated, so
		// the waypoint already has isStart when it does.
		point.SetActive(false);
		point.AddComponent<BoxCollider>().isTrigger = true;
		var waypoint = point.AddComponent<WayPoint>();
		waypoint.isStart = isStart;
		point.SetActive(true);
		return waypoint;
	}

	/// <summary>
	/// Returns the heading of the front-left wheel in degrees, measured from +z, with positive
	/// angles toward +x.
	/// </summary>
	private static float Steer(AI_Script ai) => MathF.Atan2(ai.frontLeftWheel.forward.x, ai.frontLeftWheel.forward.z) * 180 / MathF.PI;

	[Fact]
	public void ComputerCarSteersClampedPushesAfterAWheelTouchedAndDragsInSharpFastTurns()
	{
		// The waypoint at (100, 100) lies 45° to the right of a car facing +z. The steering stops
		// at 25°.
		Point(100, 100, true);
		var ai = ComputerCar();
		Host.Step(5);
		Assert.Equal(25f, Steer(ai), 2);
		Assert.Equal(0f, ai.rigidbody.velocity.z);
		// The car does not push while no wheel touches anything. The ground box under the wheels
		// lets it start to speed up along z.
		Make("ground", 0, -0.5f, 0).AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
		Host.Step(3);
		Assert.True(ai.rigidbody.velocity.z > 0);
		// A speed of 11 with full steering counts as a sharp fast turn and sets drag to 4. Once
		// the speed falls over the next two steps, drag goes back to 0.
		ai.rigidbody.velocity = new Vector3(0, 0, 11);
		Host.Step();
		Assert.Equal(4f, ai.rigidbody.drag);
		Host.Step(2);
		Assert.Equal(0f, ai.rigidbody.drag);
	}

	[Fact]
	public void ComputerCarMovesOnOnlyAtItsWaypointAndThenTurnsToTheHeadingWhenSlow()
	{
		var a = Point(20, 20, true);
		var b = Point(-20, 20, false);
		(a.next, b.next) = (b, a);
		// The turn of waypoint b is the heading the car turns to later, once it is slow and no
		// longer steering toward a point.
		b.transform.rotation = Quaternion.Euler(0, 90, 0);
		var ai = ComputerCar();
		// Passing a waypoint makes the car aim for that waypoint's next one. After b the target is
		// a at (20, 20), a +45° bearing clamped to 25°. After a the target is b, clamped to -25°.
		foreach (var (passed, steer) in new[] { (b, 25f), (a, -25f) })
		{
			ai.transform.position = passed.transform.position;
			Host.Step();
			ai.transform.position = Vector3.zero;
			Host.Step();
			Assert.Equal(steer, Steer(ai), 2);
		}
		// After 100 steps the car has not turned its body yet. By 60 more steps it matches the y
		// rotation of b.
		Host.Step(100);
		Assert.Equal(0f, ai.transform.rotation.y);
		Host.Step(60);
		Assert.Equal(b.transform.rotation.y, ai.transform.rotation.y, 3);
	}

	[Fact]
	public void ComputerCarTogglesItsPathToTheNextWaypointOnSeeingABodyOnLayerEightAhead()
	{
		Point(20, 20, true).next = Point(-20, 20, false);
		var ai = ComputerCar();
		var other = Make("Body", 0, 0.6f, 30);
		other.AddComponent<BoxCollider>().size = new Vector3(4, 2, 2);
		Host.Step(2);
		Assert.Equal(25f, Steer(ai), 2);
		// The body is ignored until it is moved to layer 8. Then the car switches its aim to the
		// next waypoint, b at (-20, 20), and the steering flips from 25° to -25°.
		other.layer = 8;
		Host.Step(2);
		Assert.Equal(-25f, Steer(ai), 2);
	}

	/// <summary>
	/// The push is sideways toward the side where the player's front collider sits: +8 at x = 0.5
	/// and -10 at x = -0.5. Vertical speed is set to 0 and forward speed to 7.
	/// </summary>
	[Theory]
	[InlineData(0.5f, 8f)]
	[InlineData(-0.5f, -10f)]
	public void ComputerCarThrowsThePlayerCarSidewaysOnHittingItsFrontCollider(float x, float thrown)
	{
		Point(20, 20, true);
		var ai = ComputerCar();
		var player = Make("player car", x, 0, 2.8f);
		player.AddComponent<Rigidbody>().velocity = new Vector3(0, 1, 2);
		var front = Make("FL_Collider", x, 0, 2.8f);
		front.transform.parent = player.transform;
		front.AddComponent<BoxCollider>();
		// The AI is handed the player car before the frame runs, so the contact with FL_Collider
		// can be tied to that car's body.
		ai.getPlayerCar(player);
		Host.Step();
		var velocity = player.rigidbody.velocity;
		Assert.Equal((thrown, 0f, 7f), (velocity.x, velocity.y, velocity.z));
	}

	[Fact]
	public void ComputerCarRecordsItsFinishTimeAndStops()
	{
		Point(20, 20, true);
		var ai = ComputerCar();
		ai.rigidbody.velocity = new Vector3(0, 0, 5);
		Host.Step(100);
		ai.FinishTime();
		// The static finish time records the value reached by this point. Then stopCar clears the
		// velocity and turns off gravity.
		Assert.Equal(1f, AI_Script.RaceFinishTime, 2);
		ai.stopCar();
		Assert.Equal(0f, ai.rigidbody.velocity.magnitude);
		Assert.False(ai.rigidbody.useGravity);
	}

	// Wheel meshes

	[Fact]
	public void WheelSitsOnTheGroundOrHangsAtFullDropTurnedBySteerAndRpm()
	{
		var wheel = Make("wheel", 0, 1, 0).AddComponent<WheelCollider>();
		(wheel.steerAngle, wheel.rpm) = (30, 10);
		var mesh = Make("wheel mesh").AddComponent<WheelAlignment_Script>();
		mesh.CorrespondingCollider = wheel;
		Host.Step();
		// With no ground under it, the mesh hangs below the collider at full drop, at height 0.7.
		Assert.Equal(0.7f, mesh.transform.position.y, 3);
		Make("ground", 0, 0.2f, 0).AddComponent<BoxCollider>();
		Host.Step(50);
		Assert.Equal(1.2f, mesh.transform.position.y, 3);
		var forward = mesh.transform.forward;
		// The result matches a 30° steering yaw plus a 60° roll: sin30·cos60 = 0.25, -sin60 =
		// -0.866 and cos30·cos60 = 0.433. 10 rpm is 60°/s, so 50 steps of 0.02 s give 60°.
		Assert.Equal((0.25f, -0.866f, 0.433f), (MathF.Round(forward.x, 3), MathF.Round(forward.y, 3), MathF.Round(forward.z, 3)));
	}

	// Screen buttons

	[Fact]
	public void HandbrakeStopsTheDrivingCarThenReleasesIntoReverse()
	{
		var car = Make("bus");
		var body = car.AddComponent<Rigidbody>();
		var control = car.AddComponent<CarControl>();
		var button = Button(0);
		var handbrake = button.gameObject.AddComponent<HandbrakeBtn>();
		(handbrake.handbrakeBtn, handbrake.Btn_type, handbrake.carcontrol) = (button, "handbrake", control);
		(handbrake.normalBtn, handbrake.SelectBtn) = (button.texture, new Texture2D());
		control.motorInput = 1;
		Host.Step(50);
		var speed = body.velocity.z;
		Assert.True(speed > 5);
		(Input.mousePosition, Input.mouseHeld) = (At(button), true);
		Host.Step();
		Assert.Same(handbrake.SelectBtn, button.texture);
		Assert.Equal((0f, 1f, 1f), (control.motorInput, control.brakeInput, control.handbrakeInput));
		Input.mouseHeld = false;
		Host.Step(50);
		Assert.Same(handbrake.normalBtn, button.texture);
		// Letting go brings back the normal texture. After 50 braking steps the car is below a
		// tenth of its earlier speed.
		Assert.True(body.velocity.z < speed / 10);
		// A click on the stopped car releases the brakes and sets the motor to -1, so the car then
		// moves backward.
		Host.Click(At(button));
		Assert.Equal((-1f, 0f, 0f), (control.motorInput, control.brakeInput, control.handbrakeInput));
		Host.Step(50);
		Assert.True(body.velocity.z < 0);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(1, false)]
	public void HornPlaysOnlyWithSoundOn(int sound, bool plays)
	{
		PlayerPrefs.SetInt("Sound", sound);
		var button = Button(0);
		var audio = button.gameObject.AddComponent<AudioSource>();
		var horn = button.gameObject.AddComponent<HornBtn>();
		(horn.bc, horn.Btn_type, horn.Sound) = (button, "Horn", new AudioClip());
		Host.Click(At(button));
		// The sound key works the other way from its name: 0 means on, so the horn clip plays
		// through PlayOneShot only at 0.
		Assert.Same(plays ? horn.Sound : null, audio.lastOneShot);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(1, false)]
	public void SirenPressesSwitchItsLoopOnWithSoundOnThenOff(int sound, bool plays)
	{
		PlayerPrefs.SetInt("Sound", sound);
		var button = Button(0);
		var audio = button.gameObject.AddComponent<AudioSource>();
		var siren = button.gameObject.AddComponent<SirenBtn>();
		(siren.bp, siren.Btn_type, siren.Sound) = (button, "siren", new AudioClip());
		(siren.normalBtn, siren.SelBtn) = (button.texture, new Texture2D());
		// The first press shows the selected texture and starts the looping clip only when Sound
		// is 0. The second press stops it and brings back the normal texture.
		Host.Click(At(button));
		Assert.Equal(plays, audio.isPlaying);
		Assert.Same(plays ? siren.Sound : null, audio.clip);
		Assert.Same(siren.SelBtn, button.texture);
		Host.Click(At(button));
		Assert.False(audio.isPlaying);
		Assert.Same(siren.normalBtn, button.texture);
	}

	[Fact]
	public void CameraButtonSetsChangeCam()
	{
		// changeCam is static, so it is cleared first in case an earlier test left it set.
		ChangeCameraPosition.changeCam = false;
		var button = Button(0);
		var camera = button.gameObject.AddComponent<ChangeCameraPosition>();
		(camera.cameraBtn, camera.Btn_type) = (button, "camera_change_Btn");
		Host.Click(At(button));
		Assert.True(ChangeCameraPosition.changeCam);
	}

	// Win, fail and task panels; music and sound

	// A panel with its audio, beside the music that it stops and the ads object that it asks.
	private static (GameObject, AudioSource, GameObject, UnityShowAds) Panel(string name)
	{
		// Returns the panel, its own AudioSource, a separate music object the panel should hide,
		// and the ads component whose request count is checked.
		var panel = Make(name);
		return (panel, panel.AddComponent<AudioSource>(), Make("music"), Make("UnityShowAds").AddComponent<UnityShowAds>());
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void WinPanelStopsTheMusicPlaysBySoundAsksForAnAdAndItsButtonsLoad(int sound)
	{
		PlayerPrefs.SetInt("Sound", sound);
		// Replay loads this index again, so it is set to a known level.
		Application.loadedLevel = 4;
		var (panel, audio, music, ads) = Panel("taskComp");
		var win = panel.AddComponent<Win1>();
		(win.rePlay, win.next, win.home) = (Button(0), Button(200), Button(400));
		(win.rePlaySelectors, win.nextSelectors, win.homeSelectors) = (Textures(), Textures(), Textures());
		(win.button_click, win.bg_Music) = (new AudioClip(), music);
		// The win panel starts on the first frame with no other trigger. Enabling it hides the
		// music, plays its audio and sets the listener volume by the sound key: 1 at 0, otherwise
		// 0. It also asks for one ad.
		GameManager.is_game_over = true;
		Host.Step();
		Assert.False(music.activeSelf);
		Assert.Equal(sound == 0, audio.isPlaying);
		Assert.Equal(sound == 0 ? 1f : 0f, AudioListener.volume);
		Assert.Equal(1, ads.asked);
		// About a second after showing, the panel nearly stops time at 0.001. A button's release
		// sets it back to 1.
		Host.Step(55);
		Assert.Equal(0.001f, Time.timeScale);
		Press(TouchPhase.Began, win.home);
		Assert.Same(win.homeSelectors[1], win.home.texture);
		Assert.Same(sound == 0 ? win.button_click : null, audio.lastOneShot);
		// The button works in two phases: Began shows the pressed texture and plays the click, and
		// Ended brings back the normal texture and loads the scene.
		Press(TouchPhase.Ended, win.home);
		Assert.Same(win.homeSelectors[0], win.home.texture);
		Assert.Equal("MainMenuTheCity", Application.levelAsked);
		Assert.Equal(1f, Time.timeScale);
		Host.Tap(At(win.rePlay));
		Assert.Equal(4, Application.levelAsked);
		// Next goes to level selection and sets ShowAd, rather than loading the next index.
		Host.Tap(At(win.next));
		Assert.Equal("levelSelectionLive", Application.levelAsked);
		Assert.Equal(1, PlayerPrefs.GetInt("ShowAd"));
	}

	[Fact]
	public void FailPanelWaitsForGameOverThenReplaysOrGoesHome()
	{
		Application.loadedLevel = 4;
		var (panel, audio, music, ads) = Panel("taskFail");
		var fail = panel.AddComponent<GameOver>();
		(fail.rePlay, fail.home, fail.rePlaySelectors, fail.homeSelectors) = (Button(0), Button(200), Textures(), Textures());
		(fail.button_click, fail.bg_Music) = (new AudioClip(), music);
		// The fail panel shows, plays audio and asks for an ad even before game over. Its buttons,
		// though, do nothing until is_game_over is true.
		GameManager.is_game_over = false;
		Host.Step();
		Assert.False(music.activeSelf);
		Assert.True(audio.isPlaying);
		Assert.Equal(1, ads.asked);
		Host.Step(130);
		Assert.Equal(0.001f, Time.timeScale);
		Host.Tap(At(fail.home));
		Assert.Null(Application.levelAsked);
		GameManager.is_game_over = true;
		Press(TouchPhase.Began, fail.rePlay);
		Assert.Same(fail.rePlaySelectors[1], fail.rePlay.texture);
		Press(TouchPhase.Ended, fail.rePlay);
		Assert.Equal(4, Application.levelAsked);
		Host.Tap(At(fail.home));
		Assert.Equal("MainMenuTheCity", Application.levelAsked);
	}

	[Fact]
	public void TaskPanelReloadsTheLevelFromReplayAndLoadsTheNextFromNext()
	{
		Application.loadedLevel = 4;
		var task = Make("Task").AddComponent<Task>();
		(task.replay, task.next) = (Button(0), Button(200));
		// The point (500, 50) lies outside replay (0 to 100) and next (200 to 300), so nothing is
		// loaded.
		Host.Click(new Vector2(500, 50));
		Assert.Null(Application.levelAsked);
		// Replay loads the current index 4, and next loads index 5.
		foreach (var (button, level) in new[] { (task.replay, 4), (task.next, 5) })
		{
			Host.Click(At(button));
			Assert.Equal(level, Application.levelAsked);
		}
	}

	/// <summary>
	/// Both components are started in the given state. At 0 they play, at 1 they stop, and at 2
	/// they stay as they were.
	/// </summary>
	[Theory]
	[InlineData(0, false, true)]
	[InlineData(1, true, false)]
	[InlineData(2, true, true)]
	public void MusicAndSoundPlayAtZeroStopAtOneAndOtherwiseStayAsTheyWere(int key, bool wasPlaying, bool plays)
	{
		PlayerPrefs.SetInt("MusicON", key);
		PlayerPrefs.SetInt("Sound", key);
		var music = Make("music").AddComponent<AudioSource>();
		music.gameObject.AddComponent<Music>();
		var sound = Make("sound").AddComponent<AudioSource>();
		sound.gameObject.AddComponent<Sound>();
		music.isPlaying = sound.isPlaying = wasPlaying;
		Host.Step();
		Assert.Equal((plays, plays), (music.isPlaying, sound.isPlaying));
	}

	// Chaser and patrol

	[Fact]
	public void ChaserWalksToItsTargetAndFiresWithinEight()
	{
		var chaser = Make("chaser");
		chaser.AddComponent<NavMeshAgent>().speed = 4;
		var animation = chaser.AddComponent<Animation>();
		chaser.AddComponent<NavMesh>().target = Make("target", 0, 0, 20);
		// At speed 4, 100 steps (2 s) bring the chaser to z ≈ 8. That is still 12 from the target,
		// so it keeps walking.
		Host.Step(100);
		Assert.InRange(chaser.transform.position.z, 7.9f, 8.1f);
		Assert.True(animation.IsPlaying("Walking"));
		// By 4 s the chaser has come within 8 of the target at z = 20 and switches to firing.
		Host.Step(100);
		Assert.True(animation.IsPlaying("Fire_standing"));
	}

	[Fact]
	public void PatrolWalksItsTargetsInOrderAndStartsAgainFromTheFirst()
	{
		var walker = Make("patroller");
		walker.AddComponent<NavMeshAgent>().speed = 10;
		var patrol = walker.AddComponent<Patrol>();
		patrol.targets = new[] { Make("a", 0, 0, 10).transform, Make("b", 0, 0, 30).transform };
		// When the first target is reached the patrol moves on to the second. After the last one
		// it goes back to the first.
		Assert.True(Host.StepUntil(() => patrol.currentTarget == patrol.targets[1], 200));
		Assert.True(Host.StepUntil(() => patrol.currentTarget == patrol.targets[0], 200));
		var z = walker.transform.position.z;
		// Heading back to the first target, at z = 10, the walker's z now falls.
		Host.Step(10);
		Assert.True(walker.transform.position.z < z);
	}
}
