/*
 * Sends requests to the Wikidata SPARQL endpoint or entity-data URL with Unity's WWW, waits for
 * them in coroutines, and writes the response text to a .json file in the working directory.
 * getJSONfromFile reads such a file back into a JSONObject. The latest request is kept in the
 * public response field, which callers read for its progress.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SPARQL_Request {

    public WWW response;

    private string RequestUrl = "https://query.wikidata.org/bigdata/namespace/wdq/sparql?format=json";
    private string RequestQNumberURL = "https://www.wikidata.org/wiki/Special:EntityData/{0}.json";

    /// <summary>
    /// This is a string.Format template, so the doubled braces come out as literal braces and {0}
    /// takes the Q-id that each item's class path must reach. Rows are grouped by artist and work,
    /// and the smallest image link is kept as ABClink.
    /// </summary>
    private string ArtisUnd = "prefix wdt: <http://www.wikidata.org/prop/direct/> prefix q: <http://www.wikidata.org/prop/qualifier/> " +
        "PREFIX wd: <http://www.wikidata.org/entity/> PREFIX p:  <http://www.wikidata.org/prop/> PREFIX v:  <http://www.wikidata.org/prop/statement> " +
        "SELECT ?artist ?artName ?item ?itemName (MIN(?link) AS ?ABClink) " +
        "WHERE " +
        " {{" +
        "       ?artist wdt:P106 wd:Q1281618." +
        "       ?artist rdfs:label ?artName" +
        " filter (lang(?artName) = \"en\")." +
        "       ?item wdt:P170 ?artist." +
        "       ?item rdfs:label ?itemName filter(lang(?itemName) = \"en\")." +
        "       ?item wdt:P31/wdt:P279* wd:{0}." +
        "       ?item wdt:P18 ?link. }}" +
        " GROUP BY ?artist ?artName ?item ?itemName ";
    private string Bilder = "Q3305213";
    private string Struktur = "Q860861";

    public SPARQL_Request(){
    }

    public string test(){
        return string.Format(RequestQNumberURL, "Q301");
    }

    /// <summary>
    /// Fills the template with the Bilder id, waits for the response and saves it as fileName.json,
    /// so the file appears only after the request completes.
    /// </summary>
    public IEnumerator ArtistUndBilder(string fileName) {

        string query = string.Format(ArtisUnd, Bilder);
        response = new WWW(RequestUrl + "&query=" + WWW.EscapeURL(query));
        yield return response;
        // Save JSON
        saveAsJSON(fileName, response.text);
    }

    public IEnumerator ArtistUndSkulpturen(string fileName)
    {

        string query = string.Format(ArtisUnd, Struktur);
        response = new WWW(RequestUrl + "&query=" + WWW.EscapeURL(query));
        yield return response;
        // Save JSON
        saveAsJSON(fileName, response.text);
    }

    /// <summary>
    /// QNumber, for example Q301, is put into the entity-data URL template and the reply is saved
    /// as fileName.json.
    /// </summary>
    public IEnumerator GetJSONforQNumber(string fileName, string QNumber)
    {

        string queryURL = string.Format(RequestQNumberURL, QNumber);

        response = new WWW(queryURL);
        yield return response;

        // Save JSON
        saveAsJSON(fileName, response.text);
    }

    /// <summary>
    /// fileName gets ".json" appended and is resolved against the working directory. An existing
    /// file of that name is overwritten, unless the latest request failed: then its error is logged.
    /// </summary>
    private void saveAsJSON(string fileName, string content){
        if(!string.IsNullOrEmpty(response.error)){
            Debug.Log(response.error);
            return;
        }
        string saveName = string.Format("{0}.json", fileName);
        using (StreamWriter outputFile = File.CreateText(saveName))
        {
            outputFile.WriteLine(content);
        }
    }

    /// <summary>
    /// fileName is used as given, so callers include the .json suffix themselves. The whole file is
    /// read into one string before it is parsed.
    /// </summary>
    public JSONObject getJSONfromFile(string fileName){
        string linesInFile = string.Empty;

        using (StreamReader ReadingFile = new StreamReader(fileName))
        {
            linesInFile = ReadingFile.ReadToEnd();
        }

        return new JSONObject(linesInFile);
    }
}
