/*
 * Runs the level-select map: three pages of level icons, 1500 design units each, that scroll
 * horizontally. Below them sits a panel showing the best results for the hovered icon. Start calls
 * calculateCompletedLevels, which fills the static completed array and gives each icon a
 * locked/unplayed/played/starred state. canPlay, the wave checks and the page arrows all read that
 * array. Update eases scrollX toward the current page and turns the mouse position into a hover
 * selection through Select. Select caches the level's PersistantData in forLevel, and RenderGUI
 * draws trophies and stats from it.
 */
using UnityEngine;
using System;

public class MapDelegate : MainMenuDelegate {
    public GUISkin skin;
    public Texture background;
    public AudioCrumb buttonSlideSound;
    public Rect group;
    private Rect titleRect;
    public MainMenuDelegate backDelegate;

    public Rect buttonGroup;
    private Rect playRect;
    private Rect highscoreRect;
    
    private Rect mainBackgroundRect;
    public Texture mainBackground;
    public Texture mainBackgroundSelected;
    
    public Texture grayTrophyBadge;
    public Texture grayTrophyGear;
    public Texture grayTrophyTime;
    public Texture grayTrophyMusic;
    public Texture silverTrophyBadge;
    public Texture goldTrophyBadge;
    public Texture silverTrophyGear;
    public Texture goldTrophyGear;
    public Texture silverTrophyTime;
    public Texture goldTrophyTime;
    public Texture goldTrophyMusic;
    public Texture ferb;
    public Texture perry;
    private Rect ferbRect;
    private Rect perryRect;
    
    public Vector2 levelButtonOffset;
    
    private Rect trophy1Rect;
    private float trophySpacing;
    private Rect goalText;
    private float goalTextSpacing;
    private Rect statTitleRect;
    private Rect badgeRect;
    private Rect timeRect;
    
    public Rect leftArrowRect;
    public Rect rightArrowRect;
    
    /// <summary>
    /// The current horizontal scroll in design units. It eases toward page*1500, so it lags the
    /// page during a slide.
    /// </summary>
    private float scrollX;
    
    /// <summary>
    /// The index of the page being shown. The arrow buttons in RenderGUI only allow it to move
    /// within 0..2.
    /// </summary>
    private int page;
    
    /// <summary>
    /// Indexed by level, counting only icons that have a loadScene. An entry is true when saved
    /// data exists for that level or unlockAllLevels is set.
    /// </summary>
    private static bool[] completed;


    public bool unlockAllLevels = false;
    
    public void Update() {
        // Each frame closes 6% of the remaining gap to the target page, which gives an ease-out
        // slide.
        scrollX = Mathf.Lerp(scrollX, page * 1500, 0.06f);
        Vector3 mouse = Input.mousePosition;
        // Converts the mouse to design space: x becomes 0..1500 plus the scroll, and y is flipped
        // because Input.mousePosition starts at the bottom while GUI starts at the top.
        Vector3 position = new Vector3(
                (mouse.x/Screen.width)*1500f + scrollX,
                ((Screen.height - Input.mousePosition.y)/Screen.height)*1000f, 
                1
                );
        LevelIcon[] list = LevelIconFactory.i.icons;
        foreach(LevelIcon li in list) {
            // The first icon whose rect contains the mouse wins. If none does, the selection is
            // cleared.
            if(li.rect.Contains(position)) {
                Select(li);
                return;
            }
        }
        Select(null);
    }

    private LevelIcon selected;
    private PersistantData forLevel;
    
    public void Start() {
        calculateCompletedLevels(this);
    }

    public static void calculateCompletedLevels(MapDelegate md) {
        // md may be null. In that case icons get no parent and unlockAllLevels is not consulted,
        // so only saved data marks a level complete.
        int allIcons = LevelIconFactory.i.icons.Length;

        completed = new bool[allIcons];
        int i = 0;
        foreach(LevelIcon li in LevelIconFactory.i.icons) {
            if(md != null) {
                li.SetParent(md);
            }

            // don't bother with icons that aren't associated with a level.
            if(li.loadScene == null) {
                continue;
            }
            PersistantData forLevel = PersistantData.GetForLevel(li.loadScene);
            // Slots for skipped icons are never written, because i only advances for icons with a
            // level.
            completed[i] = (forLevel != null || (md != null && md.unlockAllLevels));

            // Checking canPlay inside this loop works because every prerequisite it reads has a
            // lower index and has therefore already been filled. With unlockAllLevels, later
            // levels open up but still show as unplayed when they have no saved data.
            if(!canPlay(i)) {
                li.state = LevelIcon.State.locked;
            }
            else if(forLevel == null) {
                li.state = LevelIcon.State.unplayed;
            }
            else if(forLevel.allTrophies) {
                li.state = LevelIcon.State.starred;
            }
            else {
                li.state = LevelIcon.State.played;
            }
            i++;
        }
    }
    

    public void DefaultHighlight() {

        // Finds the first level that can be played but is not yet complete, or -1 when there is
        // none.
        int iconToHighlight = -1;
        for(int i=0; i<LevelIconFactory.i.icons.Length; i++) {
            if(canPlay(i) && !completed[i]) {
                iconToHighlight = i;
                break;
            }
        }
        Debug.Log("Level index of next level is: " + iconToHighlight);

        // calculate which page user should be on:
        if(iconToHighlight > 6 && canPlay(7)) {
            if(iconToHighlight > 12 && canPlay(7)) {
                page = 2;
            }
            else {
                page = 1;
            }
        }
        else {
            page = 0;
        }
        // With t=1 the scroll snaps straight to the page, so Select is not blocked by a slide in
        // progress.
        scrollX = Mathf.Lerp(scrollX, page * 1500, 1f);
    }

    /// <summary>
    /// Wave 1 is levels 0–6 and wave 2 is levels 7–12. Both need completed to hold at least 13
    /// entries.
    /// </summary>
    public static bool finishedWave1() {
        return completed[0] && completed[1] && completed[2] && completed[3] && completed[4] && completed[5] && completed[6];
    }
    
    public static bool finishedWave2() {
        return completed[7] && completed[8] && completed[9] && completed[10] && completed[11] && completed[12];
    }

    /// <summary>
    /// Only the listed indexes have prerequisites. Index 0 is always playable. Indexes 7, 8, 13, 14
    /// and those above 18 need only wave 1, through the check on indexes above 6.
    /// </summary>
    public static bool canPlay(int levelIndex) {
        // levels 1 and 2
        if(levelIndex == 1 || levelIndex == 2) {
            return completed[0];
        }
        if(levelIndex == 3) {
            return completed[0] && completed[1];
        }
        if(levelIndex == 4) {
            return completed[0] && completed[2];
        }
        if(levelIndex == 5) {
            return completed[0] && completed[1] && completed[3];
        }
        if(levelIndex == 6) {
            return completed[0] && completed[2] && completed[4];
        }
        if(levelIndex > 6 && !finishedWave1()) {
            return false;
        }
        if(levelIndex == 9) {
            return completed[7];
        }
        if(levelIndex == 10) {
            return completed[8];
        }
        if(levelIndex == 11) {
            return completed[7] && completed[9];
        }
        if(levelIndex == 12) {
            return completed[8] && completed[10];
        }
        if(levelIndex == 15) {
            return completed[13];
        }
        if(levelIndex == 16) {
            return completed[14];
        }
        if(levelIndex == 17) {
            return completed[13] && completed[15];
        }
        if(levelIndex == 18) {
            return completed[17];
        }
        return true;
    }

    public bool canAdvance() {
        if(page == 0) return finishedWave1();
        if(page == 1) return finishedWave2();
        // Page 2 is the last page, so there is never a next page to advance to.
        return false;    
    }

    public void slideRight() {
        page++;
        Select(null);
    }

    public void slideLeft() {
        page--;
        Select(null);
    }

    public void ClickedOn(LevelIcon li) {
        Select(li);
        // A locked icon makes Select clear the selection, so nothing loads. An empty loadScene
        // also loads nothing.
        if (selected != null && selected.loadScene != "") {
            if (buttonClick != null) {
                buttonClick.Play();
            }
            LoadManager.i.Load(selected.loadScene);
        }
    }
    
    public void Select(LevelIcon li) {
        // Selection changes are ignored while the scroll is more than 50 design units from the
        // target page, so icons sliding under the cursor are not picked.
        if(Mathf.Abs(scrollX - page * 1500) > 50) return;
        if(li != null && li.state == LevelIcon.State.locked) {
            Select(null);
            return;
        }
        selected = li;
        if(selected != null) {
            // forLevel stays null when the level has no saved data. RenderGUI then shows the
            // "Click to Play!" panel instead of stats.
            forLevel = PersistantData.GetForLevel(li.loadScene);
        }
        else {
            forLevel = null;
        }
    }

    public bool IsSelected(LevelIcon li) {
        return selected == li;
    }

    public override void RenderGUI(Rect clipRect) {
        GUI.skin = skin;
        ScaleGUIToHeight();
        
        GUI.BeginGroup(CenterRect(group));

        GUI.DrawTexture(group, background);
        GUI.DrawTexture(ferbRect, ferb);
        GUI.DrawTexture(perryRect, perry);
        
        GUIx.LabelShadow(titleRect, Localize.Get("Choose a Level..."), "levelSelectTitle");
        
        // The right arrow shows as a disabled box until the current page's wave is finished, and
        // it is not drawn at all on page 2.
        if (page < 2 && canAdvance()) {
            if (GUI.Button(rightArrowRect, "", "rightLevelSelect")) {
                if (buttonSlideSound != null) {
                    buttonSlideSound.Play();
                }
                slideRight();
            }
        }
        else if (page < 2 && !canAdvance()) {
            GUI.Box(rightArrowRect, "", "rightLevelSelectDisabled");
        }

        if (page > 0) {
            if (GUI.Button(leftArrowRect, "", "leftLevelSelect")) {
                if (buttonSlideSound != null) {
                    buttonSlideSound.Play();
                }
                slideLeft();
            }
        }

        // The icon strip is 4500 wide, three pages of 1500. It is shifted left by scrollX, so each
        // icon's rect stays in the same strip coordinates that Update hit-tests against.
        GUI.BeginGroup(new Rect(-scrollX + levelButtonOffset.x, 0 + levelButtonOffset.y, 4500f, 1000f));
        LevelIconFactory factory = LevelIconFactory.i;
        foreach(LevelIcon li in factory.icons) {
            li.RenderGUI(factory);
        }
        GUI.EndGroup();
        
        // forLevel is only set when something is selected, so selected is non-null in this branch.
        // Its perry flag picks badge art or gear art for the orb trophy.
        if(forLevel != null) {
            Texture orbTrophy = null;
            if(forLevel.orbTrophy == PersistantData.Trophy.Gold) {
                orbTrophy = selected.perry ? goldTrophyBadge : goldTrophyGear;
            }
            else if(forLevel.orbTrophy == PersistantData.Trophy.Silver) {
                orbTrophy = selected.perry ? silverTrophyBadge : silverTrophyGear;
            }
            else {
                orbTrophy = selected.perry ? grayTrophyBadge : grayTrophyGear;
            }
            
            Texture timeTrophy = null;
            if(forLevel.timeTrophy == PersistantData.Trophy.Gold) {
                timeTrophy = goldTrophyTime;
            }
            else if(forLevel.timeTrophy == PersistantData.Trophy.Silver) {
                timeTrophy = silverTrophyTime;
            }
            else {
                timeTrophy = grayTrophyTime;
            }
            
            Texture musicTrophy = forLevel.gotMusic ? goldTrophyMusic : grayTrophyMusic;
            
            string orbs = "" + forLevel.orbs + "/" + forLevel.totalOrbs;
            string time = Utility.toMinuteSeconds(forLevel.time);
            string minTime = Utility.toMinuteSubSeconds(forLevel.goldTime);
            string maxTime = Utility.toMinuteSubSeconds(forLevel.silverTime);
            
            GUI.BeginGroup(mainBackgroundRect, mainBackgroundSelected);
            if(orbTrophy != null) {
                GUI.DrawTexture(trophy1Rect, orbTrophy);
            }
            if(musicTrophy != null) {
                // The three trophies sit in a row, each one trophy width plus trophySpacing to the
                // right of the one before.
                Rect trophyRect = new Rect(trophy1Rect.x + trophy1Rect.width + trophySpacing, trophy1Rect.y, trophy1Rect.width, trophy1Rect.height);
                GUI.DrawTexture(trophyRect, musicTrophy);
            }
            if(timeTrophy != null) {
                Rect trophyRect = new Rect(trophy1Rect.x + (trophy1Rect.width + trophySpacing) * 2f, trophy1Rect.y, trophy1Rect.width, trophy1Rect.height);
                GUI.DrawTexture(trophyRect, timeTrophy);
            }
            
            // The goal labels form three columns of two rows. The time column puts the silver
            // target on top and the gold target below.
            GUIx.LabelShadow(goalText, Localize.Get("80%"), "silverGoal");
            Rect time80Text = new Rect(goalText.x, goalText.y + goalText.height, goalText.width, goalText.height);
            GUIx.LabelShadow(time80Text, Localize.Get("100%"), "goldGoal");
            
            Rect music100Text = new Rect(goalText.x + goalText.width + goalTextSpacing, goalText.y, goalText.width, goalText.height);
            GUIx.LabelShadow(music100Text, Localize.Get("Hidden"), "musicGoal");
            Rect musicText = new Rect(goalText.x + goalText.width + goalTextSpacing, goalText.y + goalText.height, goalText.width, goalText.height);
            GUIx.LabelShadow(musicText, Localize.Get("Music"), "musicGoal");
            
            Rect time100Text = new Rect(goalText.x + 2*(goalText.width + goalTextSpacing), goalText.y, goalText.width, goalText.height);
            GUIx.LabelShadow(time100Text, maxTime, "silverGoal");
            Rect timeText = new Rect(goalText.x + 2*(goalText.width + goalTextSpacing), goalText.y + goalText.height, goalText.width, goalText.height);
            GUIx.LabelShadow(timeText, minTime, "goldGoal");
            
            GUIx.LabelShadow(badgeRect, selected.perry ? Localize.Get("Badges Collected") : Localize.Get("Gears Collected"), "statTitle");
            // Each value is drawn one row below its title, raised 3 units so the two sit closer
            // together.
            Rect badgeNumberRect = new Rect(badgeRect.x, badgeRect.y + badgeRect.height - 3, badgeRect.width, badgeRect.height);
            GUIx.LabelShadow(badgeNumberRect, orbs, "stat");
            GUIx.LabelShadow(timeRect, Localize.Get("Time"), "statTitle");
            Rect timeNumberRect = new Rect(timeRect.x, timeRect.y + timeRect.height - 3, timeRect.width, timeRect.height);
            GUIx.LabelShadow(timeNumberRect, time, "stat");
                        
            GUIx.LabelShadow(statTitleRect, Localize.Get("Your Best")+":", "statTitleLevelSelect");

            GUI.EndGroup();
        }
        else {
            GUI.BeginGroup(mainBackgroundRect, mainBackground);
            if(selected == null) {
                Color color = Color.white;
                // Alpha pulses between 0.5 and 1.0 with a 2-second period. GUI.color is reset
                // afterwards so later drawing is not faded.
                color.a = Mathf.Sin(Mathf.PI * Time.realtimeSinceStartup) * 0.25f + 0.75f;
                GUI.color = color;
                Rect titleRect4 = new Rect(0, 0, mainBackgroundRect.width, mainBackgroundRect.height);
                GUIx.LabelShadow(titleRect4, Localize.Get("Select a Level"), "statTitleLevelSelectBig");
                GUI.color = Color.white;

            }
            else {
                Rect titleRect4 = new Rect(0, -30, mainBackgroundRect.width, mainBackgroundRect.height);
                GUIx.LabelShadow(titleRect4, Localize.Get("Click to Play!"), "statTitleLevelSelectBig");
                Rect titleRect3 = new Rect(0, 40, mainBackgroundRect.width, mainBackgroundRect.height);
                GUIx.LabelShadow(titleRect3, Localize.Get("You have not yet completed this level."), "silverGoal");
            }


            GUI.EndGroup();

        }
        
        GUI.EndGroup();
    }
}
