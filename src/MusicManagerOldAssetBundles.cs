/*
 * Declares an empty component deriving from SingletonScript<MusicManager>.
 */
using UnityEngine;

public class MusicManagerOldAssetBundles : SingletonScript<MusicManager> 
{
	
	
}
