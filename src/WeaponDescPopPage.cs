/*
 * Popup showing the localized name and description for the weapon id in options[0], or question
 * marks when that id's PurchaseItem has the NeedTip unlock type; closebtn closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class WeaponDescPopPage : PopPageBase
{

    public Label NameText;
    public Text InfoText;

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// 0--id
    /// </summary>
    /// <param name="options"></param>
    public override void Init(params object[] options)
    {
        base.Init(options);
        // The same int id keys both the WeaponInfo and PurchaseItem lookups.
        WeaponInfo wi = DAO<WeaponInfo>.GetById((int)options[0]);
        if (DAO<PurchaseItem>.GetById((int)options[0]).unlock_type != (int)StoreUnlockType.NeedTip)
        {
            NameText.Text = Localization.Instance.GetText(wi.name);
            InfoText.text = Localization.Instance.GetText(wi.desc);
        }
        else
        {
            NameText.Text = "???";
            InfoText.text = "???????????????????????????";
        }
    }

    // Update is called once per frame
	void Update () {
	
	}

    public void closebtn()
    {
        Close();
    }
}
