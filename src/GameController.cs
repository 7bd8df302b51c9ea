/*
 * Runs one timed round. While loading, Update passes DataLoader's progress to the load screen; the
 * start button's StartRound builds the dungeon, gives the room pictures their data, fills the
 * checklist and sets the deadline. From then on Update moves the player by the horizontal axis,
 * grabs on Fire1 and shows the game-over panel at the deadline. UpdateInventory and ShowSummary
 * read itemsToCollect, so they need StartRound to have run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameController : MonoBehaviour
{
	public static GameController instance;

	public CharMovement player;
	public int maxSlotCount = 4;
	public float roundTime = 60f;

	private List<ProductData> inventory = new List<ProductData>();
	private ProductData[] itemsToCollect;
	private bool isLoading = true;
	private bool isRunning;
	private float startTime;
	private float gameOverTime;
	private int highscore;

	public int MaxSlotCount { get { return maxSlotCount; } }

	public int UsedItemSlotCount { get { return inventory.Count; } }

	/// <summary>
	/// Counts only checklist items, so a collected picture that is not on the list takes a slot but
	/// adds no point.
	/// </summary>
	private int Score { get { return itemsToCollect.Count(item => item.isCollect); } }

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		DataLoader.instance.StartArtistDataLoader();
	}

	void Update()
	{
		UIManager ui = UIManager.instance;
		DataLoader loader = DataLoader.instance;
		if (isLoading)
		{
			if (!loader.IsLoadData)
				ui.loadScreenPanel.UpdateContent(LoadScreenPanel.LoadScreenState.loadData, loader.DataDownloadProgress);
			else if (loader.ImageDownloadProgress < 1)
				ui.loadScreenPanel.UpdateContent(LoadScreenPanel.LoadScreenState.loadImage, loader.ImageDownloadProgress);
			else
				ui.loadScreenPanel.UpdateContent(LoadScreenPanel.LoadScreenState.complete, 1);
		}
		// Before StartRound, and after game over or OpenFinishDialog, input and the timer stop
		// here.
		if (!isRunning)
		{
			return;
		}

		player.Move(Input.GetAxis("Horizontal"));
		if (Input.GetButtonDown("Fire1"))
		{
			player.Grab();
		}

		ui.countdownTimer.UpdateContent(startTime, gameOverTime);
		if (Time.time >= gameOverTime)
		{
			isRunning = false;
			ui.gameoverPanel.Show();
		}
	}

	/// <summary>
	/// The start button: builds the gallery, hangs the loaded paintings and lists the first of them to collect.
	/// </summary>
	public void StartRound()
	{
		UIManager ui = UIManager.instance;
		List<ProductData> data = DataLoader.instance.proData;
		isLoading = false;
		ui.loadScreenPanel.gameObject.SetActive(false);

		DungeonBuilder.instance.ClearDungeon();
		DungeonBuilder.instance.BuildDungeon();
		ProductObject[] pictures = DungeonBuilder.instance.RoomPictures;
		// Pairs by index up to the shorter list: with 5 pictures and 3 loaded items, pictures 3
		// and 4 keep null Data.
		for (int i = 0; i < pictures.Length && i < data.Count; i++)
		{
			pictures[i].Data = data[i];
		}

		// Takes one item per checklist line, the same first items that were hung above.
		itemsToCollect = data.Take(ui.checklist.elements.Length).ToArray();
		ui.checklist.UpdateList(itemsToCollect);

		startTime = Time.time;
		gameOverTime = startTime + roundTime;
		isRunning = true;
	}

	public void UpdateInventory(ProductObject item)
	{
		UIManager ui = UIManager.instance;
		inventory.Add(item.Data);
		item.Data.isCollect = true;

		ui.checklist.UpdateList(itemsToCollect);
		ui.inventoryList.UpdateList(inventory);
		ui.scoreValue.text = Score.ToString();
	}

	public void InvetoryIsFull()
	{
		Debug.Log("Inventory is full");
		UIManager.instance.SetCursor(true);
	}

	public void OpenFinishDialog()
	{
		isRunning = false;
		UIManager.instance.finishDialog.Show();
	}

	public void ShowSummary()
	{
		UIManager ui = UIManager.instance;
		int score = Score;
		// The flag is computed before highscore is raised, so the panel marks a new best.
		ui.summeryPanel.Show(score, score > highscore);
		ui.summeryInventoryList.UpdateList(inventory);
		if (score > highscore)
		{
			highscore = score;
		}
	}
}
