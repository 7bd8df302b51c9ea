// Replacement of Wikidata (SPARQL endpoint and entity data) and the picture hosts, over its own small Turtle file.
using System.Net;
using System.Text;
using System.Text.Json;
using VDS.RDF;
using VDS.RDF.Parsing;
using VDS.RDF.Query;
using VDS.RDF.Query.Datasets;
using VDS.RDF.Writing;

public static class WikidataServer
{
	private const string Entity = "http://www.wikidata.org/entity/";
	private const string Rdfs = "http://www.w3.org/2000/01/rdf-schema#";
	private static readonly Graph graph = new Graph();
	private static readonly LeviathanQueryProcessor processor = new LeviathanQueryProcessor(new InMemoryDataset(graph));

	public static void Main(string[] args)
	{
		Start(int.Parse(args[0]));
		Thread.Sleep(Timeout.Infinite);
	}

	public static void Start(int port)
	{
		new TurtleParser().Load(graph, Path.Combine(AppContext.BaseDirectory, "wikidata.ttl"));
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add($"http://127.0.0.1:{port}/");
		listener.Start();
		Task.Run(() =>
		{
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				Task.Run(() => Answer(context));
			}
		});
	}

	private static void Answer(HttpListenerContext context)
	{
		string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
		string file = AppContext.BaseDirectory + "files" + path;
		byte[] body = new byte[0];
		if (path == "/query.wikidata.org/bigdata/namespace/wdq/sparql")
			body = Encoding.UTF8.GetBytes(Query(context.Request.QueryString["query"]));
		else if (path.StartsWith("/www.wikidata.org/wiki/Special:EntityData/") && EntityData(Path.GetFileNameWithoutExtension(path)) is string entity)
			body = Encoding.UTF8.GetBytes(entity);
		else if (File.Exists(file))
			body = File.ReadAllBytes(file);
		else
			context.Response.StatusCode = 404;
		context.Response.OutputStream.Write(body);
		context.Response.Close();
	}

	/// <summary>
	/// Evaluates the query with the prefixes that Wikidata's endpoint declares and answers SPARQL JSON results.
	/// </summary>
	private static string Query(string text)
	{
		// Only the rdfs, wd and wdt prefixes are declared here, while Wikidata's endpoint
		// predeclares many more, such as p, ps, pq and schema.
		SparqlParameterizedString query = new SparqlParameterizedString(text);
		query.Namespaces.AddNamespace("rdfs", new Uri(Rdfs));
		query.Namespaces.AddNamespace("wd", new Uri(Entity));
		query.Namespaces.AddNamespace("wdt", new Uri("http://www.wikidata.org/prop/direct/"));
		System.IO.StringWriter writer = new System.IO.StringWriter();
		lock (processor)
		{
			new SparqlJsonWriter().Save((SparqlResultSet)processor.ProcessQuery(new SparqlQueryParser().ParseFromString(query)), writer);
		}
		return writer.ToString();
	}

	private static string EntityData(string qid)
	{
		var labels = graph.GetTriplesWithSubjectPredicate(graph.CreateUriNode(new Uri(Entity + qid)), graph.CreateUriNode(new Uri(Rdfs + "label")))
			.Select(t => (ILiteralNode)t.Object)
			.ToDictionary(label => label.Language, label => new { language = label.Language, value = label.Value });
		// Entities here carry only their title and labels, whereas Wikidata's Special:EntityData
		// JSON also has descriptions, aliases, claims and sitelinks.
		return labels.Count == 0 ? null : JsonSerializer.Serialize(new { entities = new Dictionary<string, object> { [qid] = new { title = qid, labels } } });
	}
}
