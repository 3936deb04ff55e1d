/*
 * Holds the main menu song that MusicManager plays when no GameManager exists.
 */
using UnityEngine;

public class MainMenuManager : SingletonScript<MainMenuManager> 
{
	public AudioClip menuSong;
}
