/*
 * Adds SetAlpha to Material: Color is a struct, so the color is copied, its alpha replaced and the
 * copy written back.
 */
using UnityEngine;

public static class ExtensionMethods {
	public static void SetAlpha(this Material material, float value){
		Color color = material.color ;
		color.a = value;
		material.color = color;
	}
}
