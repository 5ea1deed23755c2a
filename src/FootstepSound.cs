using UnityEngine;
using System.Collections;






public class FootstepSound : MonoBehaviour
{
	AudioSource audioSource;
	public Player player;
	public Transform playerTrans;
	bool hitGround;



	void Start ()
	{
		audioSource = GetComponent<AudioSource>();
	}



	/// <summary>
	/// The ray starts 1 unit above the feet and reaches 3 units down, tested only against the
	/// entered collider. On a miss, colliderHeight stays at 4000 and no step plays.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
		//----------------
		//setup
		float colliderHeight = 4000f;//The starting height value.
		RaycastHit hit;

		//----------------
		//get the collider height without messing with the player.y value
		Vector3 origin = new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z);
		Ray ray = new Ray(origin, -Vector3.up);

		if(other.Raycast (ray, out hit, 3f))
		{
			colliderHeight = hit.point.y;
		}

		//----------------
		//play the footstep sound based on the terrain type
		if(other.gameObject.GetComponent<TerrainType>() != null)
		{
			// hitGround blocks further steps until 0.1 s after leaving a terrain trigger.
			if(!hitGround)
			{
				if(colliderHeight <= (playerTrans.position.y + 2f))
				{
					hitGround = true;
					// The TerrainType value is the index into sfxFootstep, so the array order must
					// match it.
					audioSource.clip = player.sfxFootstep[(int)other.gameObject.GetComponent<TerrainType>().myType];
					// Sneaking pressure (0.16) is raised to 0.3 so the step stays audible.
					float volume = Mathf.Clamp(player.FootPressure, 0.3f, 1f);

					if(Time.timeSinceLevelLoad > 1f)//Wont let the clips start at level load.
					{
						audioSource.PlayOneShot(audioSource.clip, volume);
					}
				}
			}
		}
	}



	void OnTriggerExit (Collider other)
	{
		if(other.gameObject.GetComponent<TerrainType>() != null)
		{
			StartCoroutine(CanPlay(0.1f));
		}
	}
		


	IEnumerator CanPlay (float t)
	{
		yield return new WaitForSeconds(t);
		hitGround = false;
	}
}
