using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Emotion.
/// </summary>
[Serializable]
public class Emotion
{
    /// <summary>
    /// The name must match an animator trigger and state name for StartAnimation to apply the
    /// offset.
    /// </summary>
    public string name;
    /// <summary>
    /// Texture offset for _MainTex on renderers tagged AffectedByEmotion, used to pick a face from
    /// one texture.
    /// </summary>
    public Vector2 offset;
}

/// <summary>
/// Animator controller mask.
/// </summary>
public class AnimatorControllerMask : MonoBehaviour
{
    /// <summary>
    /// The animator.
    /// </summary>
    private Animator _animator;

    /// <summary>
    /// The emotions.
    /// </summary>
    public List<Emotion> emotions;

    /// <summary>
    /// The emotions test.
    /// </summary>
    public bool[] emotionsTest;

    /// <summary>
    /// The testing.
    /// </summary>
    public bool testing;

    /// <summary>
    /// Unity event cycle.
    /// </summary>
    private void Awake()
    {
        _animator = GetComponentInChildren<Animator> ();
        // Turned off so that triggers missing from this animator do not flood the log.
        _animator.logWarnings = false;
        SetEmotions ("Default");
    }

    /// <summary>
    /// Starts the animation.
    /// </summary>
    /// <param name="name">Animation name.</param>
    public void StartAnimation(string name)
    {
        try
		{
			// The trigger fires once for each layer not already in that state, so one call can set
			// it more than once.
			for(int i = 0; i < _animator.layerCount; ++i)
			{
				if(_animator.GetCurrentAnimatorStateInfo(i).IsName(name) == false)
            	{
                	_animator.SetTrigger(name);
				    SetEmotions(name);
            	}
			}
		}
		catch
		{
			Debug.Log("Cant apply animation " + name);
		}
    }

    /// <summary>
    /// Sets the emotions.
    /// </summary>
    /// <param name="name">Emotion name.</param>
    public void SetEmotions(string name)
    {
        // Unknown names leave the face unchanged.
        Emotion emotion = emotions.Find(x => x.name.Equals(name));
        if (emotion != null) {
            SkinnedMeshRenderer[] renderers = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer> ();
            foreach (SkinnedMeshRenderer renderer in renderers) {
                if (renderer.tag.Equals ("AffectedByEmotion")) {
                    // sharedMaterial changes the material asset itself, so every object using it
                    // shows the same face.
                    renderer.GetComponent<Renderer>().sharedMaterial.SetTextureOffset ("_MainTex", emotion.offset);
                }
            }
        }
    }

    /// <summary>
    /// Sets the emotions.
    /// </summary>
    public void SetEmotions()
    {
        Emotion emotion = emotions.Find (x => _animator.GetCurrentAnimatorStateInfo(_animator.GetLayerIndex("Emotions")).IsName (x.name));
        if (emotion != null) {
            SkinnedMeshRenderer[] renderers = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer> ();
            foreach (SkinnedMeshRenderer renderer in renderers) {
                if (renderer.tag.Equals ("AffectedByEmotion")) {
                    renderer.GetComponent<Renderer>().sharedMaterial.SetTextureOffset ("_MainTex", emotion.offset);
                }
            }
        }
    }
}
