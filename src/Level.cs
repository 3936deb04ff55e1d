using UnityEngine;

[System.Serializable]
public class Level {
	public string name;//Corresponds to the level button to iterate their position
	public string[] sceneNames;//A level is composed of a series of scenes. Ideally transitions from scene to scene wouldn't be visible in a well made level
	private int currentScene = 0;

	public string GetNextScene ()
	{
		// Wraps from last to first, e.g. with 3 scenes index 2 goes to 0.
		currentScene++;
		currentScene %= sceneNames.Length;
		return sceneNames [currentScene];
	}

	public string GetPreviousScene ()
	{
		// Length is added before the modulo because C# % keeps the sign. This way index 0 wraps to
		// Length-1, not -1.
		currentScene = currentScene - 1 + sceneNames.Length;
		currentScene %= sceneNames.Length;
		return sceneNames [currentScene];
	}
	
	public string CurrentScene ()
	{
		return sceneNames[currentScene];
	}
	
	public void setCurrent(string scene){
		// An unknown scene gives -1. CurrentScene then indexes outside the array, while
		// GetNextScene goes to 0.
		currentScene = System.Array.IndexOf (sceneNames, scene);
	}
}
