/*
 * ItemList keeps its prefab and transform in static fields so the static NewItem can instantiate
 * the prefab, label it through Item.setImageAndIcon and parent it under that transform. NewItem
 * needs Awake and Start to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class Item : MonoBehaviour{
	public GameObject text;
	public GameObject image;
	
	public void setImageAndIcon(string itemName, Sprite icon){
		UnityEngine.UI.Text myText = text.GetComponent<UnityEngine.UI.Text>();
		UnityEngine.UI.Image myImage = image.GetComponent<UnityEngine.UI.Image>();
		
		if (myText != null)
			myText.text = itemName;
		// Without an icon, the prefab's own sprite is kept.
		if (icon != null)
			myImage.sprite = icon;
	}
}

public class ItemList : MonoBehaviour {
	List<GameObject> Items;
	static Transform myTransform;
	
	[SerializeField] GameObject itemPrefab;
	private static GameObject itemPrefabStatic;
	
	void Awake(){
		itemPrefabStatic = itemPrefab;
	}
	
	void Start () {
		myTransform = gameObject.transform;
	}
	
	public static void NewItem(string itemName, Sprite icon) {
		GameObject item = Instantiate(itemPrefabStatic, Vector3.zero, Quaternion.identity) as GameObject;
		item.name = itemName;
		
		Transform itemTransform = item.transform;
		
		item.GetComponent<Item>().setImageAndIcon(itemName, icon);
		
		itemTransform.SetParent(myTransform);
		// Reset after SetParent, which keeps world scale and position and so would otherwise carry
		// over the canvas scaling.
		itemTransform.localScale = Vector3.one;
		itemTransform.localPosition = Vector3.zero;
	}
	
}
