/*
 * Turns this head every frame toward the player's LookPoint, which Start finds once by path.
 */
using UnityEngine;






public class NPCHead : MonoBehaviour
{
	Transform playerFocusPoint;


	
	void Start ()
	{
		playerFocusPoint = GameObject.Find ("Player/LookPoint").transform;
	}



	void Update ()
	{
		transform.LookAt(playerFocusPoint, Vector3.right);
	}
}
