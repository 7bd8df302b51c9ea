/*
 * Requests go to the replacement Wikidata server, which Play starts on a free port and announces
 * through WWW_REDIRECT. SPARQL and entity answers are saved as JSON files and read back.
 * Downloaded pictures land in the Resources/Pictures folder. Files are deleted before each
 * request, so the polling with Until sees only freshly written results.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class WikidataTests
{
	private static readonly string pictures = Application.dataPath + "/Resources/Pictures/";

	/// <summary>
	/// A PNG file starts with one byte followed by the letters PNG, so bytes 1 to 3 are compared;
	/// files named .jpg are checked the same way.
	/// </summary>
	private static void AssertPng(string file) => Assert.Equal("PNG"u8.ToArray(), File.ReadAllBytes(file)[1..4]);

	[Fact]
	public void TheSculpturesAndAnEntityAreSavedAndReadBack()
	{
		File.Delete("Sculptures.json");
		File.Delete("Entity.json");
		Engine.Reset();
		MonoBehaviour runner = new GameObject("Requests").AddComponent<MonoBehaviour>();
		SPARQL_Request sparql = new SPARQL_Request();
		runner.StartCoroutine(sparql.ArtistUndSkulpturen("Sculptures"));
		Until(() => File.Exists("Sculptures.json"));
		JSONObject bindings = sparql.getJSONfromFile("Sculptures.json").GetField("results").GetField("bindings");
		Assert.Equal("David", bindings[0].GetField("itemName").GetField("value").str);
		Assert.Equal(1, bindings.Count);

		runner.StartCoroutine(sparql.GetJSONforQNumber("Entity", "Q5582"));
		Until(() => File.Exists("Entity.json"));
		Assert.Contains("\"en\":{\"language\":\"en\",\"value\":\"Vincent van Gogh\"}", sparql.getJSONfromFile("Entity.json").ToString());

		Printed();
		// Q0 has no labels on the server, so the request gets a 404. After the request finishes,
		// one more frame lets the coroutine log the failure, and Entity.json keeps the earlier
		// answer.
		runner.StartCoroutine(sparql.GetJSONforQNumber("Entity", "Q0"));
		Until(() => sparql.response.isDone);
		Frames(1);
		Assert.Contains("404", Printed());
		Assert.Contains("Vincent van Gogh", File.ReadAllText("Entity.json"));
	}

	[Fact]
	public void TheDebugSceneLogsQ301AndLoadsATextureOntoItsRenderer()
	{
		Scene.BuildTest();
		// Deleting the picture first makes the wait depend on a new download.
		File.Delete(pictures + "0.jpg");
		Printed();
		Until(() => File.Exists(pictures + "0.jpg"));
		Assert.Contains("Q301\nEl Greco\n", Printed());
		Assert.NotNull(GameObject.Find("Picture").GetComponent<Renderer>().material.mainTexture);
		AssertPng(pictures + "0.jpg");
	}

	[Fact]
	public void ARoundGoesFromLoadingThePaintersAndPicturesToTheSummary()
	{
		File.Delete("ArtistOne.json");
		Scene.Build();
		// An empty pictures folder forces every painter's picture to be downloaded and saved as
		// its QID with .png.
		Directory.Delete(pictures, true);
		Directory.CreateDirectory(pictures);
		Until(() => GameObject.Find("StartButton") != null);
		Assert.Equal(1f, DataLoader.instance.DataDownloadProgress);
		Assert.Equal(new[] { "Claude Monet", "El Greco", "Francisco Goya", "Leonardo da Vinci", "Rembrandt", "Vincent van Gogh" },
			DataLoader.instance.proData.Select(d => d.Title).OrderBy(t => t));
		Assert.All(DataLoader.instance.proData, d => AssertPng(pictures + d.QID + ".png"));

		Scene.Press("StartButton");
		ProductObject picture = DungeonBuilder.instance.RoomPictures[0];
		Assert.Equal("- " + picture.Data.Title, UIManager.instance.checklist.elements[0].text);
		// The first room picture's file is deleted after the start and must be downloaded again.
		File.Delete(pictures + picture.Data.QID + ".png");
		Until(() => File.Exists(pictures + picture.Data.QID + ".png"));
		Player.transform.position = picture.transform.position - new Vector3(0f, 3f, 0f);
		Input.buttonsDown.Add("Fire1");
		Until(() => !picture.gameObject.activeInHierarchy);
		Player.speed = 1f;
		Input.axes["Horizontal"] = 1f;
		Until(() => UIManager.instance.finishDialog.gameObject.activeInHierarchy);
		Scene.Press("FinishButton");
		Assert.Equal("new highscore: 1", UIManager.instance.summeryPanel.scoreText.text);
	}
}
