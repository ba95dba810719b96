/*
 * Camera image effect that passes a ramp texture and offset to the base class's material, then
 * blits the rendered frame through it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FXMakerGrayscaleEffect : FXMakerImageEffectBase
{
    public Texture textureRamp;

    public float rampOffset;

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        base.material.SetTexture("_RampTex", this.textureRamp);
        base.material.SetFloat("_RampOffset", this.rampOffset);
        Graphics.Blit(source, destination, base.material);
    }
}
