using UnityEngine;

public class AmmoPickupScript : MonoBehaviour
{

	/// <summary>
	/// Fixed at 10, the same as the C key's "Ammo +10".
	/// </summary>
	int ammoAmount = 10;

	public int getAmmoAmount ()
	{
		return ammoAmount;
	}

}
