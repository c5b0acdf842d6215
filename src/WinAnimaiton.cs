/*
 * A result page that counts gold and element labels up from zero. Start sets fixed targets and
 * invokes ResultValueAnimation every 0.02 seconds. Each call advances both counters by a sixtieth
 * of their target until they pass it, after which the exact target is shown.
 */
using Ixvovik;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class WinAnimaiton : PageBase
{
   

	public Animator ani;

	float I_Exp;
	float glod, element;
    public Label lib_glod, lib_Exp, lib_element;

	public WinAnimaiton ():base(UIWinType.Flash)
	{
	}

    // Use this for initialization
    void Start () {
		I_Exp = 120;
		glod = 8000;
		element = 700;

		float moveUnit = 1f / glod;
			
		// Keeps repeating; only CancelInvoke in CanclAnimation stops it.
		InvokeRepeating ("ResultValueAnimation", 0, 0.02f);
		

	}

	void ResultPlayStart(string name)
	{
		ani = GetComponent<Animator> ();
		ani.Play (name);

	}
	
	void ResultPlayStart()
	{
	}

    void ResultValueAnimation()
    {
        ResultValueAnimationGlod();
		ResultValueAnimationElement();
    }

    int nowGlod;
    void ResultValueAnimationGlod()
    {
        if (nowGlod < glod)
        {
            lib_glod.Text = nowGlod.ToString();

            // Integer division gives 8000/60 = 133, so tick 61 shows 7980 and tick 62 shows the
            // exact 8000.
            nowGlod += (int)glod / 60;
        }
        else
        {
            lib_glod.Text = glod.ToString();
        }
    }

    int nowElement;
    void ResultValueAnimationElement()
    {
        if (nowElement < element)
        {
            lib_element.Text = nowElement.ToString();
			// 700/60 = 11, so tick 64 shows 693 and tick 65 shows 700.
			nowElement += (int)element / 60;
        }
        else
        {
            lib_element.Text = element.ToString();

        }
    }


	void CanclAnimation()
	{
		CancelInvoke ();

	}


    void Update()
    {

    }


}
