using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows only the rooms visible from the camera's current zone.
/// </summary>
public class RoomController : MonoBehaviour
{
	//enums
	public enum CameraZones
	{
		AmyRoom,
		BathRoom,
		GrandPaRoom,
		Kitchen,
		HallwayBathroom,
		HallwayMain,
		ParentsRoom,
		LivingRoom,
		HouseEntrance
	}

	/// <summary>
	/// Documents the order of the rooms list: index 0 to 5 must be Amy's room, bathroom, grandpa's
	/// room, hallway, parents' room and house entrance.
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

	private void OnEnable ()
	{
		CameraTriggerZone.HideOtherObjects += this.HideRooms;
	}

	private void OnDisable ()
	{
		CameraTriggerZone.HideOtherObjects -= this.HideRooms;
	}

	/// <summary>
	/// Turns every room on, whatever the zone.
	/// </summary>
	public void ShowRooms ()
	{
		foreach (GameObject room in this.rooms) {
			room.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// The rooms list needs at least six entries or the table below throws; with more, the extra
	/// rooms are hidden because the array defaults to false.
	/// </summary>
	public void HideRooms (RoomController.CameraZones zone)
	{
		bool[] roomStatus = this.GetZoneConfiguration (zone);
		int i = 0;
		foreach (GameObject room in this.rooms)
			room.gameObject.SetActive (roomStatus [i++]);
	}

	/// <summary>
	/// One row per camera zone. The hallway is always on, and HallwayBathroom turns all six rooms
	/// on.
	/// </summary>
	private bool[] GetZoneConfiguration (RoomController.CameraZones zone)
	{
		bool[] roomStatus = new bool[this.rooms.Count];
		switch (zone) {
		case RoomController.CameraZones.AmyRoom:
			//amyRoom
			roomStatus [0] = true;
			//bathRoom
			roomStatus [1] = false;
			//grandpaRoom
			roomStatus [2] = false;
			//hallway
			roomStatus [3] = true;
			//parentsRoom
			roomStatus [4] = false;
			//houseEntrance
			roomStatus [5] = false;
			break;
		case RoomController.CameraZones.BathRoom:
			//amyRoom
			roomStatus [0] = false;
			//bathRoom
			roomStatus [1] = true;
			//grandpaRoom
			roomStatus [2] = false;
			//hallway
			roomStatus [3] = true;
			//parentsRoom
			roomStatus [4] = false;
			//houseEntrance
			roomStatus [5] = false;
			break;
		case RoomController.CameraZones.GrandPaRoom:
			//amyRoom
			roomStatus [0] = false;
			//bathRoom
			roomStatus [1] = true;
			//grandpaRoom
			roomStatus [2] = true;
			//hallway
			roomStatus [3] = true;
			//parentsRoom
			roomStatus [4] = false;
			//houseEntrance
			roomStatus [5] = false;
			break;
		case RoomController.CameraZones.Kitchen:
			//amyRoom
			roomStatus [0] = true;
			//bathRoom
			roomStatus [1] = false;
			//grandpaRoom
			roomStatus [2] = true;
			//hallway
			roomStatus [3] = true;
			//parentsRoom
			roomStatus [4] = false;
			//houseEntrance
			roomStatus [5] = true;
			break;
		case RoomController.CameraZones.HallwayBathroom:
			//amyRoom
			roomStatus [0] = true;
			//bathRoom
			roomStatus [1] = true;
			//grandpaRoom
			roomStatus [2] = true;
			//hallway
			roomStatus [3] = true;
			//parentsRoom
			roomStatus [4] = true;
			//houseEntrance
			roomStatus [5] = true;
			break;
		case RoomController.CameraZones.HallwayMain:
			//amyRoom
			roomStatus [0] = true;
			//bathRoom
			roomStatus [1] = false;
			//grandpaRoom
			roomStatus [2] = true;
			//hallway
			roomStatus [3] = true;
			//parentsRoom
			roomStatus [4] = true;
			//houseEntrance
			roomStatus [5] = true;
			break;
		case RoomController.CameraZones.ParentsRoom:
			//amyRoom
			roomStatus [0] = false;
			//bathRoom
			roomStatus [1] = false;
			//grandpaRoom
			roomStatus [2] = false;
			//hallway
			roomStatus [3] = true;
			//parentsRoom
			roomStatus [4] = true;
			//houseEntrance
			roomStatus [5] = false;
			break;
		case RoomController.CameraZones.LivingRoom:
			//amyRoom
			roomStatus [0] = false;
			//bathRoom
			roomStatus [1] = false;
			//grandpaRoom
			roomStatus [2] = false;
			//hallway
			roomStatus [3] = true;
			//parentsRoom
			roomStatus [4] = true;
			//houseEntrance
			roomStatus [5] = true;
			break;
		case RoomController.CameraZones.HouseEntrance:
			//amyRoom
			roomStatus [0] = true;
			//bathRoom
			roomStatus [1] = false;
			//grandpaRoom
			roomStatus [2] = false;
			//hallway
			roomStatus [3] = true;
			//parentsRoom
			roomStatus [4] = true;
			//houseEntrance
			roomStatus [5] = true;
			break;
		}
		return roomStatus;
	}
}
