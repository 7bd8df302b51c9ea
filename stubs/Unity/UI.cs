// Stand-in for Unity's UI: each visible change is written to standard output.
namespace UnityEngine.UI;

public class Text : MonoBehaviour
{
	private string content = string.Empty;
	public Color color = Color.white;

	public string text
	{
		get { return content; }
		set
		{
			if (value != content) Engine.Show(gameObject.name + ": " + value);
			content = value;
		}
	}
}

public class Image : MonoBehaviour
{
	private float fill = 1f;

	/// <summary>
	/// Not clamped to 0 to 1 here, unlike Unity's fillAmount.
	/// </summary>
	public float fillAmount
	{
		get { return fill; }
		set
		{
			if (value != fill) Engine.Show(gameObject.name + ": " + value.ToString("0%"));
			fill = value;
		}
	}
}

public class Button : MonoBehaviour
{
	public UnityEvent onClick = new UnityEvent();
}
