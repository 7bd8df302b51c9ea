/*
 * Holds a border transform and a read-only QID, and caches the SpriteRenderer of its own
 * GameObject at Start.
 */
using UnityEngine;

public class GalleryPicture : MonoBehaviour {

    public Transform border;
    private SpriteRenderer spriteRenderer;

    private string qid;
    public string QID{
        get { return qid; }
        private set { qid = value; }
    }

    void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
	}
}
