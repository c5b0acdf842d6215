using System.Collections.Generic;
using UnityEngine;

/// <summary>Bloom settings per scene (an asset in the game; the repo has none, so a BloomRender's set stays null).</summary>
public class SceneLightSet
{
    public class Detail
    {
        public string cfgName;
        public float agonyTint = 1;
        public Color colorMix = Color.white;
        public float colorMixBlend;
        public float Intensity;
        public float colorScale = 1;
    }

    public List<Detail> _details = new List<Detail>();
}
