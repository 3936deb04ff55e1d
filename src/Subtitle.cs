/*
 * Draws the current subtitle in an immediate-mode GUI box, styled normal or large by whichever
 * setter ran last; before any setter textSize is 0 and nothing is drawn. Text is localized each
 * frame.
 */
using UnityEngine;

public class Subtitle : MonoBehaviour {
    public GUISkin skin;
    private Rect subtitleRect;
    private Rect rect;
    private int textSize;
    public Vector3 testVector;
    private string subtitleString;
    public int heightClamp;
    private void OnGUI() {
        GUI.skin = skin;
        MainMenuDelegate.ScaleGUIToHeight(heightClamp);
        // Below heightClamp the rect is recentred horizontally; otherwise it is used as is.
        if (Screen.height < heightClamp) {
            rect = MainMenuDelegate.CenterHorizontally(subtitleRect);
        } else {
            rect = subtitleRect;
        }
        if (textSize == 1) {
            GUI.Box(rect, Localize.Get(subtitleString), "subtitles");
        }
        if (textSize == 2) {
            GUI.Box(rect, Localize.Get(subtitleString), "subtitlesLarge");
        }
    }
    private void SetSubtitle(string subtitle) {
        textSize = 1;
        subtitleString = subtitle;
    }
    private void SetLargeSubtitle(string subtitle) {
        textSize = 2;
        subtitleString = subtitle;
    }
}
