/*
 * Singleton holding the textures, layout rects, click sounds and flash settings that
 * LevelIcon.RenderGUI reads for every map icon.
 */
using UnityEngine;

public class LevelIconFactory : SingletonScript<LevelIconFactory>
{
	
	public Texture starIcon;
	public Texture2D lockedFrame;
	public Texture2D unlockedFrame;
	
	/// <summary>
	/// Alpha is sin(flashSpeed*pi*t)*0.5+0.5, which ranges from 0 to 1. With flashSpeed 1, one
	/// pulse takes 2 seconds of real time, so it keeps flashing while timeScale is zero.
	/// </summary>
	public Color flashColor {
		get {
			return new Color(1, 1, 1, Mathf.Sin(flashSpeed * Mathf.PI * Time.realtimeSinceStartup) * 0.5f + 0.5f);
		}
	}
 
	public Texture unplayed;
	public Texture highlighted;
	public Texture highlightedGold;
	public Texture padlock;
	public Texture checkmark;
	
	public Rect padlockRect;
	
	public float flashSpeed;
	
	public Texture mastered;
	[HideInInspector] public Rect masteredRect;
	
	public LevelIcon[] icons;
	
	public AudioCrumb mapClick;
	public AudioCrumb mapDenyClick;
	
	[HideInInspector] public Rect levelNamePlateRect;
}
