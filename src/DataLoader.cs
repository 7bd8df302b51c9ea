/*
 * A singleton that survives scene loads fetches artist data through a SPARQL request into
 * ArtistOne.json and turns it into a list of ProductData. StartArtistDataLoader clears the state,
 * deletes the old file and starts the download coroutine. Update then polls every frame until the
 * file appears, and ProcessingArtistData parses it once. The image downloader is disabled while
 * proData is rebuilt and is enabled again when it is ready.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class DataLoader : MonoBehaviour
{

    public static DataLoader instance;

    private SPARQL_Request sparql;
    private JSONObject response;

    private bool isReady;
    public bool IsLoadData
    {
        get { return isReady; }
    }

    private float dataDownloadProgress;

    public float DataDownloadProgress{get{ return dataDownloadProgress; }}

    public ImageDownloader imageDownloader;

    public bool IsLoadImages { get => imageDownloader != null && imageDownloader.Progress > 0; }

    public float ImageDownloadProgress => imageDownloader != null ? imageDownloader.Progress : 0; 

    public List<ProductData> proData;

    public int dataLimit = 15;

	/// <summary>
	/// The first instance is kept across scene loads, and any later copy destroys its own
	/// GameObject.
	/// </summary>
	private void Awake()
	{
		if(instance == null){
            DontDestroyOnLoad(gameObject);

            instance = this;
        }else{
            Destroy(gameObject);
        }

        sparql = new SPARQL_Request();
        proData = new List<ProductData>();
    }

	// Use this for initialization
	public void StartArtistDataLoader () 
    {
        isReady = false;
        response = null;
        dataDownloadProgress = 0;
        File.Delete("ArtistOne.json");

        StartCoroutine(sparql.ArtistUndBilder("ArtistOne"));
    }

    public void ProcessingArtistData(){
        isReady = false;
        imageDownloader.enabled = false;

        proData = new List<ProductData>();
        
        response = sparql.getJSONfromFile("ArtistOne.json");
        JSONObject CorpusNamen = response.GetField("results");

        JSONObject CorpusNamenBindings = CorpusNamen.GetField("bindings");

        System.Random rng = new System.Random();
        int i = 0;
        // Shuffles the binding indices by sorting them on random keys, so different artists are
        // picked on different runs.
        int[] indexArr = Enumerable.Range(0, CorpusNamenBindings.Count).OrderBy(x => rng.Next()).ToArray();

        List<string> usedNames = new List<string>(dataLimit);

        int k = 0;
        int j = 0;
        // Takes up to dataLimit distinct artists and skips rows whose artist URI was already used.
        // It stops early when the bindings run out, so 40 rows covering 10 artists give 10
        // entries.
        while (j < dataLimit && k < indexArr.Length)
        {
            i = indexArr[k];

            JSONObject Name = CorpusNamenBindings[i].GetField("artist");

            string fullName = Name.GetField("value").str;

            if (!usedNames.Contains(fullName))
            {
                // The segment after the last '/' of the artist URI becomes the first ProductData
                // argument.
                string[] vorname_nachnameQid = fullName.Split('/');
                JSONObject vonaName = CorpusNamenBindings[i].GetField("artName");
                JSONObject ABClink = CorpusNamenBindings[i].GetField("ABClink");
				string url = ABClink.GetField("value").str;

				ProductData data = new ProductData(vorname_nachnameQid[vorname_nachnameQid.Length - 1],
                                                   vonaName.GetField("value").str,
                                                   url);

                proData.Add(data);
                usedNames.Add(fullName);
                j++;
            }
            k++;
        }
        isReady = true;
        imageDownloader.enabled = true;
    }

	private void Update()
	{
        // The download progress is copied on every frame, including after loading has finished.
        dataDownloadProgress = sparql.response.progress;

        if(isReady){
            return;
        }

        // response is null only after a reset, which deletes the previous file, so processing runs
        // once per StartArtistDataLoader, as soon as the new file is present.
        if(response == null && File.Exists("ArtistOne.json")){
            ProcessingArtistData();
        }
	}
}
