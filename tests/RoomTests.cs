/*
 * Copies the example's room prefab into single rooms and checks Room's own rules: key and exit
 * refuse each other, the exit gets a goal marker but no obstacles, and SetupExits seals doors that
 * have no link. NewRoom builds a whole new Example each time, so counts are always taken relative
 * to what the shared scene already holds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The scene is one for the whole engine stand-in, so the tests take turns
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RoomTests
{
	// A room from the example's room prefab
	public static Room NewRoom(Vector3 position)
	{
		// The new Example's prefabs, manager and player stay in the scene as well.
		GameObject roomPrefab = new Example().roomManager.roomPrefab;
		return ((GameObject)Object.Instantiate(roomPrefab, position, Quaternion.identity)).GetComponent<Room>();
	}

	public static int Count(string tag)
	{
		return GameObject.FindGameObjectsWithTag(tag).Length;
	}

	[Fact]
	public void ExitAndKeyRefuseEachOther()
	{
		Room keyRoom = NewRoom(new Vector3(0f, 0f, 0f));
		Assert.True(keyRoom.storeKeyHere(true));
		Assert.False(keyRoom.becomeExit(true));
		Assert.False(keyRoom.isAnExit());

		Room exitRoom = NewRoom(new Vector3(0f, 0f, 0f));
		Assert.True(exitRoom.becomeExit(true));
		Assert.False(exitRoom.storeKeyHere(true));
		Assert.False(exitRoom.hasTheKey());
	}

	[Fact]
	public void TheExitGetsTheGoalAndNoObstacles()
	{
		Room room = NewRoom(new Vector3(100f, 0f, 0f));
		int obstacles = Count("Pillar") + Count("Rock");
		int goals = Count("GoalMarker");

		room.RoomCreation(4, 1, -1, -1, -1, 2, 1f, true, true);

		Assert.True(room.isAnExit());
		Assert.False(room.hasTheKey());
		// The exit is expected at difficulty 2.5 even though 1 was passed in.
		Assert.Equal(2.5f, room.getDifficulty());
		Assert.Equal(goals + 1, Count("GoalMarker"));
		Assert.Equal(new Vector3(100f, 1.5f, 0f), GameObject.FindGameObjectsWithTag("GoalMarker").Last().transform.position);
		Assert.Equal(obstacles, Count("Pillar") + Count("Rock"));
	}

	[Fact]
	public void SetupExitsSealsTheMissingDoors()
	{
		Room room = NewRoom(new Vector3(100f, 0f, 0f));
		room.RoomCreation(4, 1, -1, -1, 3, 2, 1f, false, false);
		int blockers = Count("Blocker");

		room.SetupExits();

		Vector3[] placed = GameObject.FindGameObjectsWithTag("Blocker").Skip(blockers).Select(blocker => blocker.transform.position).ToArray();
		// East and south have no link, so blockers are expected at those doors' world positions
		// after the room's move to x 100: south (0, 0, -10) becomes (100, 0, -10), east (10, 0, 0)
		// becomes (110, 0, 0), with south placed first.
		Assert.Equal(new Vector3[] { new Vector3(100f, 0f, -10f), new Vector3(110f, 0f, 0f) }, placed);
		Assert.Null(room.southExit.collider);
		Assert.Null(room.eastExit.collider);
		// Sealing the south door also destroys the southern light, which therefore tests false.
		Assert.False(room.southernLight);
		Assert.NotNull(room.northExit.collider);
		Assert.NotNull(room.westExit.collider);
	}
}
