/*
 * Game tests drive the built scene one engine frame at a time through Play. Round fills the
 * DataLoader with six paintings named "Painting 0" to "Painting 5" and starts a round. Each test
 * then sets the stubbed Input, runs Frames, and checks scene objects, UI text or captured console
 * lines. Printed both returns and clears the captured output, so a call before the action discards
 * earlier log lines.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class GameTests
{
	[Fact]
	public void TheGalleryChainsRoomsAtTheirEndPointsUntilThePlacesForPicturesThenTheEndRoom()
	{
		Round();
		DungeonBuilder dungeon = DungeonBuilder.instance;
		GameObject[] rooms = dungeon.roomReferences.ToArray();
		// Rooms are checked in creation order, each starting where the previous one ends,
		// beginning at the start room's end point.
		Transform endPoint = dungeon.startRoom.endPoint;
		int places = 0;
		foreach (GameObject room in rooms)
		{
			Assert.Equal(endPoint.position, room.transform.position);
			// The last room must be the first one reached once the summed pictureCount of the
			// rooms before it is at least placeForPictures.
			Assert.Equal(room == rooms[^1], places >= dungeon.placeForPictures);
			endPoint = room.GetComponent<Room>().endPoint;
			places += room.GetComponent<Room>().pictureCount;
		}
		dungeon.ClearDungeon();
		Assert.Empty(dungeon.roomReferences);
		Assert.DoesNotContain(rooms, room => room.activeInHierarchy);
	}

	[Fact]
	public void WalkingMovesTheAxisTimesSpeedEachFrameAndFacesTheWayWalked()
	{
		Round();
		Transform player = Player.transform;
		Input.axes["Horizontal"] = -0.5f;
		Frames(2);
		// Two frames at axis -0.5 each move by -0.5 × speed, so together they give x = -speed,
		// compared to 5 decimals.
		Assert.Equal(-Player.speed, player.position.x, 5);
		Assert.Equal(-1f, player.localScale.x);
		Assert.True(player.GetComponent<Animator>().GetBool("Movement"));
		Input.axes["Horizontal"] = 0f;
		Frames(1);
		// With the axis back at 0 the player keeps facing left and the Movement flag drops.
		Assert.Equal(-1f, player.localScale.x);
		Assert.False(player.GetComponent<Animator>().GetBool("Movement"));
		Input.axes["Horizontal"] = 1f;
		Frames(1);
		Assert.Equal(1f, player.localScale.x);
	}

	[Fact]
	public void FireGrabsOnlyAPictureInReachIntoInventoryAndChecklistAndTheGrabHidesIt()
	{
		Round();
		GameObject picture = DungeonBuilder.instance.RoomPictures[0].gameObject;
		// At x = -20 the picture is out of reach, so Fire1 grabs nothing and the slot count stays
		// 0.
		Player.transform.position = new Vector3(-20f, 0f, 0f);
		Input.buttonsDown.Add("Fire1");
		Frames(1);
		Assert.Equal(0, GameController.instance.UsedItemSlotCount);
		// One unit left of and three units below the picture counts as in reach.
		Player.transform.position = picture.transform.position - new Vector3(1f, 3f, 0f);
		Input.buttonsDown.Add("Fire1");
		Frames(1);
		Assert.Equal(" - <color=#00ff00>Painting 0</color>", UIManager.instance.checklist.elements[0].text);
		Assert.Equal("- Painting 0", UIManager.instance.inventoryList.elements[0].text);
		// The picture stays visible on the grab frame and is hidden only after two further frames.
		Assert.True(picture.activeInHierarchy);
		Frames(2);
		Assert.False(picture.activeInHierarchy);
	}

	[Fact]
	public void TheCursorShowsWhetherThePictureUnderItCanBeGrabbedAndAFullInventoryRefuses()
	{
		Round();
		Vector3 picture = DungeonBuilder.instance.RoomPictures[0].transform.position;
		// Clears earlier output so only the cursor and inventory lines from the steps below are
		// compared.
		Printed();
		Input.pointer = picture;
		Frames(1);
		Input.pointer = null;
		Frames(1);
		// With zero slots the hovered picture shows the forbidden cursor, and both the mouse click
		// and Fire1 log a refusal.
		GameController.instance.maxSlotCount = 0;
		Input.pointer = picture;
		Frames(1);
		Input.mouseDown = true;
		Player.transform.position = picture - new Vector3(0f, 3f, 0f);
		Input.buttonsDown.Add("Fire1");
		Frames(1);
		Assert.Equal(new[] { "cursor: active", "cursor: normal", "cursor: forbidden", "Inventory is full", "Inventory is full" },
			Printed().Split('\n').Where(line => line.StartsWith("cursor") || line.StartsWith("Inventory")));
		Assert.Equal(0, GameController.instance.UsedItemSlotCount);
	}

	[Fact]
	public void TheCountdownShowsMinutesAndSecondsAndTurnsRedWithTheExitPanelWhenCritical()
	{
		Scene.Build();
		Frames(1);
		CountdownTimer timer = UIManager.instance.countdownTimer;
		// 95.7 seconds shows as 1:35, with the fraction of a second dropped.
		timer.UpdateContent(0f, Time.time + 95.7f);
		Assert.Equal("1:35", timer.countdownLabel.text);
		// Exactly ciritcalSeconds left is already critical, and one second more turns the label
		// back to white.
		timer.UpdateContent(0f, Time.time + timer.ciritcalSeconds);
		Assert.Equal(Color.red, timer.countdownLabel.color);
		Assert.True(UIManager.instance.exitPanel.gameObject.activeInHierarchy);
		timer.UpdateContent(0f, Time.time + timer.ciritcalSeconds + 1f);
		Assert.Equal(Color.white, timer.countdownLabel.color);
	}

	[Fact]
	public void TheLoadScreenShowsTheArtistsLoadingThenThePicturesThenTheStartButton()
	{
		// A cached ArtistOne.json holds an unrelated binding, yet the loaded data must still
		// include El Greco from the replacement server.
		string stale = "{\"artist\":{\"value\":\"http://e/Q1\"},\"artName\":{\"value\":\"Ann\"},\"ABClink\":{\"value\":\"http://p/\"}}";
		File.WriteAllText("ArtistOne.json", "{\"results\":{\"bindings\":[" + stale + "]}}");
		Scene.Build();
		Frames(1);
		LoadScreenPanel load = UIManager.instance.loadScreenPanel;
		Assert.Equal("load artist information ...", load.progressText.text);
		Until(() => DataLoader.instance.IsLoadData);
		Assert.Contains("Q301 El Greco http://upload.wikimedia.org/wikipedia/commons/toledo.png", DataLoader.instance.proData.Select(d => d.QID + " " + d.Title + " " + d.url));
		Frames(1);
		Assert.Equal("load pictures ...", load.progressText.text);
		Until(() => load.startButton.gameObject.activeInHierarchy);
		// Reprocessing with dataLimit 1 keeps a single entry.
		DataLoader.instance.dataLimit = 1;
		DataLoader.instance.ProcessingArtistData();
		Assert.Single(DataLoader.instance.proData);
	}

	[Fact]
	public void WalkingIntoTheEndRoomOpensTheFinishDialogWhoseButtonShowsTheSummary()
	{
		Round();
		Player.GrabItem(DungeonBuilder.instance.RoomPictures[0]);
		Player.transform.position = DungeonBuilder.instance.roomReferences[^1].transform.position;
		Input.axes["Horizontal"] = 1f;
		// Walking right for 40 frames from the last room's position reaches the end room's
		// trigger.
		Frames(40);
		Assert.True(UIManager.instance.finishDialog.gameObject.activeInHierarchy);
		Scene.Press("FinishButton");
		Assert.Equal("new highscore: 1", UIManager.instance.summeryPanel.scoreText.text);
		Assert.Equal("- Painting 0", UIManager.instance.summeryInventoryList.elements[0].text);
		// A second press with the same score of 1 shows it as a plain score rather than a new
		// highscore.
		Scene.Press("FinishButton");
		Assert.Equal("your score: 1", UIManager.instance.summeryPanel.scoreText.text);
	}

	[Fact]
	public void CancelQuits()
	{
		Scene.Build();
		Input.buttonsDown.Add("Cancel");
		Frames(1);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void TheLoadGameButtonLogsItsClick()
	{
		Scene.Build();
		Frames(1);
		Printed();
		Scene.Press("LoadGameButton");
		// The button writes exactly one line, "AAA".
		Assert.Equal("AAA\n", Printed());
	}
}
