using UnityEngine;

public class HealthPickupScript : MonoBehaviour
{

	/// <summary>
	/// Fixed at 50, since the field is private and nothing here changes it.
	/// </summary>
	int healthAmount = 50;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public int getHealthAmount ()
	{
		return healthAmount;
	}

}
