// The host's part, as the Unity engine would play it: builds the game's scene in code, each object a named
// blank placeholder, starts RoomManager, and sends the trigger events of a short walk of the player.
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the scene once per instance, adding every object to the one shared scene; tests therefore
/// count tagged objects relative to earlier counts.
/// </summary>
public class Example {

	public RoomManager roomManager;
	public GameObject player;

	// The scene: the RoomManager with the room prefab and the prefabs that Room places, and the player
	public Example()
	{
		GameObject roomPrefab = new GameObject("Room");
		roomPrefab.AddComponent<Collider>();
		Room room = roomPrefab.AddComponent<Room>();

		room.northExit = Door(roomPrefab, "North Door", new Vector3(0f, 0f, 10f));
		room.eastExit = Door(roomPrefab, "East Door", new Vector3(10f, 0f, 0f));
		room.southExit = Door(roomPrefab, "South Door", new Vector3(0f, 0f, -10f));
		room.westExit = Door(roomPrefab, "West Door", new Vector3(-10f, 0f, 0f));

		room.floorRenderer = Part(roomPrefab, "Floor", new Vector3(0f, 0f, 0f)).AddComponent<Renderer>();
		room.northWall = Part(roomPrefab, "North Wall", new Vector3(0f, 2f, 10f)).AddComponent<Renderer>();
		room.eastWall = Part(roomPrefab, "East Wall", new Vector3(10f, 2f, 0f)).AddComponent<Renderer>();
		room.southWall = Part(roomPrefab, "South Wall", new Vector3(0f, 2f, -10f)).AddComponent<Renderer>();
		room.westWall = Part(roomPrefab, "West Wall", new Vector3(-10f, 2f, 0f)).AddComponent<Renderer>();
		room.southernLight = Part(roomPrefab, "Southern Light", new Vector3(0f, 5f, -9f));

		room.floorMats = new Material[] { new Material { name = "Stone Floor" }, new Material { name = "Dirt Floor" } };
		room.wallMats = new Material[] { new Material { name = "Brick Wall" }, new Material { name = "Moss Wall" } };

		room.exitBlocker = Prefab("Blocker");
		room.easyMob = Prefab("EasyMob");
		room.mediumMob = Prefab("MediumMob");
		room.hardMob = Prefab("HardMob");
		room.goalReference = Prefab("GoalMarker");
		room.pillarObj = Prefab("Pillar");
		room.rockObj = Prefab("Rock");

		roomManager = new GameObject("Room Manager").AddComponent<RoomManager>();
		roomManager.roomPrefab = roomPrefab;

		player = new GameObject("Player");
		// DoorLinkage moves only colliders tagged "Player"; with any other tag the doors would
		// leave the player where it stands.
		player.tag = "Player";
		// player.collider is the argument of every trigger message; without a Collider it would be
		// null, and DoorLinkage would throw on reading its tag.
		player.AddComponent<Collider>();
	}

	private static void Main()
	{
		Example example = new Example();
		example.Start();
		example.PrintLevel();
		example.Walk(5);
	}

	// Unity calls Start on the scene's scripts
	public void Start()
	{
		roomManager.gameObject.SendMessage("Start");
	}

	// The level as the rooms hold it
	public void PrintLevel()
	{
		foreach (int roomID in roomManager.getRoomIDs())
		{
			Room room = roomManager.GetRoom(roomID);
			Debug.Log("Room " + roomID + " at " + room.transform.position
				+ ": north " + Behind(room.northExit) + ", east " + Behind(room.eastExit)
				+ ", south " + Behind(room.southExit) + ", west " + Behind(room.westExit)
				+ "; difficulty " + room.getDifficulty() + ", " + room.getMobCount() + " mobs"
				+ (room.isAnExit() ? "; the exit" : "") + (room.hasTheKey() ? "; holds the key" : ""));
		}
	}

	// The player enters room 0, then walks through random open doors, each time entering the room it lands in
	public void Walk(int steps)
	{
		Room room = roomManager.GetRoom(0);
		player.transform.position = room.transform.position;
		room.gameObject.SendMessage("OnTriggerEnter", player.collider);

		for (int step = 0; step < steps; step++)
		{
			List<GameObject> openDoors = new List<GameObject>();
			foreach (GameObject door in new GameObject[] { room.northExit, room.eastExit, room.southExit, room.westExit })
			{
				// Sealed doors lose their collider, so only doors linked to another room count as
				// open.
				if (door.collider)
				{
					openDoors.Add(door);
				}
			}

			// The range leaves out its upper bound, so the index stays inside the list; with no
			// open door the index would throw.
			GameObject through = openDoors[Random.Range(0, openDoors.Count)];
			through.SendMessage("OnTriggerEnter", player.collider);
			// The door only moves the player, so the room is found by position: rooms stand 50
			// apart, and the player lands 7.5 from the new room's centre.
			room = NearestRoom(player.transform.position);
			Debug.Log("The player went through the " + through.name + " into room " + room.getRoomID() + ", at " + player.transform.position);
			room.gameObject.SendMessage("OnTriggerEnter", player.collider);
		}
	}

	public Room NearestRoom(Vector3 position)
	{
		Room nearest = null;
		foreach (int roomID in roomManager.getRoomIDs())
		{
			Room room = roomManager.GetRoom(roomID);
			// Strict less-than keeps the first of equally near rooms; with no rooms the result is
			// null.
			if (nearest == null || Vector3.Distance(room.transform.position, position) < Vector3.Distance(nearest.transform.position, position))
			{
				nearest = room;
			}
		}
		return nearest;
	}

	private string Behind(GameObject door)
	{
		Transform linkedDoor = door.GetComponent<DoorLinkage>().linkedDoor;
		// A door's parent is its room, since Door parents it under the room object.
		return linkedDoor == null ? "sealed" : "room " + linkedDoor.parent.gameObject.GetComponent<Room>().getRoomID();
	}

	private GameObject Part(GameObject room, string name, Vector3 position)
	{
		GameObject part = new GameObject(name);
		// The prefab sits at the origin, so these positions are offsets from a room's centre;
		// placing a copy elsewhere carries its parts along.
		part.transform.position = position;
		part.transform.parent = room.transform;
		return part;
	}

	private GameObject Door(GameObject room, string name, Vector3 position)
	{
		GameObject door = Part(room, name, position);
		door.AddComponent<DoorLinkage>();
		door.AddComponent<Collider>();
		return door;
	}

	// A prefab, tagged with its name so that its copies can be found in the scene
	private GameObject Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		prefab.tag = name;
		return prefab;
	}
}
