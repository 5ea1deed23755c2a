/*
 * Spins the skybox material's _Rotation at speed degrees per second, kept below one full turn.
 */
using UnityEngine;






public class SkyboxRotate : MonoBehaviour
{
	public float speed = -0.5f;
	private float rot;


	
	void Update ()
	{
		rot += speed * Time.deltaTime;
		
		if(speed < 0)
		{
			rot %= -360f;
		}
		else
		{
			rot %= 360f;
		}

		RenderSettings.skybox.SetFloat("_Rotation", rot);
	}
}
