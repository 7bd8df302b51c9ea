/*
 * Starts a download into AuB.json, fills TEST with the entity-data URL for Q301, and logs fields
 * read from a stored QN.json file.
 */
using UnityEngine;
using UnityEngine.UI;

public class TESTSPQRQL : MonoBehaviour
{
    public string ListeAuB;
    public string StringQNumber;
    public string TEST;
    SPARQL_Request Orgsparql;
    SPARQL_Request sparql;

    void Start()
    {
        sparql = new SPARQL_Request();
        TEST = sparql.test();

        StartCoroutine(sparql.ArtistUndBilder("AuB"));


        // QN.json is read at once and is not the coroutine's output, so it must already exist in
        // the working directory.
        JSONObject jsonObject = sparql.getJSONfromFile("QN.json");

        JSONObject Entities = jsonObject.GetField("entities");
        JSONObject QNumber = Entities.GetField("Q301");
        JSONObject Title = QNumber.GetField("title");
        JSONObject Labels = QNumber.GetField("labels");
        JSONObject En = Labels.GetField("en");
        JSONObject Value = En.GetField("value");

        accessData(Title);
        accessData(Value);
    }

    void Update()
    {

    }

    /// <summary>
    /// Walks a JSONObject depth first and logs each object key before its value. Strings, numbers,
    /// booleans and null are logged as leaves, and in an object keys[i] pairs with list[i].
    /// </summary>
    private void accessData(JSONObject obj)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
                for(int i = 0; i < obj.list.Count; i++)
                {
                    string key = obj.keys[i];
                    JSONObject j = obj.list[i];
                    Debug.Log(key);
                    accessData(j);
                }
                break;

            case JSONObject.Type.ARRAY:
                foreach (JSONObject j in obj.list)
                {
                    accessData(j);
                }
                break;

            case JSONObject.Type.STRING:
                Debug.Log(obj.str);
                break;

            case JSONObject.Type.NUMBER:
                Debug.Log(obj.n);
                break;

            case JSONObject.Type.BOOL:
                Debug.Log(obj.b);
                break;

            case JSONObject.Type.NULL:
                Debug.Log("NULL");
                break;
            default:
                Debug.Log("DEFAULT");
                break;

        }
    }
}
