using UnityEngine;
using System.Collections.Generic;

public class RoomManager : MonoBehaviour {

	public GameObject roomPrefab;

	// A list of the rooms that are currently operable
	private List<Room> _RoomList;		// Made as a list for versatiltiy, such as is later verified.

	// A list containing the unique room IDs for all rooms
	private List<int> _RoomIDs;

	private int _keyLocation;
	private int _exitLocation;

	void Start()
	{
		// Initialise our RoomList
		_RoomList = new List<Room>();
		_RoomIDs = new List<int>();

		// Initialise our unset locations
		_keyLocation = -1;
		_exitLocation = -1;



		GeneratedLevel generatedLevel = new GeneratedLevel(1, 3);
		string[] level = generatedLevel.getLevelAsListOfStrings();

		// An empty level reloads the current scene to generate again.
		if (level.Length == 0)
		{
			Application.LoadLevel(Application.loadedLevel);
		}
		// Create a room for each line of level
		for (int i = 0; i < level.Length; ++i)
			{
			// Split our string into pieces, seperated by the comma delimiter
			string[] roomData = level[i].Replace("-", "-1").Split(new char[]{','});

			// Extract our individual values, for passing into our AddRoom function
			int roomID = int.Parse(roomData[0]);
			float difficulty = float.Parse(roomData[1]);
			int mobCount = int.Parse(roomData[2]);
			int exitNorthID = int.Parse(roomData[3]);
			int exitEastID = int.Parse(roomData[4]);
			int exitSouthID = int.Parse(roomData[5]);
			int exitWestID = int.Parse(roomData[6]);

			// Magical Boolean transfer
			bool isExit = (int.Parse(roomData[7]) == 0)? false : true;
			bool hasKey = (int.Parse(roomData[8]) == 0)? false : true;

			// Add the room to our list
			addRoom(roomID, exitNorthID, exitEastID, exitSouthID, exitWestID, mobCount, difficulty, isExit, hasKey);
		}



		// Now that the rooms are created, link them together via their exits
		LinkExits();
	}


	public void addRoom(int roomID, int northExit, int eastExit, int southExit, int westExit, int mobCount, float difficulty, bool isExit, bool hasKey)
	{
		// Create a new room GameObject from our room prefab
		GameObject newRoom = (GameObject)Instantiate(roomPrefab, new Vector3(50*_RoomList.Count, 0f, 0f), Quaternion.identity);

		// Run our new room's generation function
		newRoom.GetComponent<Room>().RoomCreation(roomID, northExit, eastExit, southExit, westExit, mobCount, difficulty, isExit, hasKey);

		// Add our new room GameObject to the list
		_RoomList.Add(newRoom.GetComponent<Room>());

		//for testing purposes
		Debug.Log("Added a room: " + _RoomList.Count + " total rooms");

		//add roomID to the list
		_RoomIDs.Add(roomID);

		// Finally, set the key and exit locations
		if (isExit == true)
		{
			_exitLocation = roomID;
		}
		if (hasKey == true)
		{
			_keyLocation = roomID;
		}

		// Do some conflict checking and resolution
		if (_keyLocation != -1 && _exitLocation != -1)
		{
			// Once the exit and key are setup, does the exit conflict with the key placement?
			while (checkKeyConflict() == true)
			{
				// If so, move the key from its room to somewhere new, and check again
				GetRoom(_keyLocation).storeKeyHere(false);
				// IDs come from _RoomIDs, so GetRoom finds a room; picking the exit room fails to
				// store the key but still conflicts, forcing another pick.
				_keyLocation = _RoomIDs[Random.Range(0, _RoomIDs.Count)];
				GetRoom(_keyLocation).storeKeyHere(true);
			}
		}
	}


	// Function for retrieving the reference to a requested room dependent on the roomID
	public Room GetRoom(int roomID)
	{
		// Search for the correct room
		foreach (Room room in _RoomList)
		{
			if (room.getRoomID() == roomID)
			{
				return room;
			}
		}
		return null;
	}

	// Function for checking if the key and exit are connected, and overwrite it if they are
	private bool checkKeyConflict()
	{
		// If the key has been placed in the exit
		if (_RoomIDs.Contains(_exitLocation))
		{
			// In case the key and exit have managed to get the same room ID, this would avoid a infinite loop
			if (_exitLocation == _keyLocation)
			{
				return true;
			}

			// Search for our exit room
			foreach (Room room in _RoomList)
			{
				// If the key and exit are actually together
				if (_exitLocation == room.getRoomID())
				{
					// Check its north exit
					if (room.getNorthExit() == _keyLocation)
					{
						return true;
					}
					// Check its east exit
					if (room.getEastExit() == _keyLocation)
					{
						return true;
					}
					// Check its south exit
					if (room.getSouthExit() == _keyLocation)
					{
						return true;
					}
					// Check its west exit
					if (room.getWestExit() == _keyLocation)
					{
						return true;
					}

					// If nothing came out of those checks false, break the search for efficiency
					break;
				}
			}
		}

		// Otherwise, no problems found
		return false;
	}


	public int roomCount()
	{
		return _RoomIDs.Count;
	}

	/// <summary>
	/// Returns the live list, so changes by callers alter the manager's IDs.
	/// </summary>
	public List<int> getRoomIDs()
	{
		return _RoomIDs;
	}


	/// <summary>
	/// Run after every room is added, since links look up neighbour rooms by ID.
	/// </summary>
	public void LinkExits()
	{
		// I didn't want to leave any unsafe linking with directions
		for (int i = 0; i < _RoomList.Count; i++)
		{
			// Unity's bool conversion treats a missing room as false; a non-negative ID with no
			// room is neither linked nor blocked.
			if (GetRoom(_RoomList[i].getNorthExit()))
			{
				// A north door leads to the neighbour's south door, and likewise for each opposite
				// side.
				_RoomList[i].northExit.GetComponent<DoorLinkage>().linkedDoor = GetRoom(_RoomList[i].getNorthExit()).southExit.transform;
			}

			if (GetRoom(_RoomList[i].getSouthExit()))
			{
				_RoomList[i].southExit.GetComponent<DoorLinkage>().linkedDoor = GetRoom(_RoomList[i].getSouthExit()).northExit.transform;
			}

			if (GetRoom(_RoomList[i].getWestExit()))
			{
				_RoomList[i].westExit.GetComponent<DoorLinkage>().linkedDoor = GetRoom(_RoomList[i].getWestExit()).eastExit.transform;
			}

			if (GetRoom(_RoomList[i].getEastExit()))
			{
				_RoomList[i].eastExit.GetComponent<DoorLinkage>().linkedDoor = GetRoom(_RoomList[i].getEastExit()).westExit.transform;
			}

			// Blocking runs after linking, and only negative exit IDs are blocked.
			_RoomList[i].SetupExits();
		}
	}

}
