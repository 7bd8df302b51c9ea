// Stand-in for Unity's values, plain 2D physics, animator, renderer, textures and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine;

public struct Vector2
{
	public float x, y;

	public Vector2(float x, float y) { this.x = x; this.y = y; }

	public static Vector2 zero => new Vector2(0f, 0f);
	public static Vector2 right => new Vector2(1f, 0f);

	public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
	public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
	public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
	public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
	public float x, y, z;

	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

	public static Vector3 one => new Vector3(1f, 1f, 1f);

	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

	public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

public struct Quaternion { }

public struct Color
{
	public float r, g, b, a;

	public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

	public static Color red => new Color(1f, 0f, 0f);
	public static Color green => new Color(0f, 1f, 0f);
	public static Color white => new Color(1f, 1f, 1f);
}

public struct Bounds
{
	public Vector3 center;
	public Vector3 extents;

	internal float Distance(Vector2 point)
	{
		float dx = Math.Max(Math.Abs(point.x - center.x) - extents.x, 0f);
		float dy = Math.Max(Math.Abs(point.y - center.y) - extents.y, 0f);
		return (float)Math.Sqrt(dx * dx + dy * dy);
	}

	internal bool Overlaps(Bounds other) =>
		Math.Abs(center.x - other.center.x) < extents.x + other.extents.x && Math.Abs(center.y - other.center.y) < extents.y + other.extents.y;
}

public struct LayerMask
{
	public int value;

	public static implicit operator int(LayerMask mask) => mask.value;
	public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public class Rigidbody2D : Component
{
	public Vector2 position => transform.position;

	/// <summary>
	/// Sets the transform at once, where Unity moves the body during the next physics step.
	/// </summary>
	public void MovePosition(Vector2 position)
	{
		transform.position = position;
	}
}

public class Collider2D : Behaviour
{
	public bool isTrigger;
}

public class BoxCollider2D : Collider2D
{
	public Vector2 size = new Vector2(1f, 1f);

	/// <summary>
	/// Ignores scale and collider offset, which Unity's bounds include.
	/// </summary>
	public Bounds bounds => new Bounds { center = transform.position, extents = new Vector3(size.x / 2, size.y / 2, 0f) };
}

public class Collision2D { public GameObject gameObject; }

public struct RaycastHit2D
{
	public Collider2D collider;

	public Transform transform => collider?.transform;

	public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
}

public static class Physics2D
{
	internal static IEnumerable<BoxCollider2D> Colliders() =>
		GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled);

	// Plain: the nearest active collider on the mask whose box lies within radius + distance of the origin.
	public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
	{
		// direction is ignored, so a collider behind the origin counts the same; Unity sweeps the
		// circle along direction.
		BoxCollider2D nearest = Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0)
			.OrderBy(c => c.bounds.Distance(origin)).FirstOrDefault();
		return new RaycastHit2D { collider = nearest != null && nearest.bounds.Distance(origin) <= radius + distance ? nearest : null };
	}
}

public class Animator : Behaviour
{
	private Dictionary<string, bool> bools = new Dictionary<string, bool>();

	public void SetBool(string name, bool value) => bools[name] = value;
	/// <summary>
	/// An unknown parameter gives false silently; Unity also logs a warning.
	/// </summary>
	public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
}

public class Material { public Texture mainTexture; }

public class Renderer : Component { public Material material = new Material(); }

public class SpriteRenderer : Renderer { }

public class Texture : Object { }

public class Texture2D : Texture
{
	private int width, height;
	private byte[] pixels;

	public Texture2D(int width, int height)
	{
		this.width = width;
		this.height = height;
		pixels = new byte[width * height * 4];
	}

	// Data that is no picture gives a blank 8 x 8 texture, as Unity gives its placeholder.
	internal static Texture2D Decode(byte[] bytes)
	{
		try
		{
			ImageResult image = ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			return new Texture2D(image.Width, image.Height) { pixels = image.Data };
		}
		catch (Exception)
		{
			return new Texture2D(8, 8);
		}
	}

	public byte[] EncodeToPNG()
	{
		MemoryStream stream = new MemoryStream();
		new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
		return stream.ToArray();
	}
}

// A real HTTP GET. With the setting WWW_REDIRECT, scheme://host/path goes to WWW_REDIRECT/host/path.
public class WWW
{
	private static readonly HttpClient client = new HttpClient();
	private byte[] data = new byte[0];
	private volatile bool done;

	public WWW(string url)
	{
		string redirect = Environment.GetEnvironmentVariable("WWW_REDIRECT");
		if (!string.IsNullOrEmpty(redirect)) url = redirect + "/" + url.Substring(url.IndexOf("://") + 3);
		client.GetByteArrayAsync(url).ContinueWith(task =>
		{
			if (task.IsCompletedSuccessfully) data = task.Result;
			else error = task.Exception.InnerException.Message;
			done = true;
		});
	}

	public string error { get; private set; }
	public bool isDone => done;
	/// <summary>
	/// Only 0 or 1, where Unity's WWW reports the fraction downloaded.
	/// </summary>
	public float progress => done ? 1f : 0f;
	public string text => System.Text.Encoding.UTF8.GetString(data);
	public Texture2D texture => Texture2D.Decode(data);

	public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
}
