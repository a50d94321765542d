using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Builds in code what the game's scene and prefab files would hold; the start and the tests use it.
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// The scene's managers: GameManager with its settings, GamePrefabs, UIController with a
	/// RecordsPanel, BotManager, RecordsCounter, and the ground.
	/// </summary>
	public static GameManager Managers()
	{
		var game = Root("GameManager", false).AddComponent<GameManager>();
		game.settings = ScriptableObject.CreateInstance<GameManagerSettings>();
		game.settings.cloudId = "balance";
		game.infoText = Ui<Text>("Info");
		game.gameObject.SetActive(true);

		new GameObject("GamePrefabs").AddComponent<GamePrefabs>();

		var ui = Root("UI", false).AddComponent<UIController>();
		ui.recordsPanel = Ui<RecordsPanel>("Records");
		ui.recordsPanel.distanceText = Ui<Text>("Distance");
		ui.recordsPanel.killedText = Ui<Text>("Killed");
		ui.recordsPanel.spawnedText = Ui<Text>("Spawned");
		ui.recordsPanel.rewardText = Ui<Text>("Reward");
		ui.progressBar = Ui<Slider>("ProgressBar");
		ui.progressIcon = Ui<Image>("ProgressIcon");
		ui.fadeImage = Ui<Image>("Fade");
		ui.controlButtons = new GameObject("ControlButtons");
		ui.gameObject.SetActive(true);

		new GameObject("BotManager").AddComponent<BotManager>();
		new GameObject("RecordsCounter").AddComponent<RecordsCounter>();

		var ground = new GameObject("Ground").AddComponent<BoxCollider>();
		ground.size = new Vector3(200f, 1f, 200f);
		ground.transform.position = new Vector3(0f, -1.5f, 0f);
		return game;
	}

	/// <summary>
	/// A creature standing on the ground at position: a CharacterController, a trigger child with a
	/// PlayerTriggerCollider, and each ability on a child of its own, wired as its prefab wires it.
	/// A prefab stays out of the scene until it is instantiated.
	/// </summary>
	public static T Creature<T>(string name, Vector3 position, Animal.Side side, bool prefab, params Type[] abilities) where T : Animal
	{
		var root = Root(name, prefab);
		root.transform.position = position;
		root.AddComponent<CharacterController>();
		var trigger = Child(root, "Trigger").AddComponent<PlayerTriggerCollider>();
		var box = trigger.gameObject.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = new Vector3(0f, 0f, 1f);
		box.size = new Vector3(2f, 2f, 3f);
		bool player = typeof(Player).IsAssignableFrom(typeof(T));
		foreach (Type type in abilities)
		{
			Wire(Child(root, type.Name).AddComponent(type), root, trigger, player);
		}
		T animal = root.AddComponent<T>();
		animal.side = side;
		if (!prefab)
		{
			root.SetActive(true);
		}
		return animal;
	}

	/// <summary>
	/// A food lying on the ground, with a trigger box.
	/// </summary>
	public static Food Food(Vector3 position, float size = 1f)
	{
		var go = Root("Food", false);
		go.transform.position = position;
		go.AddComponent<BoxCollider>().isTrigger = true;
		var food = go.AddComponent<Food>();
		food.size = size;
		go.SetActive(true);
		return food;
	}

	/// <summary>
	/// Sets the "Horizontal" and "Vertical" virtual axes, as the on-screen joystick does.
	/// </summary>
	public static void Joystick(float x, float y)
	{
		Axis("Horizontal", x);
		Axis("Vertical", y);
	}

	static void Axis(string name, float value)
	{
		if (!CrossPlatformInputManager.AxisExists(name))
		{
			CrossPlatformInputManager.RegisterVirtualAxis(new CrossPlatformInputManager.VirtualAxis(name, true));
		}
		CrossPlatformInputManager.SetAxis(name, value);
	}

	/// <summary>
	/// Points an ability's fields at the creature's trigger and mouth, and for the player at its
	/// on-screen buttons and images.
	/// </summary>
	static void Wire(Component ability, GameObject root, PlayerTriggerCollider trigger, bool player)
	{
		foreach (FieldInfo field in ability.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.FieldType == typeof(PlayerTriggerCollider))
				field.SetValue(ability, trigger);
			else if (field.Name == "mouth")
			{
				var mouth = Child(root, "Mouth").transform;
				mouth.localPosition = new Vector3(0f, 0.5f, 0.8f);
				field.SetValue(ability, mouth);
			}
			else if (player && field.FieldType == typeof(Button))
				field.SetValue(ability, Ui<Button>(field.Name));
			else if (player && field.FieldType == typeof(Image))
				field.SetValue(ability, Ui<Image>(field.Name));
			else if (player && field.Name == "buttonFall")
				field.SetValue(ability, new GameObject(field.Name));
		}
	}

	/// <summary>
	/// A root that wakes only when activated, or a prefab asset.
	/// </summary>
	static GameObject Root(string name, bool prefab)
	{
		var go = new GameObject(name);
		if (prefab)
			Host.Asset(go);
		else
			go.SetActive(false);
		return go;
	}

	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static T Ui<T>(string name) where T : Component
	{
		return new GameObject(name, typeof(RectTransform)).AddComponent<T>();
	}
}
