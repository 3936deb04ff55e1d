using UnityEngine;

public class CollectableManager : SingletonScript<CollectableManager>
{
	private float lastPickup;
	public float timeToSwitchSongs = 4.5f;  // the song will magically switch to the one you just earned if the player hasn't explicitly pressed a key to NOT switch to that song within this amount of time.
	
	public void PickupSong(bool alreadyGotIt) {	
		if(alreadyGotIt) {
			Messager.Message( Localize.Get("You already had this song, but press enter to open the Bonus Music Player!"));
		} else {
			Messager.Message( Localize.Get("You got the song from this level! Press enter to open the Bonus Music Player!"));
		}
		// The message closes when the song-switch window ends, so the prompt and the Enter check
		// share one duration.
		Messager.Dismiss(timeToSwitchSongs);
		SingletonScript<LevelCompleteManager>.i.GotCollectable();	
		MusicManager.i.UpdateTrackListing();
		lastPickup = Time.time;
	}

	// If the player presses enter within a few seconds of picking up the song
	public void Update() {
		// if the player got the song in the last X seconds
		if (lastPickup > 0f && Time.time < lastPickup + timeToSwitchSongs)
			// If the player presses enter or return to play the song
			if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
				// Play music and turn off countdown in case of error, and to prevent attempting to do this multiple times, which could do something bad.
				lastPickup = 0;
				MusicManager.i.PlaySongFromCollectableForThisLevel();
				SingletonScript<MainMenu>.i.LoadMp3Player();  // go to music menu
			}
	}
}
