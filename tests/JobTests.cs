/*
 * Plays each job of PLAN.md end to end in the house with typed player commands (clicks, presses,
 * keys, waits and drags), then checks what a player sees and hears. The checks cover the stage,
 * the main camera's name, Amy's position, prompts, shown texts, album contents and how often each
 * clip played. Most tests open with a click on the hallway floor and a four-second wait, which
 * brings Amy from her room into the hallway. Job09 and Job14 first continue a saved game from the
 * start screen. Sound counts are totals since the engine reset, so a count includes sounds played
 * earlier in the same test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using States = GameController.GameStates;

/// <summary>
/// One test a job of PLAN.md, each played in the example's house as a player would.
/// </summary>
public class JobTests : HouseTest {

	[Fact]
	public void Job01_ObjectivesCompleteTheQuestAndTheNewStageReachesTheElements() {
		// Storing the teddy, moving the chair under the picture and opening the picture meet the
		// introduction's objectives.
		Play("click HallwayFloor", "wait 4", "press Teddy", "wait 1.5", "press PickupButton", "wait 1");
		Play("press Chair", "click Chair(Clone)", "wait 3", "press Picture");
		// The stage stays Introduction while the picture is open and changes only once Escape
		// leaves it.
		Assert.Equal(States.Introduction, Stage);
		Play("key Escape");
		Assert.Equal(States.Stage_1, Stage);
		// From Stage_1 the bathroom door stands half open, and the family's talk waits in the hall.
		Play("press BathroomDoor");
		// Pressing the door plays neither the locked nor the open sound, which is how the
		// half-open door shows.
		Assert.Equal(0, Played("Door_Locked"));
		Assert.Equal(0, Played("Door_Open"));
		Play("key Escape", "click FamilyTalkZone", "wait 3");
		Assert.True(Shown("There you are, Amy! Come here."));
	}

	[Fact]
	public void Job02_ClickingTheFloorWalksAmyIntoTheNextRoomWhoseCameraTakesOver() {
		// At start Amy's room camera is main, and the grandpa is prompted from there.
		Assert.Equal("AmyRoomCamera", Viewing);
		Assert.True(Prompted("ccg_character_GrandPa"));
		Play("click HallwayFloor", "wait 4");
		// Amy ends near (5.5, 0, 0), checked within 0.2, and AmyLight follows her three units
		// above.
		Near(new Vector3(5.5f, 0, 0), Amy, 0.2f);
		Near(new Vector3(Amy.x, 3, Amy.z), Thing("AmyLight").transform.position);
		Assert.Equal("HallwayCamera", Viewing);
		// Hallway art is shown by room: the grandpa's room is active and the bathroom is not.
		Assert.True(Thing("GrandPaRoomArt").activeSelf);
		Assert.False(Thing("BathroomArt").activeSelf);
		Assert.True(Prompted("Drawer"));
		Assert.False(Prompted("ccg_character_GrandPa"));
		// A click on the father walks her to him on the floor.
		Play("click ccg_character_father", "wait 3");
		// Her height is checked to two decimal places.
		Assert.Equal(0, Amy.y, 2);
	}

	[Fact]
	public void Job03_APromptOpensItsObjectWithItsChildrenAndReturnOrBackLeavesIt() {
		Play("click HallwayFloor", "wait 4", "press Drawer", "wait 2");
		// Opening the drawer walks Amy to DrawerSpot, switches to its camera, shows Back and
		// prompts its child PhotoA instead of Teddy.
		Near(Thing("DrawerSpot").transform.position, Amy, 0.2f);
		Assert.Equal("DrawerCamera", Viewing);
		Assert.True(Shown("Back"));
		Assert.True(Prompted("PhotoA"));
		Assert.False(Prompted("Teddy"));
		// While she is busy with the drawer, a click doesn't walk her.
		Play("click Drawer", "wait 1");
		Near(Thing("DrawerSpot").transform.position, Amy, 0.2f);
		// Return leaves the drawer. Drawer_Close plays once, the hallway camera returns, Back
		// hides, PhotoA loses its prompt and Teddy gets one again.
		Play("key Return", "wait 1.5");
		Assert.Equal(1, Played("Drawer_Close"));
		Assert.Equal("HallwayCamera", Viewing);
		Assert.False(Shown("Back"));
		Assert.False(Prompted("PhotoA"));
		Assert.True(Prompted("Teddy"));
		// The chair also shows Back. BackButton leaves it as Return does, and the chair is
		// prompted again.
		Play("click HallwayFloor", "wait 1", "press Chair");
		Assert.True(Shown("Back"));
		Play("press BackButton");
		Assert.False(Shown("Back"));
		Assert.True(Prompted("Chair"));
	}

	[Fact]
	public void Job04_DoorsCarryAmyAcrossBothWaysAndALockedOneSaysSo() {
		// Amy first walks to the hall side of the door. Pressing it counts one Door_Open, and the
		// clip's event adds a second later.
		Play("click HallwayFloor", "wait 4", "click DoorHallSide", "wait 2", "press ParentsDoor");
		Assert.Equal(1, Played("Door_Open"));
		// While the door carries her across, every zone stands still.
		Assert.DoesNotContain(Commands.All<CameraTriggerZone>(), zone => zone._active);
		// The click during the door's animation is ignored.
		Play("click HallwayFloor", "wait 2");
		// After the crossing Amy stands at DoorRoomSide under the parents' room camera, and
		// Door_Close has played once.
		Near(Thing("DoorRoomSide").transform.position, Amy);
		Assert.Equal("ParentsRoomCamera", Viewing);
		Assert.Equal(1, Played("Door_Close"));
		// The open clip's own event plays the door's sound once more.
		Assert.Equal(2, Played("Door_Open"));
		// The back door returns her to DoorHallSide and the hallway camera.
		Play("press ParentsDoorBack", "wait 2");
		Near(Thing("DoorHallSide").transform.position, Amy);
		Assert.Equal("HallwayCamera", Viewing);
		// The bathroom is locked: Door_Locked plays once, and the camera stays on the hallway.
		Play("click HallwayFloor", "wait 2", "press BathroomDoor");
		Assert.Equal(1, Played("Door_Locked"));
		Assert.Equal("HallwayCamera", Viewing);
	}

	[Fact]
	public void Job05_AnItemIsLiftedToTheCameraTurnedPutBackAndStored() {
		Play("click HallwayFloor", "wait 4", "press Teddy", "wait 1.5");
		Transform teddy = Thing("Teddy").transform;
		Transform camera = Camera.main.transform;
		// The lifted item sits 1.5 units straight in front of the main camera, with depth of field
		// focused on it.
		Near(camera.position + camera.forward * 1.5f, teddy.position);
		Assert.True(Shown("Teddy bear"));
		Assert.True(Prompted("TeddyTag"));
		Assert.Same(teddy, Camera.main.GetComponent<DepthOfFieldDeprecated>().objectFocus);
		Quaternion held = teddy.rotation;
		// Dragged 40 pixels, it turns by 4 degrees, once.
		Play("click Teddy", "drag 40 0");
		// The angle between two rotations is 2·acos(dot) in degrees, compared to 0 decimals. A
		// 40-pixel drag gives 4°, that is 0.1° per pixel.
		Assert.Equal(4, 2 * System.Math.Acos(Quaternion.Dot(held, teddy.rotation)) * 180 / System.Math.PI, 0);
		Play("key Escape", "wait 1.5");
		// Escape puts it back at (4, 0.3, -1.2) at unit scale, and its label and tag prompt go
		// away.
		Near(new Vector3(4, 0.3f, -1.2f), teddy.position);
		Near(Vector3.one, teddy.localScale);
		Assert.False(Shown("Teddy bear"));
		Assert.False(Prompted("TeddyTag"));
		// Put back, it is not stored by Return; put back while still rising, its section stays hidden.
		Play("key Return", "press Teddy", "wait 0.3", "key Escape", "wait 2");
		Assert.Equal(0, Played("Store_Inventory"));
		Assert.False(Prompted("TeddyTag"));
		// Lifted again, its section is prompted by the one prompt it had; stored, the view is sharp.
		Play("press Teddy", "wait 1.5");
		Assert.True(Prompted("TeddyTag"));
		// Exactly one SpriteController in the scene points at TeddyTag, so a second lift adds no
		// prompt.
		Assert.Single(EngineHost.SceneObjects, go => go.GetComponent<SpriteController>() != null && go.GetComponent<SpriteController>().linkedObjectTransform == Thing("TeddyTag").transform);
		Play("press PickupButton", "wait 1");
		// Storing turns depth of field off, plays Store_Inventory once and hides the teddy. The
		// drawer, not the teddy, is then prompted.
		Assert.False(Camera.main.GetComponent<DepthOfFieldDeprecated>().enabled);
		Assert.Equal(1, Played("Store_Inventory"));
		Assert.False(teddy.gameObject.activeInHierarchy);
		Assert.False(Shown("Keep it"));
		Assert.False(Prompted("Teddy"));
		Assert.True(Prompted("Drawer"));
	}

	[Fact]
	public void Job06_IOpensAndClosesTheInventoryWithTheStoredItem() {
		Play("click HallwayFloor", "wait 4", "press Teddy", "wait 1.5", "press PickupButton", "key I");
		// Open state is read from the inventory animator's isOpen bool, and the Album label hides
		// while the inventory is open.
		Assert.True(Commands.All<InventoryManagement>().Single().animatorComponent.GetBool("isOpen"));
		Assert.False(Shown("Album"));
		Assert.Equal("Teddy bear", Commands.All<Item>().Single().text.GetComponent<Text>().text);
		Play("key I");
		Assert.False(Commands.All<InventoryManagement>().Single().animatorComponent.GetBool("isOpen"));
		Assert.True(Shown("Album"));
		Assert.Equal(2, Played("Click"));
	}

	[Fact]
	public void Job07_AFiledPhotoIsInTheAlbumThatAOpensAndEscapeOrReturnCloses() {
		// Filing PhotoA from the drawer opens the album with "A". AlbumShows concatenates the type
		// of every PhotoImage shown.
		Play("click HallwayFloor", "wait 4", "press Drawer", "wait 2", "press PhotoA", "wait 1.5", "key Return", "wait 1.5");
		Assert.Equal("A", AlbumShows());
		Play("key Escape");
		// Escape closes the album, and the A key opens it again.
		Assert.Equal("", AlbumShows());
		Play("key A");
		Assert.Equal("A", AlbumShows());
		// A photo's slot shows it large until the large photo is pressed.
		Play("press PhotoA");
		Assert.True(Thing("PhotoALarge").activeInHierarchy);
		Play("press PhotoALarge");
		Assert.False(Thing("PhotoALarge").activeInHierarchy);
		Play("key Return");
		Assert.Equal("", AlbumShows());
		Assert.True(Shown("Album"));
		// Two album openings are counted and one photo sticking.
		Assert.Equal(2, Played("Album_Open"));
		Assert.Equal(1, Played("Album_Stick"));
	}

	[Fact]
	public void Job08_ALockedDoorAndTheFatherGiveLocalizedHintsThatCloseOnAKey() {
		Play("click HallwayFloor", "wait 4", "press BathroomDoor");
		// The locked door's hint is shown in English until Escape.
		Assert.True(Shown("It's locked. Maybe Dad knows why."));
		Play("key Escape");
		Assert.False(Shown("It's locked. Maybe Dad knows why."));
		// The father answers Amy's question. Return closes the pair, and the father stays
		// prompted.
		Play("press ccg_character_father");
		Assert.True(Shown("Dad, why is the bathroom locked?"));
		Assert.True(Shown("Ask me later, sweetie. Have you seen Grandpa's picture up there?"));
		Play("key Return");
		Assert.False(Shown("Ask me later, sweetie. Have you seen Grandpa's picture up there?"));
		Assert.True(Prompted("ccg_character_father"));
	}

	[Fact]
	public void Job09_TheCutscenePlaysItsLinesThenGivesControlBackAndMovesTheQuestOn() {
		// Continuing at Stage_1 makes the family talk available in the hall.
		Continue(States.Stage_1);
		Play("click HallwayFloor", "wait 4", "click FamilyTalkZone", "wait 3");
		// The Album label hides during the cutscene, and the father stands on FatherMark.
		Assert.False(Shown("Album"));
		Assert.True(Shown("There you are, Amy! Come here."));
		Assert.Equal("HallCamera", Viewing);
		Near(Thing("FatherMark").transform.position, Thing("ccg_character_father").transform.position);
		Assert.Equal(1, Played("Dad_Welcome"));
		Play("press DialogButton");
		Assert.True(Shown("I found Grandpa's picture!"));
		Assert.Equal(1, Played("Amy_Talk_1"));
		// While she talks, Amy's skinned mesh material has its main texture offset x at 0.5.
		Assert.Equal(0.5f, ClickManager.Player.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.GetTextureOffset("_MainTex").x);
		// A timed line moves on by itself.
		Play("wait 2.5");
		Assert.True(Shown("That's your grandma and me, long ago."));
		Assert.Equal("CloseCamera", Viewing);
		Assert.Equal(1, Played("Rain"));
		// The last two presses end the talk. After 1.5 seconds control is back on the hallway
		// camera at Stage_2, and a "Keep it" prompt files photo B on Return.
		Play("press DialogButton", "press DialogButton", "wait 1.5");
		Assert.True(Shown("Album"));
		Assert.Equal("HallwayCamera", Viewing);
		Assert.Equal(States.Stage_2, Stage);
		Assert.True(Shown("Keep it"));
		Play("key Return");
		Assert.Equal("B", AlbumShows());
	}

	[Fact]
	public void Job10_MusicPlaysAndMuteSilencesEverythingThenRestoresTheVolumesSet() {
		AudioSource music = Thing("Music").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal("Main_Theme", music.clip.name);
		// Volumes are set by calling AudioManager by name.
		Play("call AudioManager SetMusicVolume 0.7", "call AudioManager SetSFXVolume 0.3");
		Play("click HallwayFloor", "wait 4", "press BathroomDoor", "key Escape");
		Assert.Equal(1, Played("Door_Locked"));
		AudioSource[] effects = Thing("AudioManager").GetComponents<AudioSource>();
		// Each effect is read at its track's number as index among AudioManager's AudioSources,
		// and it takes the effects volume set, 0.3.
		Assert.Equal(0.3f, effects[(int)AudioManager.AudioTracks.Door_Locked].volume);
		// While muted, the music and every effect source are at 0, including an effect played
		// after the mute.
		Play("call AudioManager Mute true", "press BathroomDoor", "key Escape");
		Assert.Equal(0f, music.volume);
		Assert.All(effects, effect => Assert.Equal(0f, effect.volume));
		// Unmuting restores the volumes set, not those of the last effects played.
		Play("call AudioManager Mute false");
		Assert.Equal(0.7f, music.volume);
		Assert.All(effects, effect => Assert.Equal(0.3f, effect.volume));
	}

	[Fact]
	public void Job11_AChangeOfLanguageRewritesTheLabelsAndTheTexts() {
		Assert.True(Shown("Album"));
		// Switching to Spanish rewrites labels already shown and texts shown afterwards.
		Play("call LocalizationManager ChangeLanguage Spanish");
		Assert.True(Shown("Álbum"));
		Assert.True(Shown("Inicio"));
		Assert.False(Shown("Album"));
		Play("click HallwayFloor", "wait 4", "press BathroomDoor");
		Assert.True(Shown("Está cerrada. Quizás papá sabe por qué."));
	}

	[Fact]
	public void Job12_TheChairWalksToTheGhostPlaceClickedAndTheInteractionEnds() {
		Play("click HallwayFloor", "wait 4", "press Chair");
		// Pressing the chair spawns ghost places tagged Position, and the first found sits on
		// UnderThePicture.
		GameObject ghost = GameObject.FindGameObjectWithTag("Position");
		Near(Thing("UnderThePicture").transform.position, ghost.transform.position);
		// Clicking the ghost clone plays Chair_Move once. Three seconds later the chair stands at
		// (6.5, 0.5, 1.8), the ghosts and Back are gone, and no Chair_Move source is still
		// playing.
		Play("click Chair(Clone)");
		Assert.Equal(1, Played("Chair_Move"));
		Play("wait 3");
		Near(new Vector3(6.5f, 0.5f, 1.8f), Thing("Chair").transform.position);
		Assert.Null(GameObject.FindGameObjectWithTag("Position"));
		Assert.False(Shown("Back"));
		Assert.DoesNotContain(Thing("AudioManager").GetComponents<AudioSource>(), source => source.isPlaying && source.clip.name == "Chair_Move");
		// Back at the chair, the only ghost is its old corner: the place it stands on is not offered.
		Play("press Chair");
		Near(new Vector3(7.5f, 0.5f, -1.2f), GameObject.FindGameObjectsWithTag("Position").Single().transform.position);
	}

	[Fact]
	public void Job13_TheChairUnderThePictureUnlocksIt() {
		// Without the chair, the picture only gives the too-high hint and the camera stays.
		Play("click HallwayFloor", "wait 4", "press Picture");
		Assert.True(Shown("It's too high. I can't reach it."));
		Assert.Equal("HallwayCamera", Viewing);
		// With the chair moved under it, the picture opens under its own camera.
		Play("key Return", "press Chair", "click Chair(Clone)", "wait 3", "press Picture");
		Assert.Equal("PictureCamera", Viewing);
	}

	[Fact]
	public void Job14_ASavedGameEndsInTheScrollingCreditsWhoseBackLeadsToTheStart() {
		// Continuing at Stage_2 opens the ending through the parents' room.
		Continue(States.Stage_2);
		Assert.Equal(States.Stage_2, Stage);
		Play("click HallwayFloor", "wait 4", "click DoorHallSide", "wait 3", "press ParentsDoor", "wait 3");
		// Two presses end the ending talk and load the credits.
		Play("click EndingZone", "wait 3", "press DialogButton", "press DialogButton");
		Assert.Equal("CreditsScreen", Scenes.Current);
		// A second later the first credits page has moved down.
		float top = Thing("CreditsPage1").transform.position.y;
		Play("wait 1");
		Assert.True(Thing("CreditsPage1").transform.position.y < top);
		Play("press BackButton");
		Assert.Equal("StartScreen", Scenes.Current);
		// Starting again loads House with exactly one AudioManager.
		Play("press StartButton");
		Assert.Equal("House", Scenes.Current);
		Assert.Single(Commands.All<AudioManager>());
	}

	[Fact]
	public void Job15_CamerasFollowAmyCopyTheViewAndTakeTurns() {
		// The initial camera was the main one when Amy's room took over.
		Assert.False(Thing("InitialCamera").GetComponent<Camera>().enabled);
		Play("click HallwayFloor", "wait 4");
		// The hallway camera's transform is kept as it follows Amy through the next steps.
		Transform hall = Camera.main.transform;
		Quaternion facing = hall.rotation;
		Play("click DoorHallSide", "wait 2");
		// A dot product below 0.999 means the camera has turned toward the door.
		Assert.True(Quaternion.Dot(facing, hall.rotation) < 0.999f);
		Vector3 at = hall.position;
		Play("click FamilyTalkZone", "wait 3");
		// The camera has moved more than half a unit toward lower x, and SecondaryCamera stands
		// where it does.
		Assert.True(hall.position.x < at.x - 0.5f);
		Near(hall.position, Thing("SecondaryCamera").transform.position, 0.1f);
		// Lifting the teddy enables PreviewCamera at the main camera's place. Storing it disables
		// it and parks it at (0, -50, 0).
		Play("press Teddy");
		Camera preview = Thing("PreviewCamera").GetComponent<Camera>();
		Assert.True(preview.enabled);
		Near(hall.position, preview.transform.position, 0.1f);
		Play("press PickupButton");
		Assert.False(preview.enabled);
		Near(new Vector3(0, -50, 0), preview.transform.position);
		// Activating FirstPersonCamera on the picture makes it the main camera, and Deactivate
		// gives the view back to the hallway camera.
		Play("call FirstPersonCamera Activate Picture");
		Assert.Equal("FirstPersonCamera", Viewing);
		Play("call FirstPersonCamera Deactivate");
		Assert.Equal("HallwayCamera", Viewing);
	}

	[Fact]
	public void Job16_TheTeddyFlickersGhostsAreSeeThroughAndPromptsSoundWhenHighlighted() {
		Play("click HallwayFloor", "wait 4");
		// The teddy's blue channel differs after 0.3 seconds, which shows the flicker.
		Material teddy = Thing("TeddyModel").GetComponent<Renderer>().material;
		Color first = teddy.color;
		Play("wait 0.3");
		Assert.NotEqual(first.b, teddy.color.b);
		// DisableFlicker leaves the blue channel as white's.
		Play("call Teddy DisableFlicker", "wait 0.3");
		Assert.Equal(Color.white.b, teddy.color.b);
		Play("call HintSpriteController PlayHighlightedSound");
		Assert.Equal(1, Played("Interaction"));
		// The chair's ghost is half-transparent blue.
		Play("press Chair");
		Color ghost = GameObject.FindGameObjectWithTag("Position").GetComponentInChildren<Renderer>().material.color;
		Assert.Equal(new Color(0, 0, 1, 0.5f), ghost);
	}
}
