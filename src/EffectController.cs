/*
 * Shows an effect at a given point by activating the object and playing Effect_On, and later
 * Effect_Off. is_run records whether the effect is currently on, so ani_off plays only once per
 * show.
 */
using UnityEngine;

public class EffectController : MonoBehaviour {
	public GameObject	oBackgound;
	public bool			is_run = false;
	public GameObject 	oHighlight;
	public GameObject 	oSplash;
	
	public int no;
	
	protected void Awake()
	{
		is_run = false;
		
		Tools.Activate(transform, false);
	}
	
	public void ani_on(Vector3 p, Vector3 s)
	{
		Tools.Activate(transform, true);
		is_run = true;
		// The effect keeps the target's x and y but sits 0.1 lower on z.
		transform.position = new Vector3(p.x,p.y,p.z-0.1f);
		transform.localScale = s;
		animation.Play("Effect_On");
	}
	
	public void ani_on(Vector3 p, float rateX=1f, float rateY=1f)
	{
		Tools.Activate(transform, true);
		is_run = true;
		transform.position = new Vector3(p.x,p.y,p.z-0.1f);
		// The scale is half size times the rates, so rateX 2 gives an x scale of 1. The z scale
		// stays 0.5.
		transform.localScale = new Vector3(0.5f*rateX, 0.5f*rateY, 0.5f);
		animation.Play("Effect_On");
	}
	
	public void ani_off()
	{
		if(!is_run)
			return;
		
		is_run = false;
		animation.Play("Effect_Off");
	}
	
	public void Disappear()
	{
		transform.position = new Vector3(0,0,-1000);
		Tools.Activate(transform, false);
	}
}
