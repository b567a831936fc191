/*
 * Drives letterbox bars through the Animator's "isShown" bool, reached through a static Instance.
 * AnimationShowingStart disables the photo album, the inventory, the exit panel and every listed
 * UI element. AnimationHidingFinish turns them all back on and raises OnAnimationHidingFinish.
 * AnimationShowingFinish only raises OnAnimationShowingFinish.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlackBars : MonoBehaviour
{

	private Animator animator;
	private static BlackBars _instance;

	public delegate void BlackBarsAnimationDelegate();
	public event BlackBarsAnimationDelegate OnAnimationHidingFinish;
	public event BlackBarsAnimationDelegate OnAnimationShowingFinish;
	public List<GameObject> uiElementsToHide;
	public static BlackBars Instance
	{
		get
		{
			return _instance; 
		}
	}

	void Awake()
	{
		// The instance whose Awake runs last becomes Instance.
		_instance = this;
		animator = GetComponent<Animator>();
	}

	public void Show()
	{
		// The object is activated before the bool is set, so an inactive bar object can still
		// animate in; Hide leaves it active.
		gameObject.SetActive(true);
		if (animator != null)
		{
			animator.SetBool("isShown", true);
		}
	}

	public void Hide()
	{
		if (animator != null)
		{
			animator.SetBool("isShown", false);
		}

	}

	void AnimationHidingFinish()
	{
		PhotoAlbumController.Instance.EnablePhotoAlbum ();
		InventoryManagement.Instance.EnableInventory ();
		ExitPanelController.Instance.EnableExitPanel ();
		if (OnAnimationHidingFinish != null)
		{
			OnAnimationHidingFinish();
		}
		// Runs after the listeners, so elements are re-shown only once subscribers have reacted.
		for (int i = 0; i < uiElementsToHide.Count; i++)
		{
			uiElementsToHide[i].SetActive(true);
		}
	}

	void AnimationShowingFinish()
	{
		if (OnAnimationShowingFinish != null)
		{
			OnAnimationShowingFinish();
		}
	}

	void AnimationShowingStart()
	{
		PhotoAlbumController.Instance.DisablePhotoAlbum ();
		InventoryManagement.Instance.DisableInventory ();
		ExitPanelController.Instance.DisableExitPanel ();
		for (int i = 0; i < uiElementsToHide.Count; i++)
		{
			uiElementsToHide[i].SetActive(false);
		}
	}
}
