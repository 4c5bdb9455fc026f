using UnityEngine;

public class DoorLinkage : MonoBehaviour {

	// The door of the next room that this door leads to, set by RoomManager.LinkExits
	public Transform linkedDoor;

	private void OnTriggerEnter(Collider col)
	{
		// Move the player just inside the linked door, towards its room's centre, so that door doesn't send them straight back
		if (col.tag == "Player" && linkedDoor != null)
		{
			// A door 10 from its room's centre lands the player 7.5 from the linked room's centre.
			col.transform.position = Vector3.Lerp(linkedDoor.position, linkedDoor.parent.position, 0.25f);
		}
	}
}
