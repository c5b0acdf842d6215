/*
 * Applies a per-scene bloom effect through a chain of shader passes on the material apply. Awake
 * adds each instance to a shared static list and copies the settings of the scene entry whose
 * cfgName matches the current scene. An instance stays enabled only if such an entry was found and
 * the static BeEnable flag is on, and setting BeEnable re-applies that rule to every listed
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class BloomRender : MonoBehaviour
{
    public SceneLightSet _sceneLightSet;

    public Material apply;
    public float agonyTint = 1;
    public Color colorMix = Color.white;
    public float colorMixBlend = -0.4f;
    public float Intensity = 0.5f;
    public float colorScale = 1;
    /// <summary>
    /// Set when a scene entry matched, so a global re-enable never turns on instances that have no
    /// scene settings.
    /// </summary>
    bool findIt;


    /// <summary>
    /// 全局visibal
    /// </summary>
    static bool _beEnable = true;

    public static bool BeEnable
    {
        get { return _beEnable; }
        set
        {
            _beEnable = value;
            for (int i = 0; i < _bloomList.Count; i++)
            {
                _bloomList[i].enabled = _beEnable && _bloomList[i].findIt;
            }
        }
    }


    static List<BloomRender> _bloomList = new List<BloomRender>();
    void Awake()
    {
        var enableValue = true;
        _bloomList.Add(this);
        string sceneName = PageManager.Instance.GetCurSceneName();
        findIt = false;
        if (_sceneLightSet != null)
        {
            for (int i = 0; i < _sceneLightSet._details.Count; i++)
            {
                // The loop does not stop at a match, so if several entries share the scene name,
                // the last one's values win.
                if (_sceneLightSet._details[i].cfgName == sceneName)
                {
                    agonyTint = _sceneLightSet._details[i].agonyTint;
                    colorMix = _sceneLightSet._details[i].colorMix;
                    colorMixBlend = _sceneLightSet._details[i].colorMixBlend;
                    Intensity = _sceneLightSet._details[i].Intensity;
                    colorScale = _sceneLightSet._details[i].colorScale;
                    findIt = true;
                }
            }
        }
        enabled = (findIt == enableValue) && _beEnable;

    }
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (CheatManager._enableBloom)
        {
            colorScale = CheatManager._colorScale;
            agonyTint = CheatManager._agonyTint;
            colorMix.r = CheatManager._red;
            colorMix.b = CheatManager._blue;
            colorMix.g = CheatManager._green;
            Intensity = CheatManager.Intensity;
        }

        // Both buffers are quarter size by integer division: a 1920x1080 source gives 480x270.
        RenderTexture rt1 = RenderTexture.GetTemporary(source.width / 4, source.height / 4);
        RenderTexture rt2 = RenderTexture.GetTemporary(source.width / 4, source.height / 4);
        apply.SetColor("_ColorMix", colorMix);
        apply.SetFloat("_ColorScale", colorScale);
        // With the default values, x = -0.4 * 0.25 = -0.1 and w = 1 - 0.5 - 1 = -0.5.
        apply.SetVector("_Parameter", new Vector4(colorMixBlend * 0.25f, 0.0f, 0.0f, 1.0f - Intensity - agonyTint));
        // Passes 1 to 3 ping-pong between the two buffers so that the result ends up in rt1. Pass
        // 4 then reads rt1 as _Bloom while it composites over the source.
        Graphics.Blit(source, rt1, apply, 1);

        Graphics.Blit(rt1, rt2, apply, 2);

        Graphics.Blit(rt2, rt1, apply, 3);


        apply.SetTexture("_Bloom", rt1);

        Graphics.Blit(source, destination, apply, 4);
        // Released only after the final blit, because pass 4 samples rt1.
        RenderTexture.ReleaseTemporary(rt1);
        RenderTexture.ReleaseTemporary(rt2);

    }

    void OnDestroy()
    {
        _bloomList.Remove(this);
    }
}
