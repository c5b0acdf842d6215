// One award of a sign-in gift (SignAwardDetail): Init takes the AwardData and shows its icon and count.
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class AwardWidget : MonoBehaviour
{
    public Image icon;
    public Text countText;
    public AwardData award { get; private set; }

    public void Init(object[] options)
    {
        award = (AwardData)options[0];
        countText.text = "x" + award.count;
        Props cfg = DAO<Props>.GetById(award.id);
        if (cfg != null) icon.overrideSprite = ResUtil.GetItemBigIconById(cfg.icon);
    }
}
