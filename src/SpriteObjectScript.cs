using UnityEngine;

/// <summary>
/// Billboard: the parent is turned each frame to face the camera, only about the vertical axis.
/// </summary>
public class SpriteObjectScript : MonoBehaviour {

	Transform movementTransform;

	// Use this for initialization
	void Start () {
		
		//find top transform
		movementTransform = gameObject.transform.parent;

		//invert scaling
		Vector3 newScale = transform.localScale;
		// Mirroring plus the 180° turn makes the sprite front face the camera once the parent
		// looks at it.
		newScale.x *= -1;
		transform.localScale = newScale;

		//rotate all the way around
		Quaternion newRotation = Quaternion.Euler(0, 180, 0);
		transform.localRotation = newRotation;
	}
	
	// Update is called once per frame
	void Update () {
		
		//camera reference
		Vector3 newLook = Camera.main.transform.position;

		//looking horizontal
		newLook.y = movementTransform.position.y;

		//lookit
		movementTransform.LookAt (newLook, Vector3.up);

	}

}
