using UnityEngine;

/// <summary>
/// Copies the main camera's field of view in LateUpdate, after every Update has run, so any zoom
/// set this frame applies to the weapon camera in the same frame.
/// </summary>
public class GunCameraScript : MonoBehaviour
{
	private GameObject followCam;

	// Use this for initialization
	void Awake ()
	{
		followCam = GameObject.FindGameObjectWithTag ("MainCamera"); 	
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		// Use the same FOV as the follow camera since one camera is not parented to the Weapon Camera
		this.camera.fieldOfView = followCam.camera.fieldOfView;
	}
}
