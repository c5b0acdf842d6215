/*
 * Highlights one weapon part at a time on a preview model. WeaponModleControler fills the five
 * part slots through InitPartGameObj. Each Show method marks its slot as the only selected one,
 * collects that part's materials into ShowMaterials and turns emission off on the other four
 * through HideOther. Every frame, Update pulses the collected materials' emission between
 * ShowColor and TopColor while the current page is Weaponpartinfopage, and sets it to black on any
 * other page.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixvovik;

public class WeponPartSelect : MonoBehaviour
{
    private wpPartShow wp;
    public GameObject Muzzle;
    public GameObject Clip;
    public GameObject Scoper;
    public GameObject Stock;
    public GameObject Barrel;
    public Color ShowColor;
    private bool SMuzzle;
    private bool SClip;
    private bool SScoper;
    private bool Sstock;
    private bool Sbarrel;
    private float alpha;
    private bool Show;

    private Color TopColor = new Color(0.3254902f, 0.2509804f, 0.007843138f, 1f);

    private Color currentColor;

    private float Speed = 1.75f;

    /// <summary>
    /// Holds the materials of the highlighted part, keyed 0, 1, 2 and so on in renderer or material
    /// order. It is rebuilt each time a part is shown.
    /// </summary>
    private Dictionary<int, Material> ShowMaterials = new Dictionary<int, Material>();

    public void InitPartGameObj(wpPartShow wpp, GameObject obj)
    {
        switch (wpp)
        {
            case wpPartShow.None:
                break;
            case wpPartShow.Scoper:
                Scoper = obj;
                break;
            case wpPartShow.Stock:
                Stock = obj;
                break;
            case wpPartShow.Clip:
                Clip = obj;
                break;
            case wpPartShow.Muzzle:
                Muzzle = obj;
                break;
            case wpPartShow.Barrel:
                Barrel = obj;
                break;
            default:
                break;
        }
    }

    public void HideAll()
    {
        ShowPart(Muzzle, "muzzle", false);
        ShowPart(Clip, "clip", false);
        ShowPart(Scoper, "scoper", false);
        ShowPart(Stock, "stock", false);
        ShowPart(Barrel, "barrel", false);
    }

    private void HideOther()
    {
        // The flags set by the Show methods decide which slots stay lit; only the slot flagged
        // true is skipped.
        if (!SMuzzle)
        {
            ShowPart(Muzzle, "muzzle", false);
        }
        if (!SClip)
        {
            ShowPart(Clip, "clip", false);
        }
        if (!SScoper)
        {
            ShowPart(Scoper, "scoper", false);
        }
        if (!Sstock)
        {
            ShowPart(Stock, "stock", false);
        }
        if (!Sbarrel)
        {
            ShowPart(Barrel, "barrel", false);
        }
    }

    public void ShowMuzzle()
    {
        SMuzzle = true;
        SClip = false;
        SScoper = false;
        Sstock = false;
        Sbarrel = false;
        ShowPart(Muzzle, "muzzle", true);
        HideOther();
    }
    public void ShowClip()
    {
        SMuzzle = false;
        SClip = true;
        SScoper = false;
        Sstock = false;
        Sbarrel = false;
        ShowPart(Clip, "clip", true);
        HideOther();
    }
    public void ShowScoper()
    {
        SMuzzle = false;
        SClip = false;
        SScoper = true;
        Sstock = false;
        Sbarrel = false;
        ShowPart(Scoper, "scoper", true);
        HideOther();
    }
    public void ShowBarrel()
    {
        SMuzzle = false;
        SClip = false;
        SScoper = false;
        Sstock = false;
        Sbarrel = true;
        ShowPart(Barrel, "barrel", true);
        HideOther();
    }
    public void ShowStock()
    {
        SMuzzle = false;
        SClip = false;
        SScoper = false;
        Sstock = true;
        Sbarrel = false;
        ShowPart(Stock, "stock", true);
        HideOther();
    }

    private void ShowPart(GameObject part, string name, bool isShow)
    {
        // The name decides which renderers carry the highlight. The scoper uses the material list
        // of its second child, the stock uses every MeshRenderer beneath it, and the other parts
        // use their own renderer. part must not be null, and the scoper needs at least two
        // children.
        if (name == "scoper")
        {
            for (int j = 0, jmax = part.transform.GetChild(1).GetComponent<MeshRenderer>().materials.Length; j < jmax; j++)
            {
                Material mat = part.transform.GetChild(1).GetComponent<MeshRenderer>().materials[j];

                // The _EMISSION keyword is enabled so the _EmissionColor values set here and in
                // Showmat take effect.
                mat.EnableKeyword("_EMISSION");
                if (isShow)
                {
                    Show = true;
                    // The set is cleared at the first material, so the new highlight replaces the
                    // previous one and keys restart at 0.
                    if (j == 0)
                    {
                        ShowMaterials.Clear();
                    }
                    ShowMaterials.Add(j, mat);
                }
                else
                {
                    mat.SetColor("_EmissionColor", Color.black);
                }
            }
        }
        else if (name == "stock")
        {
            MeshRenderer[] ms = part.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < ms.Length; i++)
            {
                ms[i].material.EnableKeyword("_EMISSION");
                if (isShow)
                {
                    Show = true;
                    // If the stock has no MeshRenderer, the loop never runs and the previous
                    // highlight set stays.
                    if (i == 0)
                    {
                        ShowMaterials.Clear();
                    }
                    ShowMaterials.Add(i, ms[i].material);
                }
                else
                {
                    ms[i].material.SetColor("_EmissionColor", Color.black);
                }
            }
        }
        else
        {
            Material mat = part.GetComponent<MeshRenderer>().material;
            mat.EnableKeyword("_EMISSION");
            if (isShow)
            {
                Show = true;
                ShowMaterials.Clear();
                ShowMaterials.Add(0, mat);
            }
            else
            {
                mat.SetColor("_EmissionColor", Color.black);
            }
        }
    }

    private void Showmat()
    {
        if (PageManager.Instance.GetCurPageName() != "Weaponpartinfopage")
        {
            // Keys run contiguously from 0 because ShowPart clears the set and refills it in
            // order.
            for (int j = 0; j < ShowMaterials.Count; j++)
            {
                if (ShowMaterials.ContainsKey(j))
                {
                    ShowMaterials[j].SetColor("_EmissionColor", Color.black);
                }
            }
        }
        else
        {
            for (int j = 0; j < ShowMaterials.Count; j++)
            {
                if (ShowMaterials.ContainsKey(j))
                {
                    ShowMaterials[j].SetColor("_EmissionColor", currentColor);
                }
            }
        }
    }

    private void Update()
    {
        // PingPong over Speed 1.75, divided by Speed, gives a value that rises from 0 to 1 and
        // back every 3.5 s. At 0.875 s it is 0.5, at 1.75 s it is 1, and at 2.625 s it is 0.5
        // again.
        float targ = Mathf.PingPong(Time.time, Speed) / Speed;

        currentColor = Color.Lerp(ShowColor, TopColor, targ);
        Showmat();
    }

}
