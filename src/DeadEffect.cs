/*
 * Renders the screen through a luminosity shader whose amount ramps from 0 to 1 over about one
 * second of frame time, then holds at 1. Awake disables the component, so it draws only once
 * something enables it, such as RenderScreen, or in the editor, where Start turns it on.
 */
using UnityEngine;

public class DeadEffect : MonoBehaviour
{

    public Shader grayShader;

    private Material grayMaterial;

    private float grayFactor;


    void Awake()
    {
        grayMaterial = new Material(grayShader);
        enabled = false;
    }

    void OnDestroy()
    {
    }

    public void ShowEffect()
    {
        // Restarts the ramp from zero.
        grayFactor = 0f;
    }

    void Start()
    {
        if (grayShader != null && !grayShader.isSupported)
            enabled = false;

        if (Application.isEditor)
        {
            enabled = true;
        }
    }

    void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
    {
        if (grayShader != null)
        {
            if (grayFactor < 1)
            {
                // At 60 frames per second each frame adds about 0.0167, so the value reaches 1
                // after roughly 60 frames.
                grayFactor = grayFactor + Time.deltaTime;
            }
            if (grayFactor > 1)
            {
                grayFactor = 1;
            }
            RenderTexture temp = RenderTexture.GetTemporary(Screen.width, Screen.height);
            grayMaterial.SetFloat("_LuminosityAmount", grayFactor);
            Graphics.Blit(sourceTexture, temp, grayMaterial);
            Graphics.Blit(temp, destTexture);
            RenderTexture.ReleaseTemporary(temp);
        }
    }

}
