using UnityEngine;

public class PersistManager : SingletonScript<PersistManager> 
{
	/// <summary>
	/// Each prefab is created once under the name "+" plus its name and survives scene loads.
	/// </summary>
	public GameObject[] requiredManagerPrefabs;


	public bool hasPlayedIntroCutscene { 
		get {
			return PlayerPrefs.GetInt("hasPlayedIntroCutscene") == 1;
		} 
		set {
			PlayerPrefs.SetInt("hasPlayedIntroCutscene", value ? 1 : 0);
		}
	}

	public void Start()
	{
		// first finds all game objects in the scene, and checks that they don't exist ('+' prefix) before creating them.
		foreach(GameObject requiredManagerPrefab in requiredManagerPrefabs)
		{
			// A leading "/" searches only root objects, so this finds the previously persisted
			// copy.
			if(GameObject.Find("/+" + requiredManagerPrefab.name) == null)
			{
				GameObject go = Script.Instantiate<GameObject>(requiredManagerPrefab);
				go.name = "+" + requiredManagerPrefab.name;

				DontDestroyOnLoad(go);
			}
		}
	}
}
