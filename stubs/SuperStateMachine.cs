// Stand-in for the outside SuperStateMachine base class, written from its callers: the states are
// enum values, and each state's methods are found by name: <State>_EnterState, _SuperUpdate and
// _ExitState. One that is not there is skipped.
using UnityEngine;

public abstract class SuperStateMachine : MonoBehaviour
{
	System.Enum state;

	// Setting a different state runs the old one's _ExitState, then the new one's _EnterState.
	public System.Enum currentState
	{
		get { return state; }
		set
		{
			if(Equals(state, value))
			{
				return;
			}
			if(state != null)
			{
				Run("_ExitState");
			}
			state = value;
			Run("_EnterState");
		}
	}

	protected abstract void EarlyGlobalSuperUpdate ();

	protected abstract void LateGlobalSuperUpdate ();

	// The message that the subclasses' Update sends.
	void SuperUpdate ()
	{
		EarlyGlobalSuperUpdate();
		Run("_SuperUpdate");
		LateGlobalSuperUpdate();
	}

	void Run (string suffix)
	{
		gameObject.SendMessage(state + suffix, SendMessageOptions.DontRequireReceiver);
	}
}
