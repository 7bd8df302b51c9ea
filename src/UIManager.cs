using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	public static UIManager instance;

	public CheckList checklist;
	public InventoryList inventoryList;
	public InventoryList summeryInventoryList;
    public UIPanel missionPanel;
	public UIPanel quitDialog;
	public UIPanel finishDialog;
	public SummeryPanel summeryPanel;
	public UIPanel gameoverPanel;
    public Text scoreValue;
    public LoadScreenPanel loadScreenPanel;
    public CountdownTimer countdownTimer;
	public UIPanel exitPanel;

	[Header("Cursors")]
	public Texture2D normalCursor;
	public Texture2D activeCursor;
	public Texture2D forbittenCursor;

	private GameObject curSelectedObject;

	[Header("Cheat")]
	public UIPanel cheatPanel;
	public InventoryList cheatInventoryList;

	// Use this for initialization
	void Start ()
	{
		// Set in Start, so other scripts reading instance during Awake will see null.
		instance = this;
	}

	/// <summary>
	/// When active, shows the forbidden cursor once the used slot count reaches the maximum slot
	/// count, otherwise the active cursor.
	/// </summary>
	public void SetCursor(bool active)
	{
		if(active)
		{
			if(GameController.instance.UsedItemSlotCount >= GameController.instance.MaxSlotCount)
				Cursor.SetCursor(forbittenCursor, Vector2.zero, CursorMode.Auto);
			else
				Cursor.SetCursor(activeCursor, Vector2.zero, CursorMode.Auto);
		}
		else
		{
			Cursor.SetCursor(normalCursor, Vector2.zero, CursorMode.Auto);
		}
	}
}
