/*
 * Supplies the base class for main-menu screens, which design their layouts in a fixed 1500×1000
 * space, plus static helpers that turn those design rects into screen positions. RescaleRect maps
 * fractional rects into a clip rect. ShiftPosition and LerpRect blend a layout between a
 * narrow-screen and a wide-screen version. The ScaleGUIToHeight and ScaleGUIToWidth methods set
 * GUI.matrix, so they must be called before anything is drawn in design units. Subclasses
 * implement RenderGUI, and BackButton switches the menu to another delegate.
 */
using UnityEngine;

public abstract class MainMenuDelegate : Script {
    public static int baseWidth = 1500;
    public static int baseHeight = 1000;

    public static float wideRatio = 1.77f;
    public static float narrowRatio = 1280.0f / 1024.0f;

    public AudioCrumb buttonClick;
    
    public abstract void RenderGUI(Rect clipRect);

    /// <summary>
    /// Treats rect as fractions of clipRect. For example, clip (100,50,800,600) and rect
    /// (0.25,0.5,0.5,0.1) give (300,350,400,60).
    /// </summary>
    public static Rect RescaleRect(Rect clipRect, Rect rect) {
        float width = clipRect.width;
        float height = clipRect.height;

        Rect buttonRect = new Rect(
                clipRect.x + rect.x * width,
                clipRect.y + rect.y * height,
                rect.width * width,
                rect.height * height
                );
        return buttonRect;
    }
    
    public static Rect ShiftPosition(Rect wideRect, Rect narrowRect) {
        // The aspect ratio is clamped to [1.25, 1.77] and mapped to 0..1. A 16:10 screen (1.6)
        // gives (1.6-1.25)/0.52 ≈ 0.67 of the way from narrowRect to wideRect.
        float width = Mathf.Clamp((float)Screen.width/Screen.height, narrowRatio, wideRatio);
        float delta = (width - narrowRatio) / (wideRatio - narrowRatio);
        return LerpRect(narrowRect, wideRect, delta);
    }

    public static Rect LockRight(Rect position) {
        // Keeps the rect's distance from the right edge constant at height-based scale. At
        // 1920×1080 the scale is 1.08, so x=1400 becomes 1920-100*1.08=1812 pixels, which is
        // 1677.8 once divided back into design units.
        float scale = (float)Screen.height / baseHeight;
        float x = Screen.width - (baseWidth - position.x) * scale;
        return new Rect(x / scale, position.y, position.width, position.height);
    }

    protected static void BackButton(Rect clipRect, MainMenuDelegate theDelegate)
    {
        Rect backButtonArea = new Rect(0, 0, 0.3f, 0.3f);
        if (GUI.Button(RescaleRect(clipRect, backButtonArea), "Back"))
        {
            Debug.Log("back button");
            MainMenu.i.SetDelegate(theDelegate);
        }
    }

    /// <summary>
    /// Interpolates each component linearly. t=0 returns a, t=1 returns b, and the code does not
    /// clamp t.
    /// </summary>
    public static Rect LerpRect(Rect a, Rect b, float t) {
        Rect c = new Rect(
            b.x - a.x,
            b.y - a.y,
            b.width - a.width,
            b.height - a.height
        );
        
        return new Rect(
            a.x + c.x * t,
            a.y + c.y * t,
            a.width + c.width * t,
            a.height + c.height * t
        );
    }

    public static void ScaleGUIToHeight(
        float heightClamp // for when there is so much vertical space that it doesn't scale above a certain height to preserve horizontal space
    ) {
        float scale;
        // A heightClamp of 0 means no clamp: the scale is simply screen height over 1000.
        if(heightClamp == 0) {
            scale = (float)Screen.height / baseHeight;
        }
        else {
            scale = Mathf.Clamp((float)Screen.height, 0, heightClamp) / baseHeight;
        }
        Vector3 scaleVector = new Vector3(scale, scale, 1);
        Vector3 offsetVector = Vector3.zero;
        // With a clamp, the scaled 1500-wide layout is centred. For example, a clamp of 800 on a
        // 1920×1200 screen gives scale 0.8, width 1200 and offset (360, 200).
        if(Screen.height > heightClamp && heightClamp != 0) {
            float width = (float)baseWidth / baseHeight * heightClamp;
            offsetVector.x = (Screen.width - width) * 0.5f;
            offsetVector.y = (Screen.height - heightClamp) * 0.5f;
            
        }
        GUI.matrix = Matrix4x4.TRS(offsetVector, Quaternion.identity, scaleVector);
    }
    public static void ScaleGUIToHeight() {
        ScaleGUIToHeight(0f);
    }
    
    public static float ScaleGUIToWidth() {
        float scale = (float)Screen.width / baseWidth;
        Vector3 scaleVector = new Vector3(scale, scale, 1);
        GUI.matrix = Matrix4x4x.ScaleAtOrigin(Vector3.zero, scaleVector);
        return scale;
    }

    public static Rect CenterRect(Rect rect) {
        // The visible design width is baseHeight times the aspect ratio. This is computed in
        // integers, so 1920×1080 gives 1777, and a 1500-wide rect then lands at x=138.5.
        float x = ((baseHeight * Screen.width / Screen.height) - rect.width)/2;
        float y = (baseHeight - rect.height)/2;
        return new Rect(x, y, rect.width, rect.height);
    }
    
    public static Rect CenterHorizontally(Rect rect) {
        float x = ((baseHeight * Screen.width / Screen.height) - rect.width)/2;
        return new Rect(x, rect.y, rect.width, rect.height);
    }
}
