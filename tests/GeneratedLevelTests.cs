/*
 * Checks GeneratedLevel on a 3 by 3 grid, twenty times because the maze is random. Ids must run 0
 * to 8, every link must join grid neighbours both ways, and every room must be reachable from room
 * 0. There must be a single exit, farthest away, and a single key room that is neither the start,
 * the exit nor next to it. Difficulty stays under 3 and room 0 has no mobs. A side of 1 must give
 * an empty level.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class GeneratedLevelTests
{
	[Fact]
	public void TheLevelIsAMazeFromRoomZeroToTheExit()
	{
		for (int tries = 0; tries < 20; tries++)
		{
			// Parsed as RoomManager.Start parses it
			string[][] rooms = new GeneratedLevel(1, 3).getLevelAsListOfStrings().Select(line => line.Replace("-", "-1").Split(',')).ToArray();
			Assert.Equal(Enumerable.Range(0, 9), rooms.Select(room => int.Parse(room[0])));

			// Every exit leads to the next room on the grid that way, and back
			for (int id = 0; id < 9; id++)
			{
				for (int direction = 0; direction < 4; direction++)
				{
					int next = int.Parse(rooms[id][3 + direction]);
					if (next >= 0)
					{
						// Even directions (north, south) must differ by the side, 3. East and west
						// must also share a row, so rooms 2 and 3 (ids one apart) do not count as
						// neighbours.
						Assert.True(direction % 2 == 0 ? System.Math.Abs(next - id) == 3 : next / 3 == id / 3 && System.Math.Abs(next - id) == 1);
						Assert.Equal(id, int.Parse(rooms[next][3 + (direction + 2) % 4]));
					}
				}
			}

			// Steps from room 0
			int[] distance = Enumerable.Repeat(-1, 9).ToArray();
			distance[0] = 0;
			Queue<int> queue = new Queue<int>(new int[] { 0 });
			while (queue.Count > 0)
			{
				int id = queue.Dequeue();
				foreach (int next in rooms[id].Skip(3).Take(4).Select(int.Parse).Where(next => next >= 0 && distance[next] < 0))
				{
					distance[next] = distance[id] + 1;
					queue.Enqueue(next);
				}
			}
			Assert.DoesNotContain(-1, distance);

			int exit = Assert.Single(Enumerable.Range(0, 9), id => rooms[id][7] == "1");
			int key = Assert.Single(Enumerable.Range(0, 9), id => rooms[id][8] == "1");
			Assert.Equal(distance.Max(), distance[exit]);
			Assert.NotEqual(0, key);
			Assert.NotEqual(exit, key);
			// Fields 3 to 6 are the key room's links as id strings, so the exit's id among them
			// would mean the key sits next to the exit.
			Assert.DoesNotContain(exit.ToString(), rooms[key].Skip(3).Take(4));

			Assert.All(rooms, room => Assert.InRange(float.Parse(room[1], System.Globalization.CultureInfo.InvariantCulture), 0f, 2.99f));
			Assert.Equal("0", rooms[0][2]);
		}
	}

	[Fact]
	public void ASideOfOneGivesNoLevel()
	{
		Assert.Empty(new GeneratedLevel(1, 1).getLevelAsListOfStrings());
	}
}
