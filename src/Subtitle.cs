/// <summary>
/// Draws the current subtitle each GUI pass, localized at draw time so a language change shows at
/// once.
/// </summary>
public class Subtitle : UnityEngine.MonoBehaviour {
    public UnityEngine.GUISkin skin;
    private UnityEngine.Rect subtitleRect;
    private UnityEngine.Rect rect;
    private int textSize;
    public UnityEngine.Vector3 testVector;
    private string subtitleString;
    public int heightClamp;
    private void OnGUI() {
        UnityEngine.GUI.skin = skin;
        MainMenuDelegate.ScaleGUIToHeight(heightClamp);
        // Centred only on screens shorter than heightClamp.
        if (UnityEngine.Screen.height < heightClamp) {
            rect = MainMenuDelegate.CenterHorizontally(subtitleRect);
        } else {
            rect = subtitleRect;
        }
        // textSize 0 shows nothing, so nothing draws until a setter runs.
        if (textSize == 1) {
            UnityEngine.GUI.Box(rect, Localize.Get(subtitleString), "subtitles");
        }
        if (textSize == 2) {
            UnityEngine.GUI.Box(rect, Localize.Get(subtitleString), "subtitlesLarge");
        }
    }
    /// <summary>
    /// Private, so it is reached by SendMessage-style calls.
    /// </summary>
    private void SetSubtitle(string subtitle) {
        textSize = 1;
        subtitleString = subtitle;
    }
    private void SetLargeSubtitle(string subtitle) {
        textSize = 2;
        subtitleString = subtitle;
    }
}
