/*
 * Shows a frame rate averaged over half-second windows in a GUIText, coloured red below 10, yellow
 * below 30 and green otherwise. Awake keeps one instance alive across scene loads and destroys
 * later copies. Start applies frameRate as a cap when it is positive.
 */
using UnityEngine;






public class HUDFPS : MonoBehaviour
{
	public static HUDFPS Instance {get; private set;}

	//---------------------

	public  int frameRate;
	private float updateInterval = 0.5f;
	private float accum = 0.0f;
	private float timeleft;
	private int frames = 0;

	//---------------------



	private void Awake ()
	{
		//---Check if another instance exists
		if(Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(gameObject);

		//---Begin
		if(!GetComponent<GUIText>())
		{
			Debug.LogWarning("HUDFPS needs a GUIText component!");
			enabled = false;
			return;
		}
	}



	private void OnDestroy ()
	{
		//---Reset the instance on level load
		if(Instance == this)
		{
			Instance = null;
		}
	}


		
	void Start ()
	{
		if(frameRate > 0)
			Application.targetFrameRate = frameRate;

		timeleft = updateInterval;
	}



	void Update ()
	{
		timeleft -= Time.deltaTime;
		// Adds up each frame's rate, scaled by timeScale, and divides by the frame count when the
		// interval ends. For example, 30 frames of 1/60 s sum to 1800, which reads 60.00. A
		// timeScale of 0 reads 0.
		accum += Time.timeScale / Time.deltaTime;
		++frames;

		//----------------
		//check interval
		if(timeleft <= 0.0)
		{
			float fps = accum / frames;
			GetComponent<GUIText>().text = System.String.Format("{0:F2}", fps);

			//----------------
			//Change color if FPS is low
			if(fps < 10)
			{
				GetComponent<GUIText>().material.color = Color.red;
			}
			else if(fps < 30)
			{
				GetComponent<GUIText>().material.color = Color.yellow;
			}
			else
			{
				GetComponent<GUIText>().material.color = Color.green;
			}

			//----------------
			//Reset values
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
