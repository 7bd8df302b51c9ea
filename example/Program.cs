// The start: does Unity's part. It builds the scene in code as the editor would, runs the frames and reads the input.
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game scene or a test scene from code, then runs frames for each console command and
/// prints the player's position after it.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Local height of each picture, and the y of the pointer set by "point X".
	/// </summary>
	public const float PictureHeight = 3f;
	/// <summary>
	/// Layer of the pictures; the player's grab mask sets this bit, 1 &lt;&lt; 8 = 256.
	/// </summary>
	public const int GrabLayer = 8;

	public static void Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "test") BuildTest(); else Build();
		GameObject player = GameObject.Find("Player");
		Console.WriteLine("commands: wait N, right N, left N, fire, cancel, point X, click, press NAME");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			// The added space gives at least two words, so words[1] always exists: "wait" splits
			// into "wait" and an empty word, whose parse fails and gives a count of 1.
			string[] words = (line.Trim() + " ").Split(' ');
			// Only wait, right and left take a count; "right 10" holds the axis for 10 frames, and
			// any other command runs one frame.
			int count = words[0] is "wait" or "right" or "left" && int.TryParse(words[1], out int n) ? n : 1;
			switch (words[0])
			{
				case "wait": break;
				case "right": Input.axes["Horizontal"] = 1f; break;
				case "left": Input.axes["Horizontal"] = -1f; break;
				// Engine.Frame clears pressed buttons and the click at its end, so only the first
				// frame's Update sees them.
				case "fire": Input.buttonsDown.Add("Fire1"); break;
				case "cancel": Input.buttonsDown.Add("Cancel"); break;
				// The pointer stays where it was set for later commands, so hover state carries
				// over.
				case "point": Input.pointer = new Vector2(float.Parse(words[1]), PictureHeight); break;
				case "click": Input.mouseDown = true; break;
				case "press": Press(words[1]); break;
				// continue skips both the frames and the position line.
				default: Console.WriteLine("unknown command"); continue;
			}
			// Frames at Unity's fixed step in real time, so downloads go on between them.
			for (int i = 0; i < count && !Engine.quit; i++)
			{
				Engine.Frame();
				Thread.Sleep((int)(Engine.step * 1000));
			}
			// Resets the axis so a later wait or fire does not keep the player moving.
			Input.axes["Horizontal"] = 0f;
			// Facing comes from the sign of localScale.x.
			if (player != null) Console.WriteLine("player at " + player.transform.position + (player.transform.localScale.x < 0 ? " facing left" : " facing right"));
		}
	}

	public static void Press(string name)
	{
		// Find matches only objects active in the hierarchy, so a button on a hidden panel reports
		// as not shown.
		Button button = GameObject.Find(name)?.GetComponent<Button>();
		if (button == null) Console.WriteLine("no button " + name + " shown");
		else button.onClick.Invoke();
	}

	/// <summary>
	/// Wires all references while the root is inactive; the final SetActive wakes the tree depth
	/// first, each object's components in the order added, so GameController and the UI wake before
	/// DataLoader, Dungeon and Player.
	/// </summary>
	public static void Build()
	{
		Transform root = Begin();
		GameController game = Add<GameController>("GameController", root);
		UIManager ui = Add<UIManager>("UI", root);
		Transform canvas = ui.transform;
		ui.checklist = Add<CheckList>("CheckList", canvas);
		Texts("ToCollect", ui.checklist, 3);
		ui.inventoryList = Add<InventoryList>("Inventory", canvas);
		// One Text per inventory slot, 4 with the default maxSlotCount.
		Texts("Slot", ui.inventoryList, game.MaxSlotCount);
		ui.scoreValue = Add<Text>("ScoreValue", canvas);
		ui.countdownTimer = Add<CountdownTimer>("Countdown", canvas);
		ui.countdownTimer.countdownLabel = Add<Text>("CountdownLabel", ui.countdownTimer.transform);
		// Panels start inactive; their Awake runs when Show activates them.
		ui.exitPanel = Hidden<UIPanel>("ExitPanel", canvas);
		ui.gameoverPanel = Hidden<UIPanel>("GameOver", canvas);
		ui.finishDialog = Hidden<UIPanel>("FinishDialog", canvas);
		Add<Button>("FinishButton", ui.finishDialog.transform).onClick.AddListener(game.ShowSummary);
		SummeryPanel summary = ui.summeryPanel = Hidden<SummeryPanel>("Summary", canvas);
		summary.headline = Add<Text>("Headline", summary.transform);
		summary.scoreText = Add<Text>("SummaryScore", summary.transform);
		summary.highScoreColor = Color.green;
		ui.summeryInventoryList = Add<InventoryList>("SummaryInventory", summary.transform);
		Texts("SummarySlot", ui.summeryInventoryList, game.MaxSlotCount);
		LoadScreenPanel load = ui.loadScreenPanel = Add<LoadScreenPanel>("LoadScreen", canvas);
		load.progressObject = Add<RectTransform>("Progress", load.transform);
		load.progressBar = Add<Image>("ProgressBar", load.progressObject);
		load.progressText = Add<Text>("ProgressText", load.transform);
		load.startButton = Add<Button>("StartButton", load.transform);
		load.startButton.onClick.AddListener(game.StartRound);
		ui.normalCursor = new Texture2D(1, 1) { name = "normal" };
		ui.activeCursor = new Texture2D(1, 1) { name = "active" };
		ui.forbittenCursor = new Texture2D(1, 1) { name = "forbidden" };

		DataLoader loader = Add<DataLoader>("DataLoader", root);
		loader.imageDownloader = loader.gameObject.AddComponent<ImageDownloader>();
		// Added disabled so it waits until enabled, when its OnEnable starts the downloads.
		loader.imageDownloader.enabled = false;

		DungeonBuilder dungeon = Add<DungeonBuilder>("Dungeon", root);
		// Length sets the EndPoint's local x: the start room ends at x 4.
		dungeon.startRoom = Room("StartRoom", root, 4f);
		// RoomA hangs pictures at local x 2, 5 and 8 and RoomB at 3 and 7, five in all.
		dungeon.rooms = new[] { Room("RoomA", null, 10f, 2f, 5f, 8f).gameObject, Room("RoomB", null, 10f, 3f, 7f).gameObject };
		dungeon.endRoomPrefab = Room("EndRoom", null, 6f).gameObject;
		// A 1 x 4 trigger at x 4 in the end room, carrying FinishLevel.
		BoxCollider2D exit = Add<BoxCollider2D>("Exit", dungeon.endRoomPrefab.transform, 4f);
		exit.size = new Vector2(1f, 4f);
		exit.isTrigger = true;
		exit.gameObject.AddComponent<FinishLevel>();

		CharMovement player = game.player = Add<CharMovement>("Player", root);
		player.gameObject.tag = "Player";
		player.gameObject.AddComponent<Rigidbody2D>();
		player.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
		player.gameObject.AddComponent<Animator>();
		player.gameObject.AddComponent<GrabAnimation>();
		player.speed = 0.1f;
		player.grabbedItemMask = 1 << GrabLayer;

		Add<StartMenu>("StartMenu", root);
		Add<Button>("LoadGameButton", root).gameObject.AddComponent<OnLoadGameConroller>();
		root.gameObject.SetActive(true);
	}

	public static void BuildTest()
	{
		Transform root = Begin();
		Add<TESTSPQRQL>("TESTSPQRQL", root);
		Add<SpriteRenderer>("Picture", root).gameObject.AddComponent<LoadTexture>();
		root.gameObject.SetActive(true);
	}

	// A new run: no DataLoader instance, the picture folder there, and the root inactive until each Awake sees its fields.
	private static Transform Begin()
	{
		Engine.Reset();
		DataLoader.instance = null;
		Directory.CreateDirectory(Application.dataPath + "/Resources/Pictures");
		GameObject root = new GameObject("Scene");
		root.SetActive(false);
		return root.transform;
	}

	private static GameObject Make(string name, Transform parent, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	/// <summary>
	/// Under the inactive root the new component is not woken here; the final SetActive does that.
	/// </summary>
	private static T Add<T>(string name, Transform parent, float x = 0f, float y = 0f) where T : Component, new() => Make(name, parent, x, y).AddComponent<T>();

	private static T Hidden<T>(string name, Transform parent) where T : Component, new()
	{
		GameObject panel = Make(name, parent);
		panel.SetActive(false);
		return panel.AddComponent<T>();
	}

	private static void Texts(string name, Component list, int count)
	{
		// Names run name0, name1 and so on, e.g. Slot0 to Slot3.
		for (int i = 0; i < count; i++) Add<Text>(name + i, list.transform);
	}

	// Without a parent the room is a prefab and stays inactive.
	private static Room Room(string name, Transform parent, float length, params float[] pictureXs)
	{
		GameObject go = Make(name, parent);
		go.SetActive(parent != null);
		Room room = go.AddComponent<Room>();
		room.endPoint = Make("EndPoint", room.transform, length).transform;
		foreach (float x in pictureXs)
		{
			ProductObject picture = Add<ProductObject>("Picture", room.transform, x, PictureHeight);
			// The layer puts the picture on the player's grab mask.
			picture.gameObject.layer = GrabLayer;
			picture.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
			picture.gameObject.AddComponent<DownLoadImage>().proObject = picture;
		}
		return room;
	}
}

// The player's grab animation, whose event raises GrappedItemCollected a frame after "Grab" is set.
public class GrabAnimation : MonoBehaviour
{
	/// <summary>
	/// True for the frame after Grab was seen set; that frame raises the collect call.
	/// </summary>
	private bool wasGrabbing;

	void Update()
	{
		if (wasGrabbing) GetComponent<CharMovement>().GrappedItemCollected();
		// The !wasGrabbing clears the flag on the frame it fires, so with Grab held true the call
		// repeats every second frame: set, fire, set, fire.
		wasGrabbing = GetComponent<Animator>().GetBool("Grab") && !wasGrabbing;
	}
}
