/*
 * Fills one list entry for a black-list stage: picks the sprite whose name matches the stage id,
 * shows the localized stage name, and shows cha only when that stage has been won.
 */
using System.Collections.Generic;
using Ixvovik;
using UnityEngine;
using UnityEngine.UI;

public class BlackItem : MonoBehaviour
{
    public List<Transform> tran = new List<Transform>();

    public List<Sprite> sp = new List<Sprite>();

    public Image BlackIcon;

    public Text BlackName;

    public GameObject cha;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void refashui(StageLevel sl)
    {
        // Sprite names must equal the stage id as text; with no match Find returns null and the
        // image gets no sprite.
        this.BlackIcon.sprite = this.sp.Find((Sprite p) => p.name == sl.id.ToString());
        this.BlackName.text = Localization.Instance.GetText(DAO<Stage>.GetById(sl.id).name);
        if (StageManager.Instance.IsBlackStageWin(sl.id))
        {
            this.cha.SetActive(true);
            return;
        }
        this.cha.SetActive(false);
    }
}
