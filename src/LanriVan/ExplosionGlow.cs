/*
 * After each enable, fades the renderer's _TintColor from white to black. Glow loses half a unit
 * per second, so the fade lasts 2 s, and the material stops being updated at 0.
 */
using UnityEngine;

namespace LanriVan
{
public class ExplosionGlow : MonoBehaviour
{
	private float glow = 1;
	
	private void OnEnable()
    {
        glow = 1;
    }
	
	private void Update()
	{
		if (glow > 0)
		{			
			glow -= Time.deltaTime / 2;
			
			if (glow < 0)                                
				glow = 0;
 
			GetComponent<Renderer>().material.SetColor("_TintColor", new Color(glow,glow,glow,1));
		}
	}
}
}
