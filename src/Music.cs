using UnityEngine;






public class Music : MonoBehaviour
{
	/// <summary>
	/// Only one instance is kept across scene loads. A duplicate is destroyed before it can start
	/// its own music.
	/// </summary>
	public static Music Instance {get; private set;}

	//---------------------

	AudioSource music;
	public AudioClip cl;

	int loopPoint;
	bool canLoop;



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
		music = GetComponent<AudioSource>();
		PlayMusic(cl, 0);
	}



	private void OnDestroy ()
	{
		//---Reset the instance on level load
		if(Instance == this)
		{
			Instance = null;
		}
	}



	void LateUpdate ()
	{
		if(Input.GetKeyDown(KeyCode.A))
		{
			Debug.Log(music.timeSamples + " / " + music.clip.samples);
		}

		if(Input.GetKeyDown(KeyCode.S))
		{
			// Debug keys jump near the end of the clip to test the loop.
			music.timeSamples = (int)(music.clip.samples * .9f);
		}

		if(Input.GetKeyDown(KeyCode.D))
		{
			music.timeSamples = (int)(music.clip.samples * .97f);
		}
	}



	void FixedUpdate ()
	{
		// canLoop turns on only once playback passes loopPoint. After that, whenever playback
		// falls below loopPoint, it is sent back there, so the part before loopPoint plays once.
		if(music.timeSamples > loopPoint && !canLoop)
		{
			canLoop = true;
		}
		if(music.timeSamples < loopPoint && canLoop)//If canLoop is true and our timeSamples goes below the loopPoint, set timeSamples to the loopPoint.
		{
			music.timeSamples = loopPoint;
		}
	}



	public void PlayMusic (AudioClip mus, int lp)//music, loopPoint
	{
		// Passing the clip already set does not restart it.
		if(music.clip == mus)
		{
			return;
		}
		else
		{
			StopMusic();
			loopPoint = lp;
			music.clip = mus;
			music.Play();
		}
	}



	/// <summary>
	/// canLoop and loopPoint are reset so the next clip plays its opening.
	/// </summary>
	public void StopMusic ()
	{
		music.Stop();
		music.clip = null;
		music.timeSamples = 0;
		loopPoint = 0;
		canLoop = false;
	}
}
