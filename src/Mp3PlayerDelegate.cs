/*
 * Draws the bonus music player overlay: a scrollable one-column list of available tracks plus
 * transport buttons, with markers on the rows that are playing or loading. RenderGUI only changes
 * fields such as selectedSong, isPaused and the static autoMode. Update then passes those changes
 * to MusicManager: a change in selectedSong compared with oldIndex loads and plays that track, and
 * autoMode turning on restarts the default song. PlayNextSong sets oldIndex to -1 to force Update
 * to start a track again.
 */
using UnityEngine;
using System.Collections;

public class Mp3PlayerDelegate : MainMenuDelegate {
    public GUISkin mp3PlayerSkin;
    
    public
    int currentSongIndex = 0;

    private Rect mp3PlayerGroup;
    private Rect buttonGroup;
    private Rect playButton;
    private Rect nextButton;
    private Rect previousButton;
    private Rect shuffleButton;
    private Rect repeatButton;
    private Rect muteButton;
    private Rect autoToggleGroup;
    private Rect autoButton;
    private Rect manualButton;
    private Rect closeButton;
    public Texture isPlaying;
    public Texture isLoading;
    private Rect isPlayingRect;
    private Rect isLoadingRect;
    private Rect scrollWindow;
    private Rect viewRect;
    private Rect nameColumn;
    public float rowHeight = 40;
    
    private Vector2 scrollPosition;
    protected string[] songs;
    private int selectedSong = 0;
    /// <summary>
    /// The last index handed to MusicManager. A mismatch with selectedSong makes Update start
    /// playback.
    /// </summary>
    private int oldIndex;
    
    public Texture scrollBack;
    private Rect scrollBackRect;

    private bool isPaused = false;
    private bool shuffle = false;
    private bool repeatOne = false;
    /// <summary>
    /// The autoMode value from the previous Update, used to detect the moment it turns on.
    /// </summary>
    private bool prevAutoMode = true;

    /// <summary>
    /// Static, so the setting is shared by every instance and survives this delegate being closed.
    /// </summary>
    public static bool autoMode = true;
    
    private IEnumerator Start() {
        // Waits one frame before reading MusicManager's paused state and building the track list.
        yield return 0;
        isPaused = SingletonScript<MusicManager>.i.musicPaused;
        UpdateTrackListing();
        prevAutoMode = autoMode;
    }

    public void UpdateTrackListing() {
        // Sized to the available tracks, so each row's index is MusicManager's index for that
        // track.
        songs = new string[MusicManager.GetAvailableTracks().Length];
        int i=0;
        foreach(MusicManager.Song s in MusicManager.GetAvailableTracks()) {
            if(s.IsAvailable()) {
                songs[i] = s.GetDisplayName();
                i++;
            }
        }
        
        // Both the selection grid and the scroll content are rowHeight per row. For example, 10
        // tracks at 40 give 400.
        float songsHeight = rowHeight * songs.Length;
        nameColumn.height = songsHeight;
        viewRect.height = songsHeight;
    }

    public override void RenderGUI(Rect clipRect) {
        GUI.skin = mp3PlayerSkin;
        
        Rect fullScreenCover = new Rect(0, 0, 1920f, 1200f);
        // This is drawn before this method sets the scale matrix.
        GUI.Box(fullScreenCover, "", "blackfade");
        
        // RenderGUI can run before Start's delayed frame, so the list is built here when it is
        // missing.
        if(songs == null) {
            UpdateTrackListing();
        }

        ScaleGUIToHeight();
        GUI.BeginGroup(CenterRect(mp3PlayerGroup), "", "mp3Background");
        
        // The scroll backing texture appears only when there are more than four rows.
        if(songs.Length > 4) {
            GUI.DrawTexture(scrollBackRect, scrollBack);
        }
        
        scrollPosition = GUI.BeginScrollView(scrollWindow, scrollPosition, viewRect);

        selectedSong = GUI.SelectionGrid(nameColumn, selectedSong, songs, 1, new GUIStyle(mp3PlayerSkin.GetStyle("songSelect"))); 

        for(int i=0; i<songs.Length; i++) {
            if(SingletonScript<MusicManager>.i.IsPlaying(i)) {
                // Row i occupies y = rowHeight*i in the scroll content, matching the selection
                // grid's layout.
                Rect isPlayingGroupRect = new Rect(viewRect.x, rowHeight * i, viewRect.width, rowHeight);
                GUI.BeginGroup(isPlayingGroupRect, "");
                GUI.DrawTexture(isPlayingRect, isPlaying);
                GUI.EndGroup();
            }
            else if(SingletonScript<MusicManager>.i.IsLoading(i)) {
                Rect isLoadingGroupRect = new Rect(viewRect.x, rowHeight * i, scrollWindow.width, rowHeight);
                GUI.BeginGroup(isLoadingGroupRect);
                Rect label = new Rect (nameColumn.x, nameColumn.y, scrollWindow.width, rowHeight - 1);
                GUI.Label(label, Localize.Get("[LOADING]"), "loading");
                GUI.DrawTexture(isLoadingRect, isLoading);
                GUI.EndGroup();
            }
        }

        GUI.EndScrollView();

        GUI.BeginGroup(buttonGroup);
        isPaused = GUI.Toggle(playButton, isPaused, "", "play");
        if(GUI.Button(nextButton, "", "next")) {
            PlayNextSong();
        }
        if(GUI.Button(previousButton, "", "previous")) {
            // Wraps backwards: index 0 with 5 songs becomes 4. Update then notices the change and
            // plays that track.
            selectedSong = (selectedSong - 1 + songs.Length) % songs.Length;
        }
        shuffle = GUI.Toggle(shuffleButton, shuffle, "", "shuffle");
        repeatOne = GUI.Toggle(repeatButton, repeatOne, "", "repeat");
        // Writes the global sound-off flag directly, with no handling in Update.
        ProgressManager.isSoundOff = GUIx.ToggleShadow(muteButton, ProgressManager.isSoundOff, Localize.Get("Mute"), "mute");

        GUI.BeginGroup(autoToggleGroup);
        Rect autoPlateRect = new Rect(0, 0, autoToggleGroup.width, autoToggleGroup.height);
        GUIx.LabelShadow(autoPlateRect, Localize.Get("Bonus Music Player"), "autoPlate");
        // The two toggles share autoMode; the second shows and sets its inverse, so a click on
        // either one flips it.
        autoMode = GUIx.ToggleShadow(autoButton, autoMode, Localize.Get("OFF"), "auto");
        autoMode = !GUIx.ToggleShadow(manualButton, !autoMode, Localize.Get("ON"), "manual");
        GUI.EndGroup();
        GUI.EndGroup();
        
        if(GUI.Button(closeButton, "", "close")) {
            // Asks MainMenu to go back to the previous delegate; the groups opened above are still
            // closed below this button.
            MainMenu.i.ReturnToPreviousDelegate();
        }
        
        GUI.EndGroup();
    }
    
    public void Update() {
        // Fires only on the frame autoMode goes from off to on, for example from the toggle or
        // from PlayNextSong with an empty list.
        if(!prevAutoMode && autoMode) {
            SingletonScript<MusicManager>.i.PlayDefaultSong();
        }
        // Picking a track unpauses, plays it and turns auto mode off. Recording oldIndex stops it
        // restarting on the next frame.
        if(oldIndex != selectedSong) {
            Debug.Log("Selected song to start playing is index: " + selectedSong);
            isPaused = false;
            SingletonScript<MusicManager>.i.LoadFromURLAndPlay(selectedSong);
            oldIndex = selectedSong;
            autoMode = false;
        }
        // Pushes the play toggle to MusicManager only when the two differ.
        if(isPaused != SingletonScript<MusicManager>.i.musicPaused) {
            SingletonScript<MusicManager>.i.PauseMusic(isPaused);
        }

        prevAutoMode = autoMode;
    }
    
    public void PlayNextSong() {
        Debug.Log("next song from within mp3 player.");
        if(songs.Length == 0) {
            autoMode = true;
            SingletonScript<MusicManager>.i.PlayDefaultSong();
            return;
        }
        if(repeatOne) {
            Debug.Log("    doing a repeat one.");
            // Setting oldIndex to -1 makes it differ from every valid index, so Update replays the
            // current track.
            oldIndex = -1;
        }
        else if(shuffle) {
            Debug.Log("    doing a shuffle.");
            // Adds a random offset in 0..songs.Length, wrapped. With 5 songs, index 2 and
            // Random.value 0.5 give (2+2+5)%5=4. An offset of 0 or songs.Length repeats the same
            // track, which still replays because oldIndex is -1.
            selectedSong = (selectedSong + (int)(Random.value * songs.Length) + songs.Length) % songs.Length;
            oldIndex = -1;
        }
        else {
            // Advances with wraparound: index 4 of 5 becomes 0.
            selectedSong = (selectedSong + 1 + songs.Length) % songs.Length;
            oldIndex = -1;
            Debug.Log("    doing a normal next song. New index is " + selectedSong + " (and old was " + oldIndex + ").");
        }
    }

}
