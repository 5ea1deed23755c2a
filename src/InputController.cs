/*
 * Wraps Unity's Input axes and buttons so that other components read movement, Jump and Etc
 * through one component.
 */
using UnityEngine;






public class InputController : MonoBehaviour
{
	/*
	Override button names at: Edit -> Project Settings -> Input
	*/

	void Start ()
	{

	}



	void Update ()
	{
	}



	public Vector3 Axis1 ()
	{
		Vector3 axis1 = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));

		// Input below 0.1 in magnitude counts as centred. Input above 1, such as a full diagonal
		// (1,0,1), is scaled back to length 1.
		if(axis1.sqrMagnitude < 0.01f)
		{
			axis1 = Vector3.zero;
		}
		if(axis1.sqrMagnitude > 1f)
		{
			axis1.Normalize ();
		}

		return axis1;
	}



	//0 = hold, 1 = press, 2 = release
	public bool Jump (int press = 0)
	{
		// Any mode other than 1 or 2 falls back to the held state.
		bool inputButton = Input.GetButton("Jump");

		if(press == 1)
		{
			inputButton = Input.GetButtonDown("Jump");
		}
		if(press == 2)
		{
			inputButton = Input.GetButtonUp("Jump");
		}

		return inputButton;
	}



	//0 = hold, 1 = press, 2 = release
	public bool Etc (int press = 0)
	{
		bool inputButton = Input.GetButton("Etc");

		if(press == 1)
		{
			inputButton = Input.GetButtonDown("Etc");
		}
		if(press == 2)
		{
			inputButton = Input.GetButtonUp("Etc");
		}

		return inputButton;
	}
}
