/*
 * Fades a page in. Every child Image and Text starts transparent, and the bg images fade to 0.95
 * alpha. When the first bg finishes, the remaining children fade to full opacity. After the first
 * run, OnEnable calls Start again, so the fade repeats each time the object is re-enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class PageAnimator : MonoBehaviour
{
	public Image[] bg;
	Image[] infoicon;
	Text[] infotext;
	/// <summary>
	/// Set once Start has run. On first activation OnEnable runs before Start, so this guard stops
	/// the setup from running twice.
	/// </summary>
	bool b = false;
	float time = 0.5f;

	void Start()
	{

		for (int i = 0; i < bg.Length; i++)
		{
			bg[i].DOFade(0, 0);
		}

		 infoicon = transform.GetComponentsInChildren<Image>();
		 infotext = transform.GetComponentsInChildren<Text>();

		for (int i = 0; i < infoicon.Length; i++)
		{
			Color v = infoicon[i].color;
			v.a = 0;
			infoicon[i].color = v;
		}
		for (int i = 0; i < infotext.Length; i++)
		{
			Color v = infotext[i].color;
			v.a = 0;
			infotext[i].color = v;
		}
		for (int i = 0; i < bg.Length; i++)
		{
			if (i==0)
			{
                bg[i].DOFade(0.95f, time).OnComplete(()=> 
				{
					// Backgrounds are removed from the list so they stay at 0.95 instead of fading
					// to 1.
					infoicon = getimage(infoicon, bg);
					for (int j = 0; j < infoicon.Length; j++)
					{
						infoicon[j].DOFade(1, time);
					}	
					for (int k = 0; k < infotext.Length; k++)
					{
						infotext[k].DOFade(1, time);
					}
				});
			}
			else
			{
				bg[i].DOFade(0.95f, time);
			}
		}
		b = true;
	}

	void OnEnable()
	{
		if (b == true)
		{
			Start();
		}
	}

    /// <summary>
    /// Returns values without any element that also appears in value2, in the original order; e.g.
    /// {A,B,C} minus {B} gives {A,C}.
    /// </summary>
    public Image[] getimage(Image[] values, Image[] value2)
	{
		List<Image> newValue = new List<Image>();
		List<Image> newValue1 = new List<Image>();
		List<Image> newValue2 = new List<Image>();
		for (int i = 0; i < values.Length; i++)
		{
			newValue.Add(values[i]);
		}
		for (int i = 0; i < value2.Length; i++)
		{
			newValue1.Add(value2[i]);
		}
		for (int i = 0; i < newValue.Count; i++)
		{
			for (int j = 0; j < newValue1.Count; j++)
			{
				if (newValue[i] == newValue1[j])
				{
					newValue2.Add(newValue[i]);
				}
			}
		}
        for (int k = 0; k < newValue2.Count; k++)
        {
            newValue.Remove(newValue2[k]);
        }
        return newValue.ToArray();
	}

   void Update(){
   
   }
}
