/*
 * Gathers the ProductObject components under this room at Awake and reports how many there are
 * through pictureCount.
 */
using UnityEngine;

public class Room : MonoBehaviour
{
	public ProductObject[] pictures;
    public Transform endPoint;

    public int pictureCount
    {
        get 
        {
            return pictures.Length;
        }
        set 
        {
            
        }
    }
    
    void Awake()
    {
        pictures = GetComponentsInChildren<ProductObject>();
    }
}
