using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays character voice lines on one AudioSource: clips requested while it is busy wait in a FIFO
/// queue, and a random line plays every timeBetweenRandomPlays seconds.
/// </summary>
public class SpeechManager : SingletonScript<SpeechManager> {
	/// <summary>
	/// The perry random timed clips, played from time to time
	/// </summary>
	public AudioClip[] perryRandomTimedClips;
	/// <summary>
	/// The ferb random timed clips, played from time to time
	/// </summary>
	public AudioClip[] ferbRandomTimedClips;

	/// <summary>
	/// The one that is currently being picked
	/// </summary>
	private AudioClip playing;

	/// <summary>
	/// The source, the audio
	/// </summary>
	private AudioSource source;

	/// <summary>
	/// The queue - what should play after the currently spoken words have been spoken
	/// </summary>
	private LinkedList<AudioClip> queue = new LinkedList<AudioClip>();

	/// <summary>
	/// The time between two queued items
	/// </summary>
	public float waitBetweenQueuedItems = 2.0f;
	/// <summary>
	/// Are we playing a queued clip right now
	/// </summary>
	private bool playingQueuedClip = false;


	/// <summary>
	/// Used to play a vorbis file at random intervals for some humor
	/// </summary>
	public float timeBetweenRandomPlays = 20.0f;

	/// <summary>
	/// The last update
	/// </summary>
	private float lastRandomPlay = 0;

	public void Start()
	{
		source = audio;
	}
	public void Awake()
	{
		lastRandomPlay = Time.time;
	}
	/// <summary>
	/// Stops whatever is currently spoken and plays the specified clip
	/// </summary>
	public void PriorityPlay(AudioClip a)
	{
		source.Stop ();
		Play (a);
	}
	/// <summary>
	/// Play the specified file
	/// </summary>
	public void Play (AudioClip a)
	{
		//in this case, we can simply play or queue the selected audioclip

		if (!source.isPlaying)
		{
			source.clip = a;

			// Music stays lowered one second beyond the clip length, so a 3 s clip ducks it for 4
			// s.
			SingletonScript<MusicManager>.i.DuckFor(a.length +1);

			// A pending StopNow from an earlier PlayFor would otherwise cut this new clip short.
			if(IsInvoking("StopNow"))
			{
				Debug.Log ("Canceling invocation of audio stop");
				CancelInvoke("StopNow");
			}
			source.Play();
		}
		else
		{
			Debug.Log ("Queued clip: "+a.name+" for playback later");
			queue.AddLast(a);
			//queue
		};

	}
	/// <summary>
	/// Play for a fixed time.
	/// </summary>
	/// <param name='a'>
	/// A.
	/// </param>
	/// <param name='time'>
	/// Time.
	/// </param>
	/// <param name='ducking'>
	/// Ducking.
	/// </param>
	public void PlayFor(AudioClip a, float time, bool ducking)
	{
		if(a == null)
		{
			return;
		}

		if(IsInvoking("StopNow"))
		{
			Debug.Log ("Canceling invocation of audio stop");
			CancelInvoke("StopNow");
		}
		// Stopping first makes PlayFor override any clip in progress instead of queueing behind
		// it.
		source.Stop ();
		source.clip = a;

		if (ducking) {
			SingletonScript<MusicManager>.i.DuckFor(time+1);
		}
		source.Play ();
		// The clip is cut after time seconds even if it is longer; a shorter clip just ends early.
		Invoke("StopNow", time);
		Debug.Log ("invoking stopNow in "+time);
	}

	public void StopNow()
	{
		source.Stop();
	}

	public void Update()
	{
		// playingQueuedClip keeps a new Invoke from being scheduled every frame while waiting out
		// the gap.
		if(!source.isPlaying && !playingQueuedClip && queue.Count > 0)
		{
			Invoke ("PlayQueuedClip", waitBetweenQueuedItems);
			playingQueuedClip = true;
		}

		if(Time.time > timeBetweenRandomPlays + lastRandomPlay)
		{
			lastRandomPlay = Time.time;
			// Due random lines are skipped, not delayed, during a powerup, because the timer was
			// already reset.
			if(SingletonScript<GameManager>.i.hasPowerup())
				return;
			if(SingletonScript<PlayerController>.i.isPerry())
			{
				if(perryRandomTimedClips.Length > 0)
				{
					Play(perryRandomTimedClips[Random.Range(0, perryRandomTimedClips.Length)]);
				}
			}
			else
			{
				if(ferbRandomTimedClips.Length > 0)
				{
					Play(ferbRandomTimedClips[Random.Range(0, ferbRandomTimedClips.Length)]);
				}
			}
		}
	}

	public void PlayQueuedClip()
	{
		// The queue is assumed non-empty here; Update schedules this only when it holds an item.
		AudioClip next = queue.First.Value;

		Debug.Log("Dequeue and play: "+next.name);

		queue.RemoveFirst();

		playingQueuedClip = false;

		// If another clip started during the wait, Play puts this one at the end of the queue
		// again.
		Play (next);
	}

	/// <summary>
	/// Gets the speech AudioSource component
	/// </summary>
	/// <returns>
	/// The source.
	/// </returns>
	public AudioSource GetSource()
	{
		return source;
	}
}
