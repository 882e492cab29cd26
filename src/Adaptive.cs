/*
 * Rescales this sprite once at start against a 640x960 reference screen.
 */
using UnityEngine;

public class Adaptive : MonoBehaviour
{	
	private Camera useCamera;
	private tk2dSprite sprite;
	
	// Use this for initialization
	void Start ()
	{
		useCamera = GameObject.Find("tk2dCamera").GetComponent<Camera>();
		sprite = gameObject.GetComponent<tk2dSprite>();
		
		float w = sprite.GetBounds().size.x/(useCamera.pixelWidth/640f);
		float h = sprite.GetBounds().size.y/(useCamera.pixelHeight/960f);
		// The bounds cancel out, leaving 640/pixelWidth and 960/pixelHeight, so a 1280-pixel-wide
		// camera gives an x scale of 0.5.
		sprite.scale = new Vector3(w/sprite.GetBounds().size.x,h/sprite.GetBounds().size.y,1f);
	}
}
