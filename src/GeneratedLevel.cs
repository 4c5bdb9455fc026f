using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class GeneratedLevel {

	// One string per room: roomID,difficulty,mobCount,north,east,south,west,isExit,hasKey
	private string[] _level;

	// Carves a random maze on a side by side grid of rooms, room 0 being the start
	public GeneratedLevel(int levelNumber, int side)
	{
		// Without room for a start, a key and an exit apart, there is no level
		if (side < 2)
		{
			_level = new string[0];
			return;
		}

		int roomCount = side * side;

		// Reference to connected room in each direction (north, east, south, west), -1 for none
		int[,] exits = new int[roomCount, 4];

		// Steps from room 0 through the maze, -1 while unvisited
		int[] distance = new int[roomCount];

		for (int i = 0; i < roomCount; i++)
		{
			distance[i] = -1;
			for (int direction = 0; direction < 4; direction++)
			{
				exits[i, direction] = -1;
			}
		}

		// Walk from room 0 into a random unvisited neighbour, backing up when there is none
		List<int> path = new List<int>();
		path.Add(0);
		distance[0] = 0;
		int exitRoom = 0;

		// Each room is entered once, from the room before it, so the maze is a tree: there is one
		// way between any two rooms, and distance is its length.
		while (path.Count > 0)
		{
			int room = path[path.Count - 1];

			List<int> directions = new List<int>();
			for (int direction = 0; direction < 4; direction++)
			{
				int neighbour = Neighbour(room, direction, side);
				if (neighbour >= 0 && distance[neighbour] < 0)
				{
					directions.Add(direction);
				}
			}

			if (directions.Count == 0)
			{
				path.RemoveAt(path.Count - 1);
				continue;
			}

			// Join both rooms, both ways
			int chosen = directions[Random.Range(0, directions.Count)];
			int nextRoom = Neighbour(room, chosen, side);
			exits[room, chosen] = nextRoom;
			// (chosen + 2) % 4 is the opposite side: north 0 with south 2, east 1 with west 3.
			exits[nextRoom, (chosen + 2) % 4] = room;
			distance[nextRoom] = distance[room] + 1;

			// The exit is the room farthest from the start
			if (distance[nextRoom] > distance[exitRoom])
			{
				exitRoom = nextRoom;
			}

			path.Add(nextRoom);
		}

		// The key goes anywhere but the start, the exit and the rooms next to the exit
		List<int> keyRooms = new List<int>();
		for (int i = 1; i < roomCount; i++)
		{
			bool nextToExit = false;
			for (int direction = 0; direction < 4; direction++)
			{
				// Next to means joined by a door, not merely beside it on the grid.
				nextToExit |= exits[i, direction] == exitRoom;
			}

			if (i != exitRoom && !nextToExit)
			{
				keyRooms.Add(i);
			}
		}
		int keyRoom = keyRooms[Random.Range(0, keyRooms.Count)];

		_level = new string[roomCount];
		for (int i = 0; i < roomCount; i++)
		{
			// Difficulty rises with the distance from the start, staying under 3, and so do the mobs with the level
			float difficulty = 2.5f * distance[i] / distance[exitRoom];
			// The invariant culture keeps the decimal point a dot, so it never adds a comma that
			// would split the field.
			string line = i + "," + difficulty.ToString("0.0", CultureInfo.InvariantCulture) + "," + distance[i] * levelNumber;

			for (int direction = 0; direction < 4; direction++)
			{
				// A missing exit is written as "-", which the reader turns into -1.
				line += "," + (exits[i, direction] < 0 ? "-" : exits[i, direction].ToString());
			}

			_level[i] = line + "," + (i == exitRoom ? 1 : 0) + "," + (i == keyRoom ? 1 : 0);
		}
	}

	public string[] getLevelAsListOfStrings()
	{
		return _level;
	}

	// The room next to this one in a direction, or -1 at the edge of the grid
	private int Neighbour(int room, int direction, int side)
	{
		// Rooms run row by row, room = y * side + x; on side 3, room 4 is (1,1), with 7 to its
		// north and 5 to its east.
		int x = room % side;
		int y = room / side;

		if (direction == 0 && y < side - 1)
		{
			return room + side;
		}
		if (direction == 1 && x < side - 1)
		{
			return room + 1;
		}
		if (direction == 2 && y > 0)
		{
			return room - side;
		}
		if (direction == 3 && x > 0)
		{
			return room - 1;
		}
		return -1;
	}
}
