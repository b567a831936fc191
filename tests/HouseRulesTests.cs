/*
 * Plays the house through HouseTest's typed commands and checks the edge rules the jobs rely on:
 * sounds that are refused or held back while playing, hints chosen per family member and per open
 * objective, how a subtitled talk types, times and switches cameras, talks with odd lines or
 * states, and the Home key and scene buttons. HouseTest's constructor starts the house after
 * EngineTest has reset the engine, so each test begins from the same scene. The played sounds and
 * the log are read straight from EngineHost.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Characters = GameController.Characters;

/// <summary>
/// The rules and error paths that the jobs rest on, in the example's house.
/// </summary>
public class HouseRulesTests : HouseTest {

	[Fact]
	public void EffectsPlayByTrackOrNameAndASingleEffectIsNotRestartedWhilePlaying() {
		AudioManager audio = AudioManager.Instance;
		// Both the track value and the name are met with the warning. The count is of whole log
		// lines equal to it, so two calls give 2.
		audio.PlayAudio((AudioManager.AudioTracks)40);
		audio.PlayAudio("Thunder");
		Assert.Equal(2, EngineHost.Log.Count(line => line == "Warning: The selected audio is not included on the audio manager"));
		audio.PlayAudio("Rain");
		Assert.Equal(1, Played("Rain"));
		// The third argument asks for a single effect: the second call comes while the first still
		// plays, so Door_Locked is counted once.
		audio.PlayAudio(AudioManager.AudioTracks.Door_Locked, false, true);
		audio.PlayAudio(AudioManager.AudioTracks.Door_Locked, false, true);
		Assert.Equal(1, Played("Door_Locked"));
		// After 1.1 seconds the test expects the first Door_Locked to have ended, so the single
		// call plays again. The plain call after it also plays, giving 3.
		EngineHost.Wait(1.1f);
		audio.PlayAudio(AudioManager.AudioTracks.Door_Locked, false, true);
		audio.PlayAudio(AudioManager.AudioTracks.Door_Locked);
		Assert.Equal(3, Played("Door_Locked"));
	}

	[Fact]
	public void HintsFitTheFamilyMemberOrTheObjectAskedWhileTheirObjectiveIsOpen() {
		// Grandpa's hint has a question whose key has no text: the question is empty.
		Assert.Equal(new[] { "", "Push that old chair under it, little one." }, Ask(Characters.GrandPa, "ccg_character_GrandPa"));
		// The mother's hint yields only Amy's question and no hint line. Asked of the drawer, Amy
		// gets the same question.
		Assert.Equal(new[] { "Humm...", "" }, Ask(Characters.Mother, "ccg_character_mother"));
		Assert.Equal("Humm...", Ask(Characters.Amy, "Drawer")[0]);
		// Asked of an object, a hint without a line of the family member's own gives Amy's.
		HintController.Instance.hints.RemoveAll(hint => hint.HintFather != "");
		Assert.Equal(new[] { "", "It's too high. I can't reach it." }, Ask(Characters.Father, "Picture"));
		// Finishing the picture's interaction closes its objective, so its hint no longer fits and
		// the father gets only the question.
		Thing("Picture").GetComponent<ObjectInteraction>().InteractionFinish();
		Assert.Equal("Humm...", Ask(Characters.Father, "ccg_character_father")[0]);
	}

	/// <summary>
	/// Index 0 is Amy's text and index 1 the hint's, both read from DialogPanelController's
	/// statics. The hint is hidden afterwards so the next Ask starts with none open.
	/// </summary>
	private static string[] Ask(Characters who, string caller) {
		HintController.Instance.ShowHint(who, Thing(caller).GetComponent<ObjectInteraction>());
		string[] said = { DialogPanelController._AmyText.text, DialogPanelController._HintText.text };
		HintController.Instance.HideHint();
		return said;
	}

	[Fact]
	public void ASubtitledTalkTypesItsLinesInTheirColourAndSizeAndTimesOne() {
		Dialog dialog = Thing("SubtitledTalk").GetComponent<Dialog>();
		int finished = 0;
		// Counts OnDialogFinish events: 1 after the normal end, 2 after the forced finish.
		dialog.OnDialogFinish += () => finished++;
		Text subtitle = SubtitlesController.Instance.textComponent;
		// Amy walks to the hallway first. Straight after DialogStart the first line has not
		// finished typing.
		Play("click HallwayFloor", "wait 4", "call SubtitledTalk DialogStart 1");
		Assert.NotEqual("There you are, Amy! Come here.", subtitle.text);
		// Return while the first line types shows it whole; it doesn't skip it.
		Play("key Return");
		Assert.Equal("There you are, Amy! Come here.", subtitle.text);
		Assert.Equal(24, subtitle.fontSize);
		Assert.Equal(ConversationController.Instance.fatherDialogColor, subtitle.color);
		Assert.Equal("HallCamera", Viewing);
		// Return moves on to Amy's line, which is fully typed within a second and shown in her
		// colour.
		Play("key Return", "wait 1");
		Assert.Equal("I found Grandpa's picture!", subtitle.text);
		Assert.Equal(ConversationController.Instance.amyDialogColor, subtitle.color);
		// Amy's line is timed: 2.5 seconds later the talk moves on by itself, with a smaller font
		// and the close camera.
		Play("wait 2.5");
		Assert.Equal("That's your grandma and me, long ago.", subtitle.text);
		Assert.Equal(20, subtitle.fontSize);
		Assert.Equal("CloseCamera", Viewing);
		// Two more Returns end the talk, which hides the subtitle and gives the view back to the
		// hallway camera.
		Play("wait 1", "key Return", "wait 1", "key Return");
		Assert.Equal(1, finished);
		Assert.False(subtitle.gameObject.activeInHierarchy);
		Assert.Equal("HallwayCamera", Viewing);
		// Finished by force on its timed line, the talk doesn't finish again when the time is up.
		Play("call SubtitledTalk DialogStart 1", "key Return", "key Return", "call SubtitledTalk DialogForcedFinish", "wait 3");
		Assert.Equal(2, finished);
		// A state tried out puts Amy on its mark, and back where she stood once it is left.
		Play("click HallwayFloor", "wait 3");
		Vector3 stood = Amy;
		Play("call Hall ActivateTest");
		Near(new Vector3(3, 0, -3.2f), Amy);
		Play("call Hall DeactivateTest");
		Near(stood, Amy);
	}

	[Fact]
	public void ALineThatSkipsTheTimeAfterATimedOneWaitsForReturn() {
		GameObject talk = EngineHost.CreatePrefab("TimedThenSkipped");
		talk.AddComponent<Dialog>().file = "TimedThenSkipped";
		((GameObject)Object.Instantiate(talk)).GetComponent<Dialog>().DialogStart(1);
		Play("wait 3", "key Return", "wait 2");
		Assert.True(Shown("Can I keep this photo?"));
	}

	[Fact]
	public void ALineOfAStateTheTalkLacksIsLoggedAndTheTalkGoesOn() {
		// The prefab has a single "Hall" state whose father and camera marks are its own
		// transform. The log must then mention talk_grandpa_1, and the talk still reaches the line
		// after it.
		GameObject talk = EngineHost.CreatePrefab("HallOnly");
		talk.AddComponent<Dialog>().file = "FamilyTalk";
		GameObject hall = new GameObject("Hall");
		hall.transform.SetParent(talk.transform);
		DialogState state = hall.AddComponent<DialogState>();
		state.stateName = "Hall";
		state.fatherPosition = hall.transform;
		state.cameraPosition = hall.transform;
		hall.AddComponent<Camera>().enabled = false;
		((GameObject)Object.Instantiate(talk)).GetComponent<Dialog>().DialogStart(0);
		Play("wait 1", "press DialogButton", "wait 2.5");
		Assert.True(Logged("talk_grandpa_1"));
		Assert.True(Shown("That's your grandma and me, long ago."));
	}

	[Fact]
	public void HomeLeadsBackToTheStartScreenOnceACutsceneHasEnabledItAndSceneButtonsLoadTheirLevel() {
		// Before any cutscene, Home leaves the scene on House.
		Play("key Home");
		Assert.Equal("House", Scenes.Current);
		Continue(GameController.GameStates.Stage_1);
		// After the family talk is played through from a Stage_1 save, Home leads to StartScreen.
		Play("click HallwayFloor", "wait 4", "click FamilyTalkZone", "wait 3", "press DialogButton", "wait 2.5", "press DialogButton", "press DialogButton", "wait 1.5", "key Return", "key Return", "key Home");
		Assert.Equal("StartScreen", Scenes.Current);
		Play("call ChangeScene MainMenuScene");
		Assert.Equal("MainMenu", Scenes.Current);
	}
}
