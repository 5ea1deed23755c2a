using UnityEngine;






/// <summary>
/// Two-state example: Space toggles between Idle and Walk.
/// </summary>
public class NewBehaviourScript : SuperStateMachine
{
	#region Enums
	
	/// <summary>
	/// Each name here is also the prefix of its methods, such as Idle_SuperUpdate.
	/// </summary>
	enum MyStates
	{
		Idle,
		Walk,
		Jump,
		Fall
	}
	
	#endregion



	// Use this for initialization
	void Awake ()
	{
		// This sets our current state to the state 'Idle'.
		currentState = MyStates.Idle;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// These kind of statements will be the same on all state machines you have in your game. 
		// This sends a message to the current state block
		// This will fail if undefined, but it wont give you an error.
		gameObject.SendMessage ("SuperUpdate", SendMessageOptions.DontRequireReceiver);
	}



	/// <summary>
	/// These overrides are required but do nothing here.
	/// </summary>
	protected override void EarlyGlobalSuperUpdate ()
	{

	}



	protected override void LateGlobalSuperUpdate ()
	{

	}



	#region Custom States: If you add a new state to your FSM, Remember to declare states here!

	void Idle_EnterState ()
	{
		//When the state first changes, this will get called
		print ("enter idle");
	}
	
	void Idle_SuperUpdate ()
	{
		// print runs every frame while in Idle.
		print("idle");

		if(Input.GetKeyDown(KeyCode.Space))
		{
			currentState = MyStates.Walk;
		}
	}
	
	void Idle_ExitState ()
	{
		//This method is called right before we switch to a new state.
		print ("exit idle");
	}



	void Walk_EnterState ()
	{
		//When the state first changes, this will get called
		print ("enter walk");
	}
	
	void Walk_SuperUpdate ()
	{
		print("walk");

		if(Input.GetKeyDown(KeyCode.Space))
		{
			currentState = MyStates.Idle;
		}
	}
	
	void Walk_ExitState ()
	{
		//This method is called right before we switch to a new state.
		print ("exit walk");
	}

	#endregion
}
