/*
 * Puts this object at target's position on start; pressing Space copies that position into
 * localPosition.
 */
using UnityEngine;






public class QuickTest : MonoBehaviour
{
	public Transform target;


	
	void Start ()
	{
		transform.position = target.position;
	}



	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			transform.localPosition = target.position;
		}
	}
}
