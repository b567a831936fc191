/*
 * Turns this camera toward the player and slides it along a spline so the player stays near the
 * screen centre. Each frame the player's screen position is compared with the viewport centre;
 * offsets beyond a dead zone of centerWidth or centerHeight pixels produce a normalized turn rate,
 * and accumulated yaw and pitch are kept within angleRestrictions. Horizontal offsets above 10
 * pixels also move an attached SplineWalker.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour {
    /// <summary>
    /// Last screen-space offset of the viewport centre from the player, recomputed in each
    /// MoveToPlayer.
    /// </summary>
    public Vector3 tempDistance;
    public bool xAxis;
    public bool yAxis;
    [Range(0f, 10f)]
    public float rotationSpeed;
    [Range(0f,0.1f)]
    public float movementSpeed;
    public float centerWidth;
    public float centerHeight;
    public Vector3 angleRestrictions;
    private Camera _objectCamera;
    private Vector3 _cameraCenter;
    private Vector3 _distanceFromCenter;
	private Transform _playerTransform;
	private GameObject _player;
    private float _rate;
    private Vector3 _playerPosition;
    /// <summary>
    /// Accumulated rotation in degrees applied so far on each axis, used to enforce
    /// angleRestrictions.
    /// </summary>
    private Vector3 _currentRotation;
	private SplineWalker _walker;

    // Use this for initialization
    void Start () {
        _rate = 0;
        _objectCamera = this.gameObject.GetComponent<Camera>();
        if (_objectCamera != null)
        {
            _cameraCenter = _objectCamera.ViewportToScreenPoint(
                new Vector3(0.5f, 0.5f, _objectCamera.nearClipPlane));
        }
		// Reads the player from ClickManager, so ClickManager.Player must already be set when
		// Start runs.
		_playerTransform = ClickManager.Player.transform;
		_walker = this.GetComponent<SplineWalker>();
    }


    // Update is called once per frame
    void Update () {
        RotateToPlayer();
		MoveToPlayer ();
	}

    private void RotateToPlayer()
    {
        // A frame without a player only caches ClickManager.Instance's object; rotation starts on
        // the following frame.
        if (_player != null) { 
            _playerPosition = _objectCamera.WorldToScreenPoint(_player.transform.position);
            _distanceFromCenter.x = _playerPosition.x - _cameraCenter.x;
            _distanceFromCenter.y = _playerPosition.y - _cameraCenter.y;
            _distanceFromCenter.z = _playerPosition.z - _cameraCenter.z;
            float finalRotation = 0f;
            if (this.yAxis)
            {
                if (_distanceFromCenter.x >= this.centerWidth)
                {
                    // Example: with centerWidth 50 and angleRestrictions.y 100, an offset of 90
                    // gives a rate of 40, normalized below to 0.4.
                    _rate = Mathf.Clamp(( _distanceFromCenter.x - this.centerWidth),0f,this.angleRestrictions.y);
                }
                else if (_distanceFromCenter.x <= -this.centerWidth)
                {
                    _rate = Mathf.Clamp(( _distanceFromCenter.x + this.centerWidth),-this.angleRestrictions.y,0f);
                }
                else
                {
                    _rate = 0f;
                }
                _rate = _rate/this.angleRestrictions.y;
                // Normalized rates under 0.05 are dropped, so small excesses past the dead zone
                // produce no turn.
                if (Mathf.Abs(_rate) < 0.05) _rate = 0f;
                _currentRotation.y += _rate * this.rotationSpeed;
                // The step is applied only if the accumulated yaw stays inside the limit;
                // otherwise it is taken back out of the running total and the camera does not
                // turn.
                if (Mathf.Abs(_currentRotation.y) < this.angleRestrictions.y)
                {
                    this.transform.RotateAround(this.transform.position, Vector3.up, _rate * this.rotationSpeed);
                }
                else
                {
                    _currentRotation.y -= _rate * this.rotationSpeed;
                }

            }
            if (xAxis)
            {
                if (_distanceFromCenter.y >= this.centerHeight)
                {
                    _rate = Mathf.Clamp(( _distanceFromCenter.y - this.centerHeight), 0f, this.angleRestrictions.x);
                }
                else if (_distanceFromCenter.y <= -this.centerHeight)
                {
                    _rate = Mathf.Clamp(( _distanceFromCenter.y + this.centerHeight), -this.angleRestrictions.x, 0f);
                }
                else
                {
                    _rate = 0f;
                }
                _rate = _rate/this.angleRestrictions.x;
                if (Mathf.Abs(_rate) < 0.05) _rate = 0f;
                if (xAxis) finalRotation = this.transform.rotation.z;
                // Negated because screen y grows upward while a positive turn about
                // transform.right tips the camera down.
                _rate *= -1;
                _currentRotation.x += _rate * this.rotationSpeed;
                if (Mathf.Abs(_currentRotation.x) < this.angleRestrictions.x)
                {
                    this.transform.RotateAround(this.transform.position, this.transform.right, _rate * this.rotationSpeed);
                }
                else
                {
                    _currentRotation.x -= _rate * this.rotationSpeed;
                }
                if (xAxis)
                {
                    Quaternion rotation = this.transform.rotation;
                    rotation.z = finalRotation;
                }
            }
        }
        else
        {
            _player = ClickManager.Instance.gameObject;
        }
    }
	private void MoveToPlayer(){
		if(this._walker != null){
			Vector3 tempCameraCenter = _objectCamera.ViewportToScreenPoint(
				new Vector3(0.5f, 0.5f, _objectCamera.nearClipPlane));
			Vector3 playerCenterBoth = _objectCamera.WorldToScreenPoint(_playerTransform.position);
			this.tempDistance = tempCameraCenter - playerCenterBoth;
			// A player more than 10 pixels left of centre gives a positive offset and moves the
			// walker forward by movementSpeed over a duration of 5; the mirror case moves it back.
			if(this.tempDistance.x > 10f){
				_walker.Move(movementSpeed, 5f);
			}
			else if(this.tempDistance.x < -10f){
				_walker.Move(-movementSpeed, 5f);
			}
		}
	}
}
