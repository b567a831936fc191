/*
 * Shows and hides room objects to match the camera zone the player has entered. While enabled it
 * listens to CameraTriggerZone.HideOtherObjects. Each zone maps to a fixed on/off pattern over the
 * six Rooms slots, which is applied in list order to the rooms objects. ShowRooms turns every room
 * on regardless of zone.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomController : MonoBehaviour
{
	//enums
	public enum CameraZones
	{
		AmyRoom,
		BathRoom,
		GrandPaRoom,
		/// <summary>
		/// Kitchen, the two hallway zones and LivingRoom have no Rooms slot of their own; their
		/// patterns only choose which rooms stay visible.
		/// </summary>
		Kitchen,
		HallwayBathroom,
		HallwayMain,
		ParentsRoom,
		LivingRoom,
		HouseEntrance
	}

	/// <summary>
	/// Indexes the rooms list, which must hold Amy's room, bathroom, grandpa's room, hallway,
	/// parents' room and house entrance at index 0 to 5.
	/// </summary>
	private enum Rooms
	{
		AmyRoom,
		Bathroom,
		GrandPaRoom,
		Hallway,
		ParentsRoom,
		HouseEntrance
	}

	//list of room prefabs
	public List<GameObject> rooms;

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable means a disabled or destroyed controller no
	/// longer reacts to zone changes from the static event.
	/// </summary>
	private void OnEnable ()
	{
		CameraTriggerZone.HideOtherObjects += this.HideRooms;
	}

	private void OnDisable ()
	{
		CameraTriggerZone.HideOtherObjects -= this.HideRooms;
	}

	public void ShowRooms ()
	{
		foreach (GameObject room in this.rooms) {
			room.gameObject.SetActive (true);
		}
	}

	public void HideRooms (RoomController.CameraZones zone)
	{
		// The pattern has one entry per room, but the switch writes slots 0 to 5, so fewer than
		// six rooms throws IndexOutOfRangeException. With eight rooms, entries 6 and 7 keep their
		// default false, so those rooms are hidden in every zone.
		bool[] roomStatus = this.GetZoneConfiguration (zone);
		int i = 0;
		// i advances alongside the foreach, so room n takes roomStatus[n].
		foreach (GameObject room in this.rooms)
			room.gameObject.SetActive (roomStatus [i++]);
	}

	private bool[] GetZoneConfiguration (RoomController.CameraZones zone)
	{
		// Entries start false, so a zone value outside the switch cases hides every room.
		bool[] roomStatus = new bool[this.rooms.Count];
		switch (zone) {
		// For example, AmyRoom turns on slots 0 and 3 (Amy's room and hallway) and hides the other
		// four.
		case RoomController.CameraZones.AmyRoom:
			roomStatus [(int)Rooms.AmyRoom] = true;
			roomStatus [(int)Rooms.Bathroom] = false;
			roomStatus [(int)Rooms.GrandPaRoom] = false;
			// The hallway slot is turned on in every zone.
			roomStatus [(int)Rooms.Hallway] = true;
			roomStatus [(int)Rooms.ParentsRoom] = false;
			roomStatus [(int)Rooms.HouseEntrance] = false;
			break;
		case RoomController.CameraZones.BathRoom:
			roomStatus [(int)Rooms.AmyRoom] = false;
			roomStatus [(int)Rooms.Bathroom] = true;
			roomStatus [(int)Rooms.GrandPaRoom] = false;
			roomStatus [(int)Rooms.Hallway] = true;
			roomStatus [(int)Rooms.ParentsRoom] = false;
			roomStatus [(int)Rooms.HouseEntrance] = false;
			break;
		case RoomController.CameraZones.GrandPaRoom:
			roomStatus [(int)Rooms.AmyRoom] = false;
			roomStatus [(int)Rooms.Bathroom] = true;
			roomStatus [(int)Rooms.GrandPaRoom] = true;
			roomStatus [(int)Rooms.Hallway] = true;
			roomStatus [(int)Rooms.ParentsRoom] = false;
			roomStatus [(int)Rooms.HouseEntrance] = false;
			break;
		// Kitchen shows Amy's room, grandpa's room, the hallway and the entrance, and hides the
		// bathroom and the parents' room.
		case RoomController.CameraZones.Kitchen:
			roomStatus [(int)Rooms.AmyRoom] = true;
			roomStatus [(int)Rooms.Bathroom] = false;
			roomStatus [(int)Rooms.GrandPaRoom] = true;
			roomStatus [(int)Rooms.Hallway] = true;
			roomStatus [(int)Rooms.ParentsRoom] = false;
			roomStatus [(int)Rooms.HouseEntrance] = true;
			break;
		// HallwayBathroom is the only zone that shows all six rooms.
		case RoomController.CameraZones.HallwayBathroom:
			roomStatus [(int)Rooms.AmyRoom] = true;
			roomStatus [(int)Rooms.Bathroom] = true;
			roomStatus [(int)Rooms.GrandPaRoom] = true;
			roomStatus [(int)Rooms.Hallway] = true;
			roomStatus [(int)Rooms.ParentsRoom] = true;
			roomStatus [(int)Rooms.HouseEntrance] = true;
			break;
		// HallwayMain differs from HallwayBathroom only by hiding the bathroom.
		case RoomController.CameraZones.HallwayMain:
			roomStatus [(int)Rooms.AmyRoom] = true;
			roomStatus [(int)Rooms.Bathroom] = false;
			roomStatus [(int)Rooms.GrandPaRoom] = true;
			roomStatus [(int)Rooms.Hallway] = true;
			roomStatus [(int)Rooms.ParentsRoom] = true;
			roomStatus [(int)Rooms.HouseEntrance] = true;
			break;
		case RoomController.CameraZones.ParentsRoom:
			roomStatus [(int)Rooms.AmyRoom] = false;
			roomStatus [(int)Rooms.Bathroom] = false;
			roomStatus [(int)Rooms.GrandPaRoom] = false;
			roomStatus [(int)Rooms.Hallway] = true;
			roomStatus [(int)Rooms.ParentsRoom] = true;
			roomStatus [(int)Rooms.HouseEntrance] = false;
			break;
		case RoomController.CameraZones.LivingRoom:
			roomStatus [(int)Rooms.AmyRoom] = false;
			roomStatus [(int)Rooms.Bathroom] = false;
			roomStatus [(int)Rooms.GrandPaRoom] = false;
			roomStatus [(int)Rooms.Hallway] = true;
			roomStatus [(int)Rooms.ParentsRoom] = true;
			roomStatus [(int)Rooms.HouseEntrance] = true;
			break;
		case RoomController.CameraZones.HouseEntrance:
			roomStatus [(int)Rooms.AmyRoom] = true;
			roomStatus [(int)Rooms.Bathroom] = false;
			roomStatus [(int)Rooms.GrandPaRoom] = false;
			roomStatus [(int)Rooms.Hallway] = true;
			roomStatus [(int)Rooms.ParentsRoom] = true;
			roomStatus [(int)Rooms.HouseEntrance] = true;
			break;
		}
		return roomStatus;
	}
}
