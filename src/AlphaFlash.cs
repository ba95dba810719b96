/*
 * Fades the _TintColor alpha of every renderer under this object between 0 and 1 and back at speed
 * units per second, so one full fade takes 1/speed seconds.
 */
using UnityEngine;

public class AlphaFlash : MonoBehaviour
{
    [Range(0.1f, 10f)]
    public float speed = 5f;

    float alpha = 1f;
    Renderer[] subRenderers;
    bool isIncrease;
    Color color;

	// Use this for initialization
	void Start()
    {
        // Renderers are collected once at start, so children added later are not faded.
        subRenderers = transform.GetComponentsInChildren<Renderer>();
	}
	
	// Update is called once per frame
	void Update()
    {
        if (isIncrease)
        {
            alpha += Time.deltaTime * speed;
            if (alpha >= 1f)
            {
                alpha = 1f;
                isIncrease = false;
            }
        }
        else
        {
            alpha -= Time.deltaTime * speed;
            if (alpha <= 0f)
            {
                alpha = 0f;
                isIncrease = true;
            }
        }
        
        foreach (Renderer subRendere in subRenderers)
        {
            // Renderers whose material lacks _TintColor are left untouched.
            if (subRendere.material.HasProperty("_TintColor"))
            {
                color = subRendere.material.GetColor("_TintColor");
                color.a = alpha;
                subRendere.material.SetColor("_TintColor", color);
            }
        }
	}
}
