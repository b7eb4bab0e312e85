using UnityEngine;

/// <summary>
/// The level holds one. A click while the cursor is free only captures it.
/// </summary>
public class GameOptionsManagerScript : MonoBehaviour
{
	public static GameOptionsManagerScript instance;

	void Awake ()
	{
		instance = this;
	}

	public bool shouldIgnoreNextClick ()
	{
		if (!Screen.lockCursor) {
			Screen.lockCursor = true;
			return true;
		}
		return false;
	}

}
