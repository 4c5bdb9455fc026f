using UnityEngine;
using System.Collections.Generic;

public class Room : MonoBehaviour {

	//North, South, East, West exits, determined by connecting doors.
	public GameObject northExit;
	public GameObject southExit;
	public GameObject eastExit;
	public GameObject westExit;

	//Renderers
	public Renderer floorRenderer;
	public Renderer northWall;
	public Renderer southWall;
	public Renderer eastWall;
	public Renderer westWall;

	//Materials
	public Material[] wallMats;
	public Material[] floorMats;

	public GameObject exitBlocker;

	public GameObject easyMob;
	public GameObject mediumMob;
	public GameObject hardMob;

	public GameObject goalReference;

	public int _roomID;

	public GameObject southernLight;
	public GameObject pillarObj;
	public GameObject rockObj;

	private List<GameObject> enemies;

	/// <summary>
	/// SetupExits blocks any negative direction, and LinkExits links only directions whose ID
	/// matches a room.
	/// </summary>
	public int _exit_north;		// Reference to connected room in each direction

	public int _exit_east;		// A negative value means no room/exit

	public int _exit_south;
	
	public int _exit_west;



	private int _mob_count;		// Number of mobs to place in this room

	private float _difficulty;	// System for determining difficulty

	private bool _isExit;		// Is this room the exit to the maze?

	private bool _hasKey;		// Does this room have the key to the maze?


	public int getRoomID()
	{
		return _roomID;
	}

	public bool setRoomID(int updated_roomID)
	{
		_roomID = updated_roomID;
		return true;
	}

	// Functions to retrieve reference integers for the four exits
	public int getNorthExit()
	{
		return _exit_north;
	}

	public int getEastExit()
	{
		return _exit_east;
	}

	public int getSouthExit()
	{
		return _exit_south;
	}

	public int getWestExit()
	{
		return _exit_west;
	}


	// Functions to set reference integers for the four exits, should there be a need
	public bool setNorthExit(int newNorthExit)
	{
		_exit_north = newNorthExit;

		// Hopefully shows success?
		return true;
	}

	public bool setEastExit(int newEastExit)
	{
		_exit_east = newEastExit;
		return true;
	}

	public bool setSouthExit(int newSouthExit)
	{
		_exit_south = newSouthExit;
		return true;
	}

	public bool setWestExit(int newWestExit)
	{
		_exit_west = newWestExit;
		return true;
	}

	public bool setAllExits(int newNorthExit, int newEastExit, int newSouthExit, int newWestExit)
	{
		_exit_north = newNorthExit;
		_exit_east = newEastExit;
		_exit_south = newSouthExit;
		_exit_west = newWestExit;

		// Hopefully shows success?
		return true;
	}


	// Functions to get mob count and difficulty rating
	public int getMobCount()
	{
		return _mob_count;
	}

	public float getDifficulty()
	{
		return _difficulty;
	}

	// Functions to update mob count and difficulty rating
	public bool updateMobCount(int newMobCount)
	{
		_mob_count = newMobCount;

		return true;
	}

	/// <summary>
	/// Takes an int, so fractional ratings such as 1.5 can only be set through RoomCreation.
	/// </summary>
	public bool updateDifficulty(int newDifficulty)
	{
		_difficulty = newDifficulty;

		return true;
	}



	// Function for getting the _isExit value
	public bool isAnExit()
	{
		return _isExit;
	}

	// Function for getting the _hasKey value
	public bool hasTheKey()
	{
		return _hasKey;
	}

	// Function for setting if this room is the exit to the maze
	public bool becomeExit(bool isExit)
	{
		// If _hasKey is true, don't overwrite it, and change the return to indicate this behaviour
		if (_hasKey)
		{
			return false;
		}

		_isExit = isExit;
		return true;
	}

	// Function for setting if this room has the key to the maze
	public bool storeKeyHere(bool hasKey)
	{
		// If _isExit is true, don't overwrite it, and change the return to indicate this behaviour
		if (_isExit)
		{
			return false;
		}

		_hasKey = hasKey;
		return true;
	}

	private void OnTriggerEnter(Collider col)
	{
		// Clearing first makes re-entry replace this room's mobs instead of stacking a new batch.
		if (col.tag == "Player")
		{
			ClearEnemies();
			SpawnEnemies();
		}
	}


	// Used to set important bits about the room
	public void RoomCreation(int roomID, int northExit, int eastExit, int southExit, int westExit, int mobCount, float difficulty, bool Exit, bool hasKey)
	{
		//assign the roomID
		this._roomID = roomID;

		// Set our reference ints
		this._exit_north = northExit;
		this._exit_east = eastExit;
		this._exit_south = southExit;
		this._exit_west = westExit;

		// Set our mob count and difficulty rating
		this._mob_count = mobCount;
		this._difficulty = difficulty;

		// If isExit is true
		if (Exit == true)
		{
			// Set our exit bool to true
			this._isExit = true;

			// And ensure our hasKey bool is false
			this._hasKey = false;
		}
		// Otherwise, if hasKey is true
		else if (hasKey == true)
		{
			// Set our hasKey bool to true
			this._hasKey = true;

			// And ensure our exit bool is false
			this._isExit = false;
		}
		// Finally, if neither are true, everything is default
		else
		{
			this._isExit = false;
			this._hasKey = false;
		}


		// Tiggers when Exit variable is true
		if (this._isExit == true)
		{
			// This room will receive the goal marker
			Instantiate(goalReference, transform.position + 1.5f * Vector3.up, Quaternion.identity);

			// Because it is the goal, we want it to have a higher difficulty rating (always enter the highest difficulty spawn)
			this._difficulty = 2.5f;
		}


		// Integer Random.Range excludes its max, so every index is valid; an empty material array
		// throws here.
		floorRenderer.material = floorMats[Random.Range(0,floorMats.Length)];

		Material theWallMat = wallMats[Random.Range(0,wallMats.Length)];

		northWall.material = theWallMat;
		southWall.material = theWallMat;
		eastWall.material = theWallMat;
		westWall.material = theWallMat;

		// The exit room never gets obstacles.
		if (!_isExit)
		{
			// Places 0 to 3 obstacles.
			for (int obstacleCount = Random.Range(0,4), i = 0; i < obstacleCount; i++)
			{

				// Values 21 to 49 pick a pillar, so 29 of 50 rolls give a pillar.
				if (Random.Range(0,50) > 20)
				{
					// Float Random.Range is inclusive, scattering obstacles within 6 units of the
					// room centre on x and z.
					Instantiate(pillarObj, new Vector3(Random.Range(transform.position.x-6, transform.position.x+6), transform.position.y,Random.Range(transform.position.z-6, transform.position.z+6)), Quaternion.identity);
				}
				else
				{
					// Rocks are raised one unit above the room's base height.
					Instantiate(rockObj, new Vector3(Random.Range(transform.position.x-6, transform.position.x+6), transform.position.y+1,Random.Range(transform.position.z-6, transform.position.z+6)), Quaternion.identity);
				}
			}
		}


	}


	// Function that sets up the exit 'connectors'
	public void SetupExits()
	{
		// If the northern exit is -1
		if (_exit_north < 0)
		{
			// Place the blocker
			Instantiate(exitBlocker, northExit.transform.position, Quaternion.identity);
			// And destroy the trigger
			Destroy(northExit.collider);
		}

		// Same for South...
		if (_exit_south < 0)
		{
			Instantiate(exitBlocker, southExit.transform.position, Quaternion.identity);
			Destroy(southExit.collider);

			// The southern light is removed only when the south side has no exit.
			if (this.southernLight != null)
			{
				Destroy(this.southernLight);
			}
		}

		// ... For East...
		if (_exit_east < 0)
		{
			Instantiate(exitBlocker, eastExit.transform.position, Quaternion.identity);
			Destroy(eastExit.collider);
		}

		// ... And West!
		if (_exit_west < 0)
		{
			Instantiate(exitBlocker, westExit.transform.position, Quaternion.identity);
			Destroy(westExit.collider);
		}
	}


	// Function that determines the difficulty of enemies to spawn based on our difficulty rating
	public void SpawnEnemies()
	{
		Debug.Log("Spawning!");

		// The list is replaced on each call, so ClearEnemies must run first or earlier mobs stop
		// being tracked.
		enemies = new List<GameObject>();

		// Simply separate the spawns based on the difficulty
		int easyCount = 0;
		int mediumCount = 0;
		int hardCount = 0;

		// If the difficulty is 1 or less, this is an easy area to spawn in
		if (_difficulty <= 1)
		{
			easyCount = _mob_count;
			mediumCount = 0;
			hardCount = 0;
		}
		// Otherwise, if the difficulty is between 1 and 2, spawn both at the same ratio
		else if (_difficulty > 1 && _difficulty < 2)
		{
			// Integer division puts the odd mob in the harder tier: 5 mobs give 2 easy and 3
			// medium.
			easyCount = _mob_count / 2;
			mediumCount = _mob_count - easyCount;
			hardCount = 0;
		}
		// Otherwise, if the difficulty equals 2, spawn only medium enemies
		else if (_difficulty == 2)
		{
			easyCount = 0;
			mediumCount = _mob_count;
			hardCount = 0;
		}
		// Otherwise, if the difficulty is greater than 2 but less than 3, spawn both medium and hard at the same ratio
		else if (_difficulty > 2 && _difficulty < 3)
		{
			easyCount = 0;
			mediumCount = _mob_count / 2;
			hardCount = _mob_count - mediumCount;
		}

		// For easy enemy spawns
		for (int i = 0; i < easyCount; i++)
		{
			enemies.Add(Instantiate(easyMob, new Vector3(Random.Range(transform.position.x-5, transform.position.x+5), transform.position.y,Random.Range(transform.position.z-5, transform.position.z+5)), Quaternion.identity) as GameObject);
		}

		// For medium enemy spawns
		for (int i = 0; i < mediumCount; i++)
		{
			enemies.Add(Instantiate(mediumMob, new Vector3(Random.Range(transform.position.x-5, transform.position.x+5), transform.position.y,Random.Range(transform.position.z-5, transform.position.z+5)), Quaternion.identity) as GameObject);
		}

		// For hard enemy spawns
		for (int i = 0; i < hardCount; i++)
		{
			enemies.Add(Instantiate(hardMob, new Vector3(Random.Range(transform.position.x-5, transform.position.x+5), transform.position.y,Random.Range(transform.position.z-5, transform.position.z+5)), Quaternion.identity) as GameObject);
		}

		Debug.Log("Enemy count: " + enemies.Count);
	}

	public void ClearEnemies()
	{
		if (enemies != null)
		{
			for (int i = 0; i < enemies.Count; i++)
			{
				// Destroyed Unity objects compare equal to null, so mobs already killed are
				// skipped.
				if (enemies[i] != null)
				{
					Destroy(enemies[i]);
				}
			}
		}
	}
}
