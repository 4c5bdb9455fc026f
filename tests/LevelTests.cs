/*
 * Runs the example scene through RoomManager's Start, then checks the linked level, the door
 * triggers and the mob spawns. Tagged objects are counted before and after each step because the
 * scene is one static list shared with every other test and keeps whatever they left.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	[Fact]
	public void StartBuildsAndLinksTheLevel()
	{
		Example example = new Example();
		int blockers = RoomTests.Count("Blocker");
		int goals = RoomTests.Count("GoalMarker");
		example.Start();
		RoomManager manager = example.roomManager;

		Assert.Equal(Enumerable.Range(0, 9), manager.getRoomIDs());
		int sealedDoors = 0;
		foreach (int id in manager.getRoomIDs())
		{
			Room room = manager.GetRoom(id);
			// Rooms are expected 50 apart along x by id, so room 3 sits at (150, 0, 0).
			Assert.Equal(new Vector3(50f * id, 0f, 0f), room.transform.position);

			GameObject[] doors = { room.northExit, room.eastExit, room.southExit, room.westExit };
			int[] exits = { room.getNorthExit(), room.getEastExit(), room.getSouthExit(), room.getWestExit() };
			for (int direction = 0; direction < 4; direction++)
			{
				Transform linkedDoor = doors[direction].GetComponent<DoorLinkage>().linkedDoor;
				if (exits[direction] >= 0)
				{
					Room next = manager.GetRoom(exits[direction]);
					// These are the doors facing back, kept in the north, east, south, west order:
					// leaving north, the player arrives at the next room's south door.
					GameObject[] opposite = { next.southExit, next.westExit, next.northExit, next.eastExit };
					Assert.Same(opposite[direction].transform, linkedDoor);
					Assert.NotNull(doors[direction].collider);
				}
				else
				{
					sealedDoors++;
					Assert.Null(linkedDoor);
					Assert.Null(doors[direction].collider);
					Assert.Contains(GameObject.FindGameObjectsWithTag("Blocker"), blocker => blocker.transform.position.Equals(doors[direction].transform.position));
				}
			}
		}
		// Each sealed door adds exactly one blocker to those already in the scene before Start.
		Assert.Equal(blockers + sealedDoors, RoomTests.Count("Blocker"));

		Room exit = Assert.Single(manager.getRoomIDs().Select(manager.GetRoom), room => room.isAnExit());
		Room keyRoom = Assert.Single(manager.getRoomIDs().Select(manager.GetRoom), room => room.hasTheKey() && room != exit);
		Assert.Equal(goals + 1, RoomTests.Count("GoalMarker"));
		// The goal marker floats 1.5 above the exit's centre. Last finds the new one because
		// FindGameObjectsWithTag returns objects in creation order.
		Assert.Equal(exit.transform.position + 1.5f * Vector3.up, GameObject.FindGameObjectsWithTag("GoalMarker").Last().transform.position);

		// An exit moved next to the key room takes the key out of it, into another room
		exit.becomeExit(false);
		// Room 30 links north to the key room and asks to be the exit, which puts the key room
		// next to the exit, so the key has to move.
		manager.addRoom(30, keyRoom.getRoomID(), -1, -1, -1, 1, 1f, true, false);
		Room moved = Assert.Single(manager.getRoomIDs().Select(manager.GetRoom), room => room.hasTheKey());
		Assert.NotSame(keyRoom, moved);
	}

	[Fact]
	public void DoorsTakeOnlyThePlayerIntoTheLinkedRoom()
	{
		Example example = new Example();
		example.Start();
		Room room = example.roomManager.GetRoom(0);
		GameObject[] doors = { room.northExit, room.eastExit, room.southExit, room.westExit };
		int[] exits = { room.getNorthExit(), room.getEastExit(), room.getSouthExit(), room.getWestExit() };
		// Room 0 has at least one linked door because the maze reaches all nine rooms from it.
		int open = System.Array.FindIndex(exits, exit => exit >= 0);
		GameObject door = doors[open];
		Room next = example.roomManager.GetRoom(exits[open]);

		GameObject crate = new GameObject("Crate");
		crate.AddComponent<Collider>();
		door.SendMessage("OnTriggerEnter", crate.collider);
		// The crate is not tagged Player, so the door leaves it at the origin.
		Assert.Equal(new Vector3(0f, 0f, 0f), crate.transform.position);

		door.SendMessage("OnTriggerEnter", example.player.collider);
		Vector3 arrived = example.player.transform.position;
		Assert.Same(next, example.NearestRoom(arrived));
		// The arrival point is a quarter of the way from the linked door, 10 from its room's
		// centre, towards that centre: 7.5 away, inside the 0.5 to 9.5 range.
		Assert.InRange(Vector3.Distance(arrived, next.transform.position), 0.5f, 9.5f);
	}

	[Fact]
	public void EnteringARoomSpawnsByItsDifficulty()
	{
		Example example = new Example();
		example.Start();
		float[] difficulties = { 0.5f, 1.5f, 2f, 2.5f };
		int[] mobCounts = { 3, 4, 2, 3 };
		// Each row holds the easy, medium and hard counts expected for the difficulty and mob
		// count at the same index; for example, 2.5 with 3 mobs gives 1 medium and 2 hard.
		int[,] spawns = { { 3, 0, 0 }, { 2, 2, 0 }, { 0, 2, 0 }, { 0, 1, 2 } };
		string[] mobs = { "EasyMob", "MediumMob", "HardMob" };

		for (int i = 0; i < 4; i++)
		{
			example.roomManager.addRoom(20 + i, -1, -1, -1, -1, mobCounts[i], difficulties[i], false, false);
			GameObject room = example.roomManager.GetRoom(20 + i).gameObject;
			GameObject[][] before = mobs.Select(GameObject.FindGameObjectsWithTag).ToArray();

			room.SendMessage("OnTriggerEnter", example.player.collider);
			GameObject[] firstSet = mobs.SelectMany(GameObject.FindGameObjectsWithTag).Except(before.SelectMany(set => set)).ToArray();
			// A second entry must destroy the first set and spawn a new one, so each count ends
			// one set above its value from before.
			room.SendMessage("OnTriggerEnter", example.player.collider);

			Assert.All(firstSet, mob => Assert.False(mob));
			for (int mob = 0; mob < 3; mob++)
			{
				Assert.Equal(before[mob].Length + spawns[i, mob], RoomTests.Count(mobs[mob]));
			}
		}
	}
}
