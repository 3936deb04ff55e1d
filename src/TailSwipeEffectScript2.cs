using UnityEngine;

public class TailSwipeEffectScript2 : Script
{
	private float time;
	private float maxTime;
	
	// Use this for initialization
	void Start ()
	{
		if(PlayerController.i.tailWhip)
		{
			// If there is no tailWhip, maxTime stays at zero and the ratios below divide by zero.
			maxTime = PlayerController.i.tailWhip.length/PlayerController.i.tailWhip.speed;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		//1,0 = pos at 0,.5
		//0,1..
		float alpha = 1-Mathf.Abs(2*(time/maxTime)-1); //alpha proper reflect time
		float alpha2 = Mathfx.Hermite(0f,1f,Mathf.Clamp01(alpha));
		Color c = renderer.material.GetColor("_TintColor");
		c.a = alpha2/2;
		renderer.material.SetColor("_TintColor",c);
		
		//2.4 = scale at .5, 0 out at 1,0
		//hermite out upper parabola
		float s = 2.4f*Mathfx.Hermite(0f,1f,time/maxTime);
		transform.localScale = new Vector3(s,s,s);
		
		time += Time.deltaTime;
	}
}
