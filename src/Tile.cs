/*
 * Marks a tile with its own type and the tile types listed as fitting it.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
	public enum TileType
    {
        None,
        Room,
        StartRoom,
        EndRoom
    }

	public TileType type;
	public TileType[] fitTo;
}
