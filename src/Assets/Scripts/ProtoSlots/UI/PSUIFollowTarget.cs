/*
 * Keeps a UI object placed over a world-space target. Setting Target fixes an offset once. Start
 * moves the object under the CanvasDoober canvas and caches the camera. Each LateUpdate projects
 * target plus offset into the viewport and back into world space, then scales the object by camera
 * zoom. A null or destroyed target destroys this object.
 */
using UnityEngine;

namespace Ixlaria {
public class PSUIFollowTarget : MonoBehaviour {

	Transform _target;
	public Transform Target {
		get {
			return _target;
		}
		set {
			_target = value;

			// Assigning null destroys this follower at once rather than leaving it without a
			// target.
			if(_target == null) {
				Destroy(gameObject);
				return;
			}

			// An override component's X,Y wins. Without one, Offset is scaled by the collider's
			// world size and shifted by its center. Without a collider, Offset is used as is.
			PSUIFollowTargetUIOverride po = _target.gameObject.GetComponent<PSUIFollowTargetUIOverride>();
			if(po != null) {
				_scaledOffset = new Vector3(po.X, po.Y, 0f);
			} else {
				BoxCollider bc = _target.gameObject.GetComponent<BoxCollider>();
				Vector3 bcSize = (bc != null) ? bc.bounds.size : Vector3.zero;
		
				if(bcSize != Vector3.zero) {
					// E.g. Offset (0, 0.5, 0) with size (2, 4, 1) gives (0, 2, 0) before the
					// center is added.
					_scaledOffset = Vector3.Scale(Offset, bcSize);
					_scaledOffset = bc.center + _scaledOffset;
				} else {
					_scaledOffset = Offset;
				}
			}
		}
	}
	public Vector3 Offset;
	private Transform _transform = null;
	Camera _gameCamera = null, _UICamera = null;
	Canvas _DooberCanvas;
	public float MinScale = 0.5f;
	public float MaxScale = 3f;
	Vector3 _position;
	Vector3 _scaledOffset;

	bool _visible = true;

// Use this for initialization
	void Start () 
	{
		if(_target == null) 
		{ 
			Destroy(gameObject); 
			return;
		}

		_transform = transform;
		_gameCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		_UICamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		_DooberCanvas = GameObject.Find("CanvasDoober").GetComponent<Canvas>();
		_transform.parent = _DooberCanvas.transform;

	}
	
	void LateUpdate () {
		if(_target == null) {
			Destroy(gameObject);
			return;
		}
		_position = _gameCamera.WorldToViewportPoint((_target.position + _scaledOffset));

		// See if this is on screen
		bool outOfView = _position.x <= 0f || _position.x >= 1f || _position.y <= 0f || _position.y >= 1f;
		// Children are toggled only when visibility flips; viewport edges at exactly 0 or 1 count
		// as off screen.
		if(_visible != !outOfView) {
			_visible = !outOfView;
			// Deactivate all gameObjects under this one
			foreach(Transform child in _transform) {
				child.gameObject.SetActive(_visible);
			}
		}
		
		_position = _UICamera.ViewportToWorldPoint(_position);
		_position.z = 1f;
		_transform.position = _position;
		
		// A zero orthographic size is treated as 1. Size 50 gives scale 2, while size 20 gives 5,
		// which is clamped to MaxScale 3.
		float orthographicSize = (_gameCamera.orthographicSize == 0) ? 1f : _gameCamera.orthographicSize;
		_transform.localScale = Vector3.one * Mathf.Clamp((100f / orthographicSize), MinScale, MaxScale);
	}
}
}
