/*
 * Builds a linear dungeon by chaining random room prefabs, each placed at the previous room's end
 * point, until their picture slots reach placeForPictures, and then appends the end room. Each
 * spawned room is recorded in roomReferences so that ClearDungeon can destroy it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DungeonBuilder : MonoBehaviour {

    public static DungeonBuilder instance;
    public Room startRoom;
    public GameObject[] rooms;

    public GameObject endRoomPrefab;

    private List<ProductObject> roomPictures;

    private Room lastRoom;

    private int curPlaceForPictures = 0;
    public int placeForPictures = 5;

    public List<GameObject> roomReferences;


	public ProductObject[] RoomPictures
    {
        get {
            return roomPictures.ToArray();
        }

        set {}
    }
    void Awake()
    {
		instance = this;
    }

    public void BuildDungeon()
    {
		curPlaceForPictures = 0;
		roomPictures = new List<ProductObject>();
		lastRoom = startRoom;

        // Picture counts are added per whole room, so the total can go past the target: with a
        // target of 5 and rooms of 2 slots, three rooms give 6.
        while (curPlaceForPictures < placeForPictures)
        {
			PlaceRoom(rooms[UnityEngine.Random.Range(0, rooms.Length)]);
            roomPictures.AddRange(lastRoom.pictures);
            curPlaceForPictures += lastRoom.pictureCount;
        }

		PlaceRoom(endRoomPrefab);
    }

	private void PlaceRoom(GameObject roomPrefab)
	{
		GameObject room = Instantiate(roomPrefab, lastRoom.endPoint.position, lastRoom.transform.rotation);
		Room newRoom = room.GetComponent<Room>();

		// new room links up to the tail of the old one
		lastRoom = newRoom;
		roomReferences.Add(room);
	}

    public void ClearDungeon()
    {
        for (int x = 0; x < roomReferences.Count; x++)
        {
            Destroy(roomReferences[x]);
        }

        roomReferences.Clear();
    }
}
