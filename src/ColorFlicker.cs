/*
 * Pulses the first renderer found, on this object or its children, between its starting color and
 * flickerColor while that renderer is visible, until DisableFlicker restores the starting color.
 */
using UnityEngine;

public class ColorFlicker : MonoBehaviour {
    public Color flickerColor;
    public float flickerDuration;
    private bool flickerActive;
    private Color originalColor;
    private Renderer objectRenderer;
    private Material objectMaterial;

    void Start() {
        objectRenderer = GetComponent<Renderer>();
        if(objectRenderer == null)
            objectRenderer = GetComponentInChildren<Renderer>();

        if(objectRenderer == null) {
            Debug.Log("No Renderer Found");
        } else {
            // Reading material gives this renderer its own material instance, so the color change
            // doesn't reach other objects sharing the asset.
            objectMaterial = objectRenderer.material;
            originalColor = objectMaterial.color;
            flickerDuration = 4;
            flickerActive = true;
        }
    }

    void Update() {
        // The sine is mapped into 0..1; Start sets flickerDuration to 4, so one full cycle takes
        // about 1.57 seconds (2π/4).
        float time = (Mathf.Sin(Time.time * flickerDuration) + 1)/ 2;
        if(objectRenderer != null && objectRenderer.isVisible && flickerActive) {
            objectMaterial.color = Color.Lerp(originalColor, flickerColor, time);
        }
    }

    public void DisableFlicker() {
        objectMaterial.color = originalColor;
        flickerActive = false;
    }

    public void EnableFlicker() {
        flickerActive = true;
    }
}
