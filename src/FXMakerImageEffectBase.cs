/*
 * Base for camera image effects. It builds a material from the assigned shader on first use and
 * destroys it on disable. At Start it disables itself if the platform or shader lacks support.
 */
using UnityEngine;

[AddComponentMenu(""), RequireComponent(typeof(Camera))]
public class FXMakerImageEffectBase : MonoBehaviour
{
    public Shader shader;

    private Material m_Material;

    protected Material material
    {
        get
        {
            if (this.m_Material == null)
            {
                // Created on first access, and again after OnDisable destroys it, because Unity's
                // null check treats a destroyed object as null. HideAndDontSave keeps it out of
                // the scene, so it must be destroyed explicitly.
                this.m_Material = new Material(this.shader);
                this.m_Material.hideFlags = HideFlags.HideAndDontSave;
            }
            return this.m_Material;
        }
    }

    protected void OnDisable()
    {
        if (this.m_Material)
        {
            Object.DestroyImmediate(this.m_Material);
        }
    }

    protected void Start()
    {
        if (!SystemInfo.supportsImageEffects)
        {
            base.enabled = false;
        }
        else
        {
            if (!this.shader || !this.shader.isSupported)
            {
                base.enabled = false;
            }
        }
    }
}
