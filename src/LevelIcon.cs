/*
 * Represents one serializable level button on the map and reports clicks to its owning
 * MapDelegate. SetParent must run before RenderGUI, because RenderGUI calls parent.IsSelected.
 * Using the shared LevelIconFactory, RenderGUI draws a highlight when selected, the localized name
 * plate, and the state-dependent icon button. It then adds a padlock, mastered or flashing
 * overlay.
 */
using UnityEngine;

[System.Serializable]
public class LevelIcon
{
	public enum State
	{
		locked, unplayed, played, starred
	}
	
	public string levelName;
	public State state;
	public Rect rect;
	public Texture iconLocked;
	public Texture iconUnlocked;
	private string currentIconStyle;
	private Texture currentTexture;
	
	public string loadScene;
	
	private MapDelegate parent;
	
	public bool perry;
	
	public bool label;
	
	public void SetParent(MapDelegate parent)
	{
		this.parent = parent;
	}
	
	public void RenderGUI(LevelIconFactory factory)
	{	
		// Starred icons get the gold highlight, and every other selected state gets the plain one.
		if (parent.IsSelected(this))
		{
			if (state == State.starred)
			{
				GUI.DrawTexture(rect, factory.highlightedGold);
			} else {
				GUI.DrawTexture(rect, factory.highlighted);
			}
		}
		
		// The factory's plate rect is an offset from this icon's rect, so one layout serves every
		// icon.
		Rect namePlate = new Rect(rect.x + factory.levelNamePlateRect.x, rect.y + factory.levelNamePlateRect.y, factory.levelNamePlateRect.width, factory.levelNamePlateRect.height);
		GUIx.LabelShadow(namePlate, Localize.Get(levelName), "namePlate");
		
		// Only the locked state uses iconLocked. Played and unplayed share both texture and style,
		// and differ only by the flashing overlay drawn below.
		switch (state)
		{
			case State.starred:
				currentIconStyle = "levelIconStarred";
				currentTexture = iconUnlocked;
				break;
			case State.played:
				currentIconStyle = "levelIconUnlocked";
				currentTexture = iconUnlocked;
				break;
			case State.locked:
				currentIconStyle = "levelIconLocked";
				currentTexture = iconLocked;
				break;
			case State.unplayed:
				currentIconStyle = "levelIconUnlocked";
				currentTexture = iconUnlocked;
				break;
				
		}
		
		
		if (GUI.Button(rect, currentTexture, currentIconStyle))
		{
			// Locked icons still receive the click but only play the deny sound. An unlocked icon
			// with an empty loadScene is still selected and only logs a warning.
			if (state != State.locked)
			{
				
				parent.ClickedOn(this);
				if (factory.mapClick != null) factory.mapClick.Play();
				if (loadScene == "") Debug.LogWarning("No level specified for this button: " + Localize.Get(levelName));
				
			} else {
				
				if (factory.mapDenyClick != null) factory.mapDenyClick.Play();
				
			}
		}
		
		
		// The same rect places the padlock for locked levels and the mastered mark for starred
		// ones.
		Rect padlock = new Rect(rect.x + factory.padlockRect.x, rect.y + factory.padlockRect.y, factory.padlockRect.width, factory.padlockRect.height);
		if (state == State.locked)
		{
			GUI.DrawTexture(padlock, factory.padlock);
		} 
		
		if (state == State.starred)
		{
			GUI.DrawTexture(padlock, factory.mastered);
		}
		
		if (state == State.unplayed)
		{
			// The unplayed overlay pulses through flashColor's alpha. GUI.color is reset to white
			// afterwards so later draws are not tinted.
			GUI.color = factory.flashColor;
			GUI.DrawTexture(rect, factory.unplayed);
		}
		
		GUI.color = Color.white;
	}
}
