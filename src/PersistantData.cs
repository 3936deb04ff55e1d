using System;
using UnityEngine;

public class PersistantData {
	static private String _beaten = "_beaten";
	static private String _gotMusic = "_gotMusic";
	static private String _time = "_time";
	static private String _silverTime = "_silverTime";
	static private String _goldTime = "_goldTime";
	static private String _orbs = "_orbs";
	static private String _totalOrbs = "_totalOrbs";
	static private String _score = "_score";

	// If this level had data, return a persistant data object with
	// that data.  Otherwise return null (and thus you'll need a 
	// .toString() or null check for this data).
	static public PersistantData GetForLevel(string name) {
		// A level counts as having data only when its "_beaten" key exists; the other keys may be
		// absent and then read as 0.
		name = StripName(name);
		if (!PlayerPrefs.HasKey(name + _beaten)) { 
			return null;
		}
		return new PersistantData(name,
						PlayerPrefs.GetInt(name + _gotMusic) == 1,
						PlayerPrefs.GetFloat(name + _time),
						PlayerPrefs.GetFloat(name + _silverTime),
						PlayerPrefs.GetFloat(name + _goldTime),						
						PlayerPrefs.GetInt(name + _orbs),
						PlayerPrefs.GetInt(name + _totalOrbs),
						PlayerPrefs.GetInt(name + _score));
	}
		
	// store this information if it's better than what you had before.
	// Ignore rules (such as you can't get music from this level anymore) unless the rules don't have anything stored already.
	// Notice that time and orbs don't have the same rules in this function.
	// This is not entirely explicit in the Levels, due to laziness, but this function makes some assumptions about time (lower is better, -1 means not gotten yet) and orbs (higher is better, 0 is the assumed default).
	static public void SetForLevel(string name, bool gotMusic, float time, float silverTime, float goldTime, int orbs, int totalOrbs, int score) {
		var current = GetForLevel(name);  // attempting to get this level data
		if (current == null) {  // set it if we don't have it.
			// On first save the incoming values become the baseline, so the min and max below keep
			// them.
			current = new PersistantData(name = StripName(name), gotMusic, time, silverTime, goldTime, orbs, totalOrbs, score);
		}
		// A level saved for the first time goes through StripName here, but an existing one is
		// saved under the name passed in; StripName returns the name unchanged, so both give the
		// same keys.
		PlayerPrefs.SetInt(name + _beaten, 1);
			PlayerPrefs.SetInt(name + _gotMusic, !gotMusic && !current.gotMusic ? 0 : 1);
			// Lower time is better, so the stored time only falls; -1 (not gotten) gives way to any
			// real time.
			PlayerPrefs.SetFloat(name + _time, current.time < 0 || (time >= 0 && time < current.time) ? time : current.time);
			PlayerPrefs.SetFloat(name + _silverTime, silverTime);  // break rules and reset silver along with gold
			PlayerPrefs.SetFloat(name + _goldTime, goldTime);  // use values from latest level because they've possibly been updated in the level design
			PlayerPrefs.SetInt(name + _orbs, Math.Max(orbs, current.orbs));
			PlayerPrefs.SetInt(name + _totalOrbs, totalOrbs);  // use values from latest level.
			PlayerPrefs.SetInt(name + _score, Math.Max(score, current.score));
	}

	// Sets this info, but not anything else (used for bonus music)
	static public void SetJustMusicForLevel(string name, bool gotMusic) {
		name = StripName(name);
		PersistantData current = GetForLevel(name);  // attempting to get this level data
		// The music flag is only ever raised: with earlier data it keeps a stored 1 even when
		// gotMusic is false.
		PlayerPrefs.SetInt(name + _gotMusic, (current == null ? gotMusic : (gotMusic || current.gotMusic)) ? 1 : 0);
	}
	
	// check just if we have this music
	static public bool MusicForLevel(string name) {
		name = StripName(name);
		return (PlayerPrefs.GetInt(name + _gotMusic) == 1);
	}
	
	public enum Trophy {
		Gold, Silver, None
	}

	static private string StripName(string name) {
		return name;
	}
	
	public String levelName;									// string name
	public bool gotMusic;									// got the music on this level
	public float time;											// best time recorded on this level
	public float silverTime;
	public float goldTime;
	public int orbs;										// orbs found by player on this level
	public int totalOrbs;									// total orbs possible in this level
	public int score;										// best score for the level
	
	public PersistantData(string levelName, bool gotMusic, float time, float silverTime, float goldTime, int orbs, int totalOrbs, int score) {			
		this.levelName = levelName;
		this.gotMusic = gotMusic;
		this.time = time;
		this.silverTime = silverTime;
		this.goldTime = goldTime;
		this.orbs = orbs;
		this.totalOrbs = totalOrbs;
		this.score = score;
	}
	
	public Trophy timeTrophy {
		get {
			// There is one second of slack, so with gold at 60 a time of 61.0 still earns gold.
			if (time <= goldTime + 1f)
				return Trophy.Gold;
			if (time <= silverTime + 1f)
				return Trophy.Silver;
			return Trophy.None;			
		}
	}

	public Trophy orbTrophy {
		get {
			// With zero total orbs, 0 == 0 gives gold.
			if (orbs == totalOrbs)  // this goes first, so a level with no orbs can be made gold, since you can't "not" win silver for getting all orbs if you got all orbs.  
				return Trophy.Gold;
			if (OrbManager.Is80Percent(orbs, totalOrbs))
				return Trophy.Silver;
			return Trophy.None;
		}
	}

	public bool allTrophies {
		get {
			return ((orbTrophy == Trophy.Gold) && (timeTrophy == Trophy.Gold) && gotMusic);			
		}
	}

	public override String ToString() {
		return "(music:" + (gotMusic ? "yes" : "no") + " time:" + time + "(" + timeTrophy + ") orbs:" + orbs + "(" + orbTrophy + ") score:" + score + ")"; 
	}
	
}
