using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the example's house as a player does, through the example's own scene builder and
/// command runner, and reads what a player sees.
/// </summary>
public abstract class HouseTest : EngineTest {

	private readonly Commands _hands = new Commands();

	protected HouseTest() {
		Scenes.Start();
	}

	/// <summary>
	/// Runs each typed line; a line that the game can't take (nothing to press, an error) fails.
	/// </summary>
	protected void Play(params string[] lines) {
		foreach (string line in lines) {
			string seen = _hands.Run(line);
			Assert.True(seen.StartsWith("["), line + ": " + seen);
		}
	}

	/// <summary>
	/// Starts from the start screen a game saved at that stage.
	/// </summary>
	protected void Continue(GameController.GameStates saved) {
		Scenes.Start("StartScreen");
		PlayerPrefs.SetInt("GameState", (int)saved);
		Play("press StartButton", "wait 1");
	}

	protected static GameObject Thing(string name) {
		return Commands.Find(name);
	}

	protected static bool Shown(string text) {
		return Commands.All<Text>().Any(label => label.text == text);
	}

	protected static bool Prompted(string name) {
		return Commands.All<SpriteController>().Any(prompt => prompt.linkedObjectTransform != null && prompt.linkedObjectTransform.gameObject.name == name);
	}

	protected static string AlbumShows() {
		return string.Concat(Commands.All<PhotoImage>().Select(photo => photo._type));
	}

	protected static string Viewing {
		get { return Camera.main == null ? "none" : Camera.main.gameObject.name; }
	}

	protected static Vector3 Amy {
		get { return ClickManager.Player.transform.position; }
	}

	protected static GameController.GameStates Stage {
		get { return Commands.All<GameController>().Single().current; }
	}
}
