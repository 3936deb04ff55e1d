/*
 * Counts the orb value placed in a scene, tallies what the player picks up and shows a fading
 * counter. Start sums orbValue over OrbPickup objects plus each OrbExplosion's prefab value times
 * its count. Pickup adds to the tally, plays a sound, and at the full total spawns an effect on
 * the player. OnGUI shows the count after each pickup, and for good once all are found. Update
 * sets the label text on its first frame, then steps the star, music and extra materials through a
 * grid of UV tiles. OnDisable resets their offsets.
 */
using UnityEngine;

public class OrbManager : SingletonScript<OrbManager> 
{
	public int totalOrbCount;
	/// <summary>
	/// Sum of the orbValue passed to Pickup, not a count of objects; it is compared with
	/// totalOrbCount by equality.
	/// </summary>
	int gatheredOrbCount;
	
	/// <summary>
	/// Time.time of the last Pickup; OnGUI measures display and fade from it.
	/// </summary>
	float lastOrbPickup;
	public float orbPickupGUIDisplayTime;
	public float orbPickupGUIStartFadeTime;

	public AudioClip gotAnOrb;
	public AudioClip gotAllOrbs;
	public GameObject gotAllEffect;

	public Material ferbStarMaterial;
	public Material perryStarMaterial;
	public Material musicMaterial;

	public GUISkin skin;
	
	public Texture shield;
	public Texture gear;
	public Rect groupRect;
	Rect iconRect;
	Rect collectedRect;
	Rect infoRect;
	public string collectibleInfo;

    /// <summary>
    /// UV animation - these are moved around to acheive tile animation
    /// </summary>
	public Material starMaterial;
	public int uvTilesX = 1;
	public int uvTilesY = 1;
	public float uvFramesPerSecond = 15f;
	public Material[] animateThese = new Material[] {};

	/// <summary>
	/// Makes the first Update set collectibleInfo from the player type.
	/// </summary>
	bool resetOrbType;

	public void Awake() {
		resetOrbType = true;

		// Ferb gets the ferb star material; any other player type gets the perry one.
		if (SingletonScript<PlayerController>.i.playerType == PlayerController.PlayerType.Ferb) {
			starMaterial = ferbStarMaterial;
		} else {
			starMaterial = perryStarMaterial;
		}
	}

	/// <summary>
	/// Count the orbs
	/// </summary>
	public void Start()
	{
		// E.g. two pickups worth 1 and an explosion of count 5 whose prefab is worth 2 give 1 + 1
		// + 10 = 12.
		int tempTotalOrbCount = 0;
		foreach(OrbPickup p in Script.FindObjectsOfType<OrbPickup>())
		{
			tempTotalOrbCount += p.orbValue;
		}

		foreach(OrbExplosion p in Script.FindObjectsOfType<OrbExplosion>())
		{
			OrbPickup orbPickup = Script.GetComponentFrom<OrbPickup>(p.goodiePrefab);

			// Explosions whose goodiePrefab has no OrbPickup add nothing.
			if(orbPickup)
				tempTotalOrbCount += orbPickup.orbValue * p.count;
		}
		
		totalOrbCount = tempTotalOrbCount;
	}

	public void Pickup(GameObject go, int orbValue)
	{
		lastOrbPickup = Time.time;
		
		gatheredOrbCount += orbValue;
		// Only the pickup that makes the tally exactly equal to the total plays gotAllOrbs and
		// spawns the effect.
		if(FoundAllOrbs())
		{
			Player.PlayClip(gotAllOrbs);
			if(gotAllEffect)
			{
				GameObject effectGo = Script.Instantiate<GameObject>(gotAllEffect, Player.i.transform.position, Player.i.transform.rotation);
				// Parented so the effect follows the player.
				effectGo.transform.parent = Player.i.transform;
			}
		}
		else
		{
			Player.PlayClip(gotAnOrb);
		}

	}

	public void OnGUI()
	{
		// Hidden once the display time has passed, unless every orb is found; then the counter
		// stays drawn.
		if (Time.time >= lastOrbPickup + orbPickupGUIDisplayTime && gatheredOrbCount != totalOrbCount) {
			return;
		}

		// Alpha is 1 until orbPickupGUIStartFadeTime after a pickup, then falls linearly; e.g.
		// start 2 and display 4 give alpha 1 - (3 - 2)/(4 - 2) = 0.5 at 3 s.
		float fade = Mathf.Min(1, 1 - (((Time.time - lastOrbPickup) - orbPickupGUIStartFadeTime) / (orbPickupGUIDisplayTime - orbPickupGUIStartFadeTime)));
		
		Color guiColor = new Color(1, 1 ,1, fade);
		GUI.color = guiColor;
		MainMenuDelegate.ScaleGUIToHeight();
		GUI.skin = skin;

		GUI.BeginGroup(groupRect);
		// Perry shows the shield, any other player the gear.
		GUI.DrawTexture(iconRect, SingletonScript<PlayerController>.i.isPerry() ? shield : gear);
		GUIx.LabelShadow(collectedRect, OrbString());
		
		GUIx.LabelShadow(infoRect, collectibleInfo, "collectibleInfo");
		GUI.EndGroup();
	}

	public string OrbString()
	{
		return ""+gatheredOrbCount+" / "+totalOrbCount;
	}

	public int Orbs()
	{
		return gatheredOrbCount;
	}

	public bool FoundAllOrbs()
	{
		return gatheredOrbCount == totalOrbCount;
	}

	/// <summary>
	/// Gathered is a float so the ratio is not integer division; e.g. 8 of 10 gives 0.8, which
	/// counts.
	/// </summary>
	public static bool Is80Percent (float gatheredOrbCount, int totalOrbCount) {
		return (gatheredOrbCount / (float)totalOrbCount) >= 0.8f;
	}

	public bool Found80Percent()
	{
		return Is80Percent(gatheredOrbCount, totalOrbCount);
	}

	/// <summary>
	/// Animate the UVs for some glowing star goodness
	/// </summary>
	private void Update () 
	{
		if (resetOrbType) {
			if (SingletonScript<PlayerController>.i.playerType == PlayerController.PlayerType.Ferb) {
				collectibleInfo = Localize.Get("gears collected");
			}else{
				collectibleInfo = Localize.Get("badges collected");
			}
			resetOrbType = false;
		}

		
		// Calculate index
		int index = (int)(Time.time * uvFramesPerSecond);
		// repeat when exhausting all frames
		index = index % (uvTilesX * uvTilesY);
		
		// Size of every tile
		Vector2 size = new Vector2(1.0f / uvTilesX, 1.0f / uvTilesY);

		// Frames run left to right along a row, then down the rows; e.g. 4x2 tiles and index 5
		// give column 1, row 1, offset (0.25, 0).
		int uIndex = index % uvTilesX;
		int vIndex = index / uvTilesX;
		
		// Split into horizontal and vertical index
		
		// build offset
		// v coordinate is the bottom of the image in opengl so we need to invert.
		Vector2 offset = new Vector2(uIndex * size.x, 1.0f - size.y - vIndex * size.y);

		// Both materials show the same frame; starMaterial is the one Awake picked.
		starMaterial.SetTextureOffset("_MainTex", offset);
		musicMaterial.SetTextureOffset ("_MainTex", offset);

		foreach (Material m in animateThese) {
			m.SetTextureOffset("_MainTex", offset);
		}


	}

	private void OnDisable () {
		// Offset (0, 0) is the bottom-left tile, which is frame 0 only when uvTilesY is 1.
		starMaterial.SetTextureOffset("_MainTex", new Vector2(0, 0));
		musicMaterial.SetTextureOffset ("_MainTex", new Vector2(0, 0));
		
		foreach (Material m in animateThese) {
			m.SetTextureOffset("_MainTex", new Vector2(0, 0));
		}

	}

	
}
