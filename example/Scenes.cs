// The scenes, built in code as the Unity editor would have saved them: an object for each public
// field of a scene's controller, named after the field and wired to it, placed only where the
// scripts measure distances.
using System;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Registers the scenes in build order, loads Start and lets its objects wake.
	/// </summary>
	public static void Boot()
	{
		Host.AddScene("Start", BuildStart);
		Host.AddScene("Shop", BuildShop);
		Host.AddScene("Gift", BuildGift);
		for (int i = 0; i < 4; i++) Host.AddScene("Race" + i, BuildRace);
		Application.LoadLevel("Start");
		Host.Frame();
		Host.Frame();
	}

	/// <summary>
	/// Creates an object for each public field of the script that is a game object, an array of
	/// them, or a component, and wires it; they become children of parent when one is given.
	/// </summary>
	private static T Wire<T>(T script, Transform parent = null) where T : Component
	{
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.FieldType == typeof(GameObject))
			{
				field.SetValue(script, Child(field.Name, parent));
			}
			else if (field.FieldType == typeof(GameObject[]))
			{
				GameObject[] array = (GameObject[])field.GetValue(script);
				for (int i = 0; i < array.Length; i++) array[i] = Child(field.Name + i, parent);
			}
			else if (field.FieldType == typeof(Transform))
			{
				field.SetValue(script, Child(field.Name, parent).transform);
			}
			else if (field.FieldType.IsSubclassOf(typeof(Component)))
			{
				field.SetValue(script, Child(field.Name, parent).AddComponent(field.FieldType));
			}
		}
		return script;
	}

	private static GameObject Child(string name, Transform parent, float x = 0f, float y = 0f)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.localPosition = new Vector3(x, y, 0f);
		return o;
	}

	private static T Controller<T>(string name) where T : MonoBehaviour => Wire(new GameObject(name).AddComponent<T>());

	private static Camera MainCamera()
	{
		GameObject o = new GameObject("Main Camera");
		o.transform.position = new Vector3(0f, 0f, -10f);
		return o.AddComponent<Camera>();
	}

	private static void BuildStart()
	{
		MainCamera();
		StartController start = Controller<StartController>("StartController");
		for (int i = 0; i < 4; i++)
		{
			// The carousel steps by the spacing of stage 0 and stage 1; each price tag rides its stage.
			start.priceInfo[i].transform.parent = start.map[i].transform;
			start.map[i].transform.position = new Vector3(6f * i, 0f, 0f);
		}
		start.priceInfo[0].SetActive(false);
		start.dialogText.transform.parent = start.dialogUnlock.transform;

		// The settings buttons lie under the settings icon and roll out by multiples of their gap to
		// the pivot.
		Vector3 corner = new Vector3(-8f, 4f, 0f);
		foreach (GameObject button in new[] { start.settings, start.volOn, start.volOff, start.removeAds, start.quit })
		{
			button.transform.position = corner;
		}
		start.pivot.transform.position = corner + Vector3.right * 0.24f;

		GameObject music = new GameObject("music");
		music.AddComponent<SoundController>().music = music.AddComponent<AudioSource>();
		new GameObject("StartAppBackPlugin").AddComponent<StartAppBackPlugin>();
	}

	private static void BuildShop()
	{
		MainCamera();
		foreach (GameObject car in Controller<ShopController>("ShopController").carImage) car.AddComponent<CarShowController>();
	}

	private static void BuildGift()
	{
		MainCamera();
		Controller<GiftController>("GiftController");
	}

	private static readonly Type[] Drives =
	{
		typeof(WheelJointCarMovement), typeof(WheelJointCarMovement1), typeof(WheelJointCarMovement2),
		typeof(WheelJointCarMovement3), typeof(WheelJointCarMovement4)
	};

	/// <summary>
	/// A child with a box collider of the given size.
	/// </summary>
	private static GameObject Box(string name, Transform parent, float x, float y, float width, float height)
	{
		GameObject o = Child(name, parent, x, y);
		o.AddComponent<Collider2D>().size = new Vector2(width, height);
		return o;
	}

	/// <summary>
	/// One builder serves Race0..Race3; GameController reads the stage from MAP. A car starts at
	/// x -500 (0 m) and the finish stands at x 500 (1000 m).
	/// </summary>
	private static void BuildRace()
	{
		GameController game = Controller<GameController>("GameController");

		// The track: a Ground bank behind the start at the driver's head height, a clump and the
		// row of five gift boxes on the road ahead, and the finish.
		Box("Ground", null, -503f, 1.2f, 2f, 2f).tag = "Ground";
		Box("clump", null, -486f, 0f, 0.8f, 0.8f).AddComponent<ClumpController>();
		game.gifts.transform.position = new Vector3(-480f, 0f, 0f);
		for (int i = 0; i < 5; i++) Box("box" + i, game.gifts.transform, 1.5f * i, 0f, 0.6f, 0.6f).AddComponent<BoxController>();
		GameObject finish = Box("finish", null, 500f, 0f, 1f, 20f);
		Wire(finish.AddComponent<FinishChecker>(), finish.transform);

		// The boards and buttons: the roll and the end screen step by the pivot's gap to replay.
		foreach (GameObject part in new[] { game.overBoard, game.winBoard, game.b1, game.b2, game.b3, game.b4, game.b5 })
		{
			part.transform.parent = game.endPanel.transform;
		}
		game.result1.transform.parent = game.overBoard.transform;
		game.result2.transform.parent = game.overBoard.transform;
		game.result3.transform.parent = game.winBoard.transform;
		game.scoreText.transform.parent = game.scoreCorner.transform;
		foreach (GameObject button in new[] { game.pauseBtn, game.replayBtn, game.homeBtn }) button.transform.position = new Vector3(-7.5f, 4f, 0f);
		game.pivot.transform.position = new Vector3(-7.26f, 4f, 0f);

		// The five cars, each a parent of its body (first child), off until GameController picks one.
		Transform[] bodies = new Transform[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject body = Box("body" + i, game.car[i].transform, -500f, 0f, 3f, 1f);
			body.tag = "Car";
			body.AddComponent<Rigidbody2D>();
			body.AddComponent<WheelJoint2D>();
			if (i == 4) body.AddComponent<WheelJoint2D>();
			Component drive = Wire(body.AddComponent(Drives[i]), body.transform);
			((Transform)Drives[i].GetField("rearWheel").GetValue(drive)).localPosition = new Vector3(-1f, -0.5f, 0f);
			GameObject head = Box("head" + i, body.transform, 0f, 1.2f, 0.6f, 0.6f);
			Wire(head.AddComponent<DieChecker>(), head.transform);
			game.car[i].SetActive(false);
			bodies[i] = body.transform;
		}

		// The camera follows the car with the pedals fixed to it; the background follows the camera.
		Camera camera = MainCamera();
		camera.gameObject.AddComponent<SmoothFollow2D>().target = bodies;
		game.moveButtons.transform.parent = camera.transform;
		MoveController pedals = Wire(game.moveButtons.AddComponent<MoveController>());
		Pedal("Gas", 7f, pedals.gas, pedals.gas1, game.moveButtons.transform);
		Pedal("Brake", -7f, pedals.brake, pedals.brake1, game.moveButtons.transform);
		new GameObject("background").AddComponent<FakeController>().r = camera.gameObject;
	}

	private static void Pedal(string name, float x, GameObject up, GameObject down, Transform parent)
	{
		GameObject pedal = Box(name, parent, x, -3.5f, 2f, 2f);
		pedal.tag = name;
		up.transform.parent = pedal.transform;
		down.transform.parent = pedal.transform;
		up.transform.localPosition = down.transform.localPosition = Vector3.zero;
	}
}
