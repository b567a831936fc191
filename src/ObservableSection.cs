/*
 * Keeps an object hidden until Activate shows it together with an interaction sprite on the scene
 * canvas. Each frame after that, the sprite is shown only while nothing blocks the straight line
 * from the object to the main camera; Deactivate hides both.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ObservableSection : MonoBehaviour {
    private GameObject _sprite;
    private Button _spriteButton;
    private SpriteController _spriteManager;

    void Start() {
        tag = "CurrentlyHeldObject";
        gameObject.SetActive(false);
        _spriteManager = null;
    }

    void Update() {
        if(Time.frameCount % 1 == 0) {
            if(IsVisible()) {
                if(_spriteManager != null) {
                    _spriteManager.AlignWithObject();
                    _sprite.SetActive(true);
                }

            } else {
                _sprite.SetActive(false);
            }
        }
    }

    public void Activate() {
        gameObject.SetActive(true);
        // The sprite is made on the first call and reused by later ones.
        if(_sprite == null) {
            // The sprite starts at the object's screen position and is parented to the scene
            // canvas.
            _sprite = Instantiate(Resources.Load("InteractionSprite"), Camera.main.WorldToScreenPoint(transform.position), Quaternion.identity) as GameObject;
            _sprite.transform.SetParent(CanvasScript.SceneCanvas.transform);
        }
        _sprite.SetActive(false);

        if(_spriteManager == null) {
            _spriteManager = _sprite.GetComponent<SpriteController>();
        }

        if(_spriteManager != null) {
            _spriteManager.linkedObjectTransform = transform;
            _spriteManager.AlignWithObject();
        }

        // Old listeners are cleared first, so repeated Activate calls leave a single click
        // handler.
        _spriteButton = _sprite.GetComponent<Button>();
        _spriteButton.onClick.RemoveAllListeners();
        _spriteButton.onClick.AddListener(() => {
            OnClickEvent();
        });

        if(IsVisible()) {
            _sprite.SetActive(true);
        }
    }

    public void Deactivate() {
        if(_sprite != null) {
            _sprite.SetActive(false);
        }
        gameObject.SetActive(false);
    }

    void OnClickEvent() {

    }

    /// <summary>
    /// A raycast from the object toward the camera, limited to the distance between them, counts
    /// the object as hidden when any collider lies in between; no hit means visible.
    /// </summary>
    bool IsVisible() {
        bool isVisible = true;
        Transform cameraTransform = Camera.main.transform;
        if(Physics.Raycast(transform.position, cameraTransform.position - transform.position, Vector3.Distance(transform.position, cameraTransform.position))) {
            isVisible = false;
        }
        return isVisible;
    }
}
