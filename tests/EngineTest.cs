using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine's state is static: every test starts from an empty world.
/// </summary>
public abstract class EngineTest {

	protected EngineTest() {
		EngineHost.Reset();
	}

	/// <summary>
	/// Builds a small scene as the host builds a level, then wakes it.
	/// </summary>
	protected static void Scene(Action build) {
		EngineHost.SceneBuilder = level => build();
		EngineHost.Load("Test");
	}

	protected static T Add<T>(string name, Component parent = null) where T : Component {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.SetParent(parent.transform, false);
		}
		return go.AddComponent<T>();
	}

	protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) {
		Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + ", was " + actual);
	}

	protected static bool Logged(string text) {
		return EngineHost.Log.Any(line => line.Contains(text));
	}

	protected static int Played(string clip) {
		return EngineHost.Sounds.Count(sound => sound == clip);
	}
}
