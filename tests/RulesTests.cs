/*
 * Builds small scenes of bare components through EngineTest.Scene and drives them directly with
 * key presses, engine steps and method calls. These pin down the rules the house jobs rely on: how
 * key bindings are replaced and removed, how the spline walker moves, which rooms show from each
 * camera zone, unlock triggers, the order in which quest objectives complete, and which stage
 * behaviour an element takes. Each test owns its scene, because EngineTest resets the static
 * engine state first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, each in a small scene of its own.
/// </summary>
public class RulesTests : EngineTest {

	/// <summary>
	/// Counts its Run calls. Two instances give delegates for the same method on different targets.
	/// </summary>
	private class Counter {
		public int runs;
		public void Run() { runs++; }
	}

	[Fact]
	public void KeyBindingsAreReplacedAndUnboundOnlyByTheirOwnAction() {
		KeyboardInteractionHandler keys = null;
		Scene(() => keys = Add<KeyboardInteractionHandler>("Keys"));
		Counter first = new Counter();
		Counter second = new Counter();
		// Binding A again replaces the first action rather than adding to it.
		keys.SetKeyBinding(KeyCode.A, first.Run);
		keys.SetKeyBinding(KeyCode.A, second.Run);
		EngineHost.PressKey(KeyCode.A);
		Assert.Equal(0, first.runs);
		Assert.Equal(1, second.runs);
		// The same method of another object leaves the binding; the same method of the same object,
		// as a new delegate, removes it.
		keys.DeleteKeyBinding(KeyCode.A, first.Run);
		EngineHost.PressKey(KeyCode.A);
		Assert.Equal(2, second.runs);
		keys.DeleteKeyBinding(KeyCode.A, new Action(second.Run));
		EngineHost.PressKey(KeyCode.A);
		Assert.Equal(2, second.runs);
	}

	[Fact]
	public void AKeyActionMayUnbindItselfAndBindAnotherKeyWhileKeysRun() {
		KeyboardInteractionHandler keys = null;
		Scene(() => keys = Add<KeyboardInteractionHandler>("Keys"));
		Counter other = new Counter();
		int runs = 0;
		Action once = null;
		// The action removes its own Escape binding and binds Return while keys are being handled.
		// A second Escape then does nothing, Return runs once, and nothing mentioning Error is
		// logged.
		once = () => {
			runs++;
			keys.DeleteKeyBinding(KeyCode.Escape, once);
			keys.SetKeyBinding(KeyCode.Return, other.Run);
		};
		keys.SetKeyBinding(KeyCode.Escape, once);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.PressKey(KeyCode.Return);
		Assert.Equal(1, runs);
		Assert.Equal(1, other.runs);
		Assert.False(Logged("Error"));
	}

	[Fact]
	public void SplineWalkerMovesAlongItsCurveWithProgressHeldBetweenZeroAndOne() {
		SplineWalker walker = null;
		Scene(() => {
			BezierCurve curve = Add<BezierCurve>("Curve");
			curve.transform.position = new Vector3(0, 2, 0);
			curve.points = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0) };
			walker = Add<SplineWalker>("Camera");
			walker.spline = curve;
		});
		// The curve runs straight from x 0 to 3, raised to y 2. The expected points fit progress
		// += first/second, clamped to 0..1: 1/5 gives 0.2 and x 0.6, +10 gives 1 and x 3, -0.5
		// gives 0.5 and x 1.5, and -10 gives 0 and x 0.
		walker.Move(1f, 5f);
		Near(new Vector3(0.6f, 2, 0), walker.transform.position);
		walker.Move(10f, 1f);
		Near(new Vector3(3, 2, 0), walker.transform.position);
		walker.Move(-0.5f, 1f);
		Near(new Vector3(1.5f, 2, 0), walker.transform.position);
		walker.Move(-10f, 1f);
		Near(new Vector3(0, 2, 0), walker.transform.position);
	}

	[Fact]
	public void RoomControllerShowsTheRoomsSeenFromEachZone() {
		RoomController controller = null;
		CameraTriggerZone zone = null;
		Scene(() => {
			controller = Add<RoomController>("Rooms");
			for (int i = 0; i < 7; i++) {
				controller.rooms.Add(new GameObject("Room" + i));
			}
			zone = Add<CameraTriggerZone>("Zone");
			zone.roomCamera = Add<Camera>("ZoneCamera");
		});
		// Each string lists the seven rooms in order, 1 where active. Every zone activation must
		// leave exactly that pattern and make the zone's camera main.
		Dictionary<RoomController.CameraZones, string> table = new Dictionary<RoomController.CameraZones, string> {
			{ RoomController.CameraZones.AmyRoom, "1001000" },
			{ RoomController.CameraZones.BathRoom, "0101000" },
			{ RoomController.CameraZones.GrandPaRoom, "0111000" },
			{ RoomController.CameraZones.Kitchen, "1011010" },
			{ RoomController.CameraZones.HallwayBathroom, "1111110" },
			{ RoomController.CameraZones.HallwayMain, "1011110" },
			{ RoomController.CameraZones.ParentsRoom, "0001100" },
			{ RoomController.CameraZones.LivingRoom, "0001110" },
			{ RoomController.CameraZones.HouseEntrance, "1001110" }
		};
		foreach (KeyValuePair<RoomController.CameraZones, string> row in table) {
			zone.zoneIdentification = row.Key;
			zone.ActivateZone();
			Assert.Equal(row.Value, string.Concat(controller.rooms.Select(room => room.activeSelf ? "1" : "0")));
			Assert.Same(zone.roomCamera, Camera.main);
		}
	}

	[Fact]
	public void UnlockTriggerUnlocksWithItsKeyOnlyWhileUnlockedAndItsExitRelocks() {
		UnlockObjects trigger = null;
		GameElement target = null;
		BoxCollider key = null;
		BoxCollider stranger = null;
		Scene(() => {
			trigger = Add<UnlockObjects>("Trigger");
			trigger.gameObject.AddComponent<BoxCollider>().isTrigger = true;
			target = Add<GameElement>("Target");
			target.locked = true;
			trigger.objectsToUnlock.Add(target);
			key = Add<BoxCollider>("Key");
			key.transform.position = new Vector3(5, 0, 0);
			trigger.keyObject = key.gameObject;
			stranger = Add<BoxCollider>("Stranger");
			stranger.transform.position = new Vector3(-5, 0, 0);
		});
		// A stranger in the trigger leaves the target locked.
		stranger.transform.position = Vector3.zero;
		EngineHost.Step();
		Assert.True(target.locked);
		// With the trigger unlocked, the key entering and then leaving ends with the target locked
		// again.
		key.transform.position = Vector3.zero;
		EngineHost.Step();
		key.transform.position = new Vector3(5, 0, 0);
		EngineHost.Step();
		Assert.True(target.locked);
		// With the trigger locked, the key entering leaves the target locked. Leaving relocks a
		// target unlocked by hand even so.
		trigger.locked = true;
		key.transform.position = Vector3.zero;
		EngineHost.Step();
		Assert.True(target.locked);
		target.locked = false;
		key.transform.position = new Vector3(5, 0, 0);
		EngineHost.Step();
		Assert.True(target.locked);
	}

	[Fact]
	public void AnObjectiveWaitsForItsDependenciesAndTheLastOneMovesTheStageOn() {
		GameController game = null;
		ObjectInteraction first = null;
		ObjectInteraction second = null;
		QuestObjective waiting = null;
		Scene(() => {
			GameObject managers = new GameObject("Managers");
			managers.AddComponent<KeyboardInteractionHandler>();
			managers.AddComponent<PhotoAlbumController>();
			managers.AddComponent<InventoryManagement>();
			game = Add<GameController>("Game");
			Quest quest = Add<Quest>("Quest");
			quest.nextState = GameController.GameStates.Stage_1;
			first = Add<ObjectInteraction>("First");
			second = Add<ObjectInteraction>("Second");
			QuestObjective done = Objective(quest, first);
			waiting = Objective(quest, second);
			waiting.dependsOf.Add(done);
		});
		// A step lets the objectives set up. The dependent one is not ready yet.
		EngineHost.Step();
		Assert.False(waiting.readyToBeCompleted);
		// Finishing second before its dependency completes nothing.
		second.InteractionFinish();
		Assert.Empty(GameController.CompletedObjectives);
		// Completing first makes waiting ready, but the stage stays Introduction.
		first.InteractionFinish();
		Assert.True(waiting.readyToBeCompleted);
		Assert.Equal(GameController.GameStates.Introduction, game.current);
		// Now second completes as well, and finishing first again does not count twice. Two
		// completions move the stage and the element's state to Stage_1 and deactivate the quest.
		second.InteractionFinish();
		first.InteractionFinish();
		Assert.Equal(2, GameController.CompletedObjectives.Count);
		Assert.Equal(GameController.GameStates.Stage_1, game.current);
		Assert.Equal(GameController.GameStates.Stage_1, first.currentState);
		Assert.False(waiting.quest.isActive);
	}

	[Fact]
	public void AnElementTakesTheBehaviourOfItsStageOrOfTheObjectiveItWaitedOn() {
		GameController game = null;
		ObjectInteraction door = null;
		QuestObjective objective = null;
		QuestObjective other = null;
		GameStateBehavior waited = null;
		Scene(() => {
			game = Add<GameController>("Game");
			objective = Add<QuestObjective>("Objective");
			objective.gameObject.SetActive(false);
			other = Add<QuestObjective>("Other");
			other.gameObject.SetActive(false);
			door = Add<ObjectInteraction>("Door");
			// The door gets three behaviours. Introduction waiting on the objective is unlocked,
			// while Introduction alone and Stage_1 alone are locked.
			waited = Behaviour(door, GameController.GameStates.Introduction, objective, false);
			Behaviour(door, GameController.GameStates.Introduction, null, true);
			Behaviour(door, GameController.GameStates.Stage_1, null, true);
		});
		// After a step, the Introduction behaviour without an objective applies, so the door is
		// locked.
		EngineHost.Step();
		Assert.True(door.locked);
		// Completing the awaited objective selects its behaviour and unlocks the door.
		door.DependencyCompleted(objective);
		Assert.Same(waited, door.currentBehavior);
		Assert.False(door.locked);
		// An objective that no behaviour waits on leaves none current.
		door.DependencyCompleted(other);
		Assert.Null(door.currentBehavior);
		game.UpdateGameState(GameController.GameStates.Stage_1);
		Assert.Equal(GameController.GameStates.Stage_1, door.currentBehavior.gameState);
		Assert.True(door.locked);
		// No behaviour for the stage: none is current, and the lock stays as it was.
		game.UpdateGameState(GameController.GameStates.Stage_2);
		Assert.Null(door.currentBehavior);
		Assert.True(door.locked);
	}

	private static QuestObjective Objective(Quest quest, GameElement target) {
		// The objective is added on the quest's own object, so one quest holds several objectives
		// as components.
		QuestObjective objective = quest.gameObject.AddComponent<QuestObjective>();
		objective.quest = quest;
		objective.actionObject = target;
		return objective;
	}

	private static GameStateBehavior Behaviour(GameElement element, GameController.GameStates stage, QuestObjective needed, bool locked) {
		// With needed null, the behaviour is picked by its stage alone, as the first step of the
		// test shows.
		GameStateBehavior behaviour = element.gameObject.AddComponent<GameStateBehavior>();
		behaviour.gameState = stage;
		behaviour.objectiveNeeded = needed;
		behaviour.locked = locked;
		return behaviour;
	}
}
