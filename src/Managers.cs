/*
 * Declares an empty component deriving from SingletonScript<Managers>.
 */
using UnityEngine;

public class Managers : SingletonScript<Managers> 
{

	
	
}
