/// <summary>
/// Holds one painting's id, title and image address, plus a flag set once it is collected.
/// </summary>
public class ProductData
{
	private string qid;
	private string title;
	public string url;
	public bool isCollect;

	public ProductData(string qid, string title, string url)
	{
		this.qid = qid;
		this.title = title;
		this.url = url;
	}

	public string QID { get { return qid; } }
	public string Title { get { return title; } }
}
