// Starts the game: builds its one scene in code from the real classes, wired as the scene would
// wire them, and plays a mission on the engine stand-in's loop (stubs/, see README).
//   dotnet run --project example -- LEVEL        drive, take the people in, press the HUD buttons
//   dotnet run --project example -- LEVEL wait   leave the bus standing until the clock runs out
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Set by Build and read by Play and Main, so Build must run before Play reads them, and each
	/// new Build replaces all three.
	/// </summary>
	public static GameManager manager;
	public static CarControl bus;
	public static GameObject[] people;
	/// <summary>
	/// Screen points in pixels where Build centres each button. Gui makes a 100-pixel square around
	/// each, so a Click or Tap at the same point lands inside it: the handbrake at (1150, 60)
	/// covers x 1100 to 1200 and y 10 to 110. nextAt and homeAt serve both panels and Main's last
	/// tap.
	/// </summary>
	private static readonly Vector2 handbrakeAt = new Vector2(1150, 60), hornAt = new Vector2(1030, 60),
		sirenAt = new Vector2(910, 60), cameraAt = new Vector2(1150, 650), nextAt = new Vector2(640, 360),
		homeAt = new Vector2(790, 360);

	public static int Main(string[] args)
	{
		// args[0] must parse as an integer or Main throws; any second word other than "wait" means
		// the bus is driven.
		var won = Play(int.Parse(args[0]), args.Length > 1 && args[1] == "wait");
		Console.WriteLine(won ? "win panel shown" : "fail panel shown");
		// A key that was never set reads as 0 here.
		Console.WriteLine($"MissionClear: {PlayerPrefs.GetInt("MissionClear")}");
		Host.Step();
		// Tap feeds Input.touches only and sends no OnMouseDown or OnMouseUp, so the panel's
		// buttons see it only through the touches. It goes to the next button after a win and to
		// home after a loss.
		Host.Tap(won ? nextAt : homeAt);
		// levelAsked holds the last LoadLevel argument, or null if nothing was asked for.
		Console.WriteLine($"the panel asked for level: {Application.levelAsked}");
		return 0;
	}

	// Plays the level until the game is over; true when the mission was won.
	public static bool Play(int level, bool wait)
	{
		Console.WriteLine($"level {level}");
		// Stored before Build, so even scripts whose Awake runs inside AddComponent during Build
		// can read it.
		PlayerPrefs.SetInt("level", level);
		Build(level);
		// Steps at most 1000 frames (20 s at time scale 1) until the tap screen shows. The false
		// that StepUntil returns on running out is not checked, so the click below happens either
		// way.
		Host.StepUntil(() => manager.tap.gameObject.activeSelf, 1000);
		// The tap object is a 1280-pixel square centred at (640, 360), so it spans y −280 to 1000.
		// This point falls inside it and inside no other button Build makes. Click presses for one
		// frame and releases on the next.
		Host.Click(new Vector2(640, 500));
		Console.WriteLine($"instructions done, screen tapped, timer {manager.timer.text}");
		if (!wait)
		{
			bus.motorInput = 1;
			// With full motor, Rigidbody.Move gives v = (v + 0.2) × 0.99 per 0.02 s frame, heading
			// toward 19.8. After 100 frames v is 19.8 × (1 − 0.99^100), about 12.5, while the time
			// scale stays 1. The bus faces +z, so velocity.z is its speed.
			Host.Step(100);
			Console.WriteLine($"bus at {bus.rigidbody.velocity.z:0.0} units/s; handbrake");
			Host.Click(handbrakeAt);
			Host.Step(50);
			Console.WriteLine($"bus at {bus.rigidbody.velocity.z:0.0} units/s; horn, siren, camera");
			Host.Click(hornAt);
			Host.Click(sirenAt);
			Host.Click(cameraAt);
			// The player lets the brakes go and drives on.
			bus.brakeInput = bus.handbrakeInput = 0;
			bus.motorInput = 1;
		}
		// There is no frame cap: the loop ends only when GameManager.is_game_over turns true.
		// inBus holds how many people were already reported, so each person who turns inactive
		// prints one checkpoint line, even when several go in one frame.
		for (int frame = 0, inBus = 0; !GameManager.is_game_over; frame++)
		{
			Host.Step();
			for (; inBus < people.Count(p => !p.activeSelf); inBus++) Console.WriteLine($"checkpoint {inBus + 1}, timer {manager.timer.text}");
			// Prints on frame 0 and then every 1000 frames, which is 20 s at time scale 1.
			if (frame % 1000 == 0) Console.WriteLine($"timer {manager.timer.text}");
		}
		Console.WriteLine($"timer {manager.timer.text}");
		// Only an active win panel counts as a win; anything else, the fail panel included,
		// returns false.
		return manager.taskComp.activeSelf;
	}

	public static void Build(int level)
	{
		// Empties the host's objects, coroutines, contacts and input and resets Time, so a second
		// Build starts from a bare scene.
		Host.Clear();
		// Spans x −50 to 50 and z −50 to 650, with its top at y 0, under the bus's whole run along
		// +z.
		Box("ground", new Vector3(0, -0.5f, 300), new Vector3(100, 1, 700));

		var busObject = Box("bus", new Vector3(0, 1, 0), new Vector3(2.5f, 1.6f, 8));
		busObject.tag = "Bus";
		// CarControl.FixedUpdate pushes this Rigidbody. Collider.body walks up to the nearest
		// rigidbody, so the wheel colliders made next send their messages to the bus's scripts.
		busObject.AddComponent<Rigidbody>();
		bus = busObject.AddComponent<CarControl>();
		Wheels(busObject, 1.2f, 3);

		var gameManager = new GameObject("GameManager");
		// GameManager's Awake runs inside AddComponent, before any of the fields set below. Its
		// Start waits for the first Step, when all of them are in place.
		manager = gameManager.AddComponent<GameManager>();
		// There are ten missions and ten instruction texts, so level must lie in 0 to 9 for
		// missions[level] below.
		manager.missions = Enumerable.Range(0, 10).Select(k => new GameObject("mission " + k)).ToArray();
		manager.Inst = Enumerable.Range(0, 10).Select(k => Make("instructions " + k, Vector3.zero).AddComponent<GUIText>()).ToArray();
		manager.text = new GameObject("text");
		manager.timer = Make("timer", Vector3.zero, manager.text.transform).AddComponent<GUIText>();
		// Starts inactive; Play waits for it to be switched on.
		manager.tap = Gui("tap", new Vector2(640, 360), null, 1280);
		manager.tap.gameObject.SetActive(false);
		manager.pauseTexture = Gui("pause", new Vector2(60, 660));
		manager.HUD = new GameObject("HUD");
		manager.bg_Music = Sounding("music");
		manager.bg_Music.AddComponent<Music>();
		manager.bus_sound = Sounding("bus sound");
		manager.bus_sound.AddComponent<Sound>();

		// Level 0 gives 2 people and level 1 gives 3; then the count jumps, so level 2 gives 5 and
		// level 9 gives 12.
		var count = level < 2 ? level + 2 : level + 3;
		people = Enumerable.Range(0, count).Select(k =>
		{
			// People alternate sides, x −6 then 6, every 20 units from z 40. They are triggers
			// under the level's mission object, so they are live only while that mission is
			// active.
			var person = Box("person", new Vector3(k % 2 == 0 ? -6 : 6, 1, 40 + 20 * k), new Vector3(1, 2, 1), manager.missions[level].transform, true);
			person.AddComponent<EnterBus>();
			var walk = person.AddComponent<MoveTowardsBus>();
			// Each stop sits on the bus's line x 0, level with its person.
			walk.target = Make("bus stop", new Vector3(0, 1, 40 + 20 * k)).transform;
			walk.speed = 2;
			return person;
		}).ToArray();

		var hud = manager.HUD.transform;
		var handbrakeButton = Gui("handbrake", handbrakeAt, hud);
		var handbrake = handbrakeButton.gameObject.AddComponent<HandbrakeBtn>();
		(handbrake.handbrakeBtn, handbrake.Btn_type, handbrake.carcontrol) = (handbrakeButton, "handbrake", bus);
		(handbrake.normalBtn, handbrake.SelectBtn) = (handbrakeButton.texture, Texture("handbrake pressed"));
		var hornButton = Gui("horn", hornAt, hud);
		// The AudioSource is added before HornBtn, so it already exists when HornBtn's Awake runs
		// inside AddComponent; the siren button follows the same order.
		hornButton.gameObject.AddComponent<AudioSource>();
		var horn = hornButton.gameObject.AddComponent<HornBtn>();
		(horn.bc, horn.Btn_type, horn.Sound) = (hornButton, "Horn", new AudioClip { name = "horn" });
		(horn.normalBtn, horn.SelBtn) = (hornButton.texture, Texture("horn pressed"));
		var sirenButton = Gui("siren", sirenAt, hud);
		sirenButton.gameObject.AddComponent<AudioSource>();
		var siren = sirenButton.gameObject.AddComponent<SirenBtn>();
		(siren.bp, siren.Btn_type, siren.Sound) = (sirenButton, "siren", new AudioClip { name = "siren" });
		(siren.normalBtn, siren.SelBtn) = (sirenButton.texture, Texture("siren pressed"));
		var cameraButton = Gui("camera", cameraAt, hud);
		var camera = cameraButton.gameObject.AddComponent<ChangeCameraPosition>();
		(camera.cameraBtn, camera.Btn_type) = (cameraButton, "camera_change_Btn");
		(camera.normalBtn, camera.SelectBtn) = (cameraButton.texture, Texture("camera pressed"));

		// The win panel is made inactive before Win1 is added, so Win1's Awake waits until the
		// panel is first switched on. The fail panel below is built the same way.
		manager.taskComp = Sounding("taskComp");
		manager.taskComp.SetActive(false);
		var win = manager.taskComp.AddComponent<Win1>();
		// Replay, next and home sit 150 pixels apart along y 360. The fail panel repeats the
		// replay and home points, so homeAt hits whichever panel is showing.
		win.rePlay = Gui("win replay", new Vector2(490, 360), manager.taskComp.transform);
		win.next = Gui("win next", nextAt, manager.taskComp.transform);
		win.home = Gui("win home", homeAt, manager.taskComp.transform);
		(win.rePlaySelectors, win.nextSelectors, win.homeSelectors) = (Selectors("replay"), Selectors("next"), Selectors("home"));
		(win.button_click, win.bg_Music) = (new AudioClip { name = "click" }, manager.bg_Music);
		manager.taskFail = Sounding("taskFail");
		manager.taskFail.SetActive(false);
		var fail = manager.taskFail.AddComponent<GameOver>();
		fail.rePlay = Gui("fail replay", new Vector2(490, 360), manager.taskFail.transform);
		fail.home = Gui("fail home", homeAt, manager.taskFail.transform);
		(fail.rePlaySelectors, fail.homeSelectors) = (Selectors("replay"), Selectors("home"));
		(fail.button_click, fail.bg_Music) = (win.button_click, manager.bg_Music);
		new GameObject("UnityShowAds").AddComponent<UnityShowAds>();
		var task = new GameObject("Task").AddComponent<Task>();
		(task.replay, task.next) = (Gui("task replay", new Vector2(60, 500)), Gui("task next", new Vector2(170, 500)));

		// The computer car drives a loop of waypoints beside the bus's way; a waypoint wakes once set.
		var points = new[] { 30, 90, 150, 210 }.Select(z =>
		{
			var point = Box("waypoint", new Vector3(30, 1, z), new Vector3(6, 3, 6), null, true);
			point.SetActive(false);
			return point.AddComponent<WayPoint>();
		}).ToArray();
		for (var k = 0; k < points.Length; k++)
		{
			(points[k].next, points[k].isStart) = (points[(k + 1) % points.Length], k == 0);
			points[k].gameObject.SetActive(true);
		}
		var car = Make("computer car", new Vector3(30, 0.9f, 0));
		car.AddComponent<Rigidbody>().mass = 50;
		// The body is a child box, so its contacts go through the car's Rigidbody to the car's
		// scripts.
		Box("Body", car.transform.position, new Vector3(2, 1, 4), car.transform).layer = 8;
		var carWheels = Wheels(car, 1, 1.5f);
		var ai = car.AddComponent<AI_Script>();
		(ai.frontLeftWheel, ai.frontRightWheel, ai.backLeftWheel, ai.backRightWheel) = (carWheels[0], carWheels[1], carWheels[2], carWheels[3]);
		ai.getPlayerCar(busObject);

		var chaser = Make("chaser", new Vector3(-20, 0, 0));
		chaser.AddComponent<NavMeshAgent>();
		chaser.AddComponent<Animation>();
		chaser.AddComponent<NavMesh>().target = busObject;
		var patroller = Make("patroller", new Vector3(-30, 0, 0));
		patroller.AddComponent<NavMeshAgent>();
		patroller.AddComponent<Patrol>().targets = new[] { 20, 40, 60 }.Select(z => Make("patrol point", new Vector3(-30, 0, z)).transform).ToArray();
	}

	private static GameObject Make(string name, Vector3 position, Transform parent = null)
	{
		var made = new GameObject(name);
		// The parent is set first. The parent setter keeps the world position, so the position set
		// next is a world position whatever parent is given.
		made.transform.parent = parent;
		made.transform.position = position;
		return made;
	}

	private static GameObject Box(string name, Vector3 position, Vector3 size, Transform parent = null, bool trigger = false)
	{
		var made = Make(name, position, parent);
		var box = made.AddComponent<BoxCollider>();
		(box.size, box.isTrigger) = (size, trigger);
		return made;
	}

	// Front left, front right, back left, back right: each a WheelCollider and a wheel mesh that sits on it.
	private static Transform[] Wheels(GameObject car, float x, float z) =>
		new[] { (-x, z), (x, z), (-x, -z), (x, -z) }.Select(at =>
		{
			// TransformPoint places the wheel relative to the car's current position and turn, 0.5
			// below its centre. The mesh is a sibling under the car, not a child of the wheel.
			var wheel = Make("wheel", car.transform.TransformPoint(new Vector3(at.Item1, -0.5f, at.Item2)), car.transform);
			var mesh = Make("wheel mesh", wheel.transform.position, car.transform).AddComponent<WheelAlignment_Script>();
			mesh.CorrespondingCollider = wheel.AddComponent<WheelCollider>();
			return wheel.transform;
		}).ToArray();

	private static GameObject Sounding(string name)
	{
		var sounding = new GameObject(name);
		sounding.AddComponent<AudioSource>();
		return sounding;
	}

	private static GUITexture Gui(string name, Vector2 at, Transform parent = null, float size = 100)
	{
		// The object stays at zero, so only pixelInset places the button: a square of side size
		// centred on at, with a texture named after the object.
		var gui = Make(name, Vector3.zero, parent).AddComponent<GUITexture>();
		(gui.pixelInset, gui.texture) = (new Rect(at.x - size / 2, at.y - size / 2, size, size), Texture(name));
		return gui;
	}

	/// <summary>
	/// Each call makes a new texture, and Object compares by reference, so two textures with the
	/// same name are still different objects.
	/// </summary>
	private static Texture2D Texture(string name) => new Texture2D { name = name };

	/// <summary>
	/// Index 0 is the plain texture and index 1 the pressed one.
	/// </summary>
	private static Texture2D[] Selectors(string name) => new[] { Texture(name), Texture(name + " pressed") };
}
