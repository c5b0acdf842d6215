// One consumable cell of the prop page (PropPage): its count, whether it is selected and its on/off state; a click reports its index
// and raises UI_Item_Click with its goods id and index, by which PropPage selects it.
using UnityEngine;
using UnityEngine.UI;

public class ItemWeight : MonoBehaviour
{
    public Text countText;
    public GameObject selectMark;
    public GameObject onState;
    public GameObject offState;
    public bool isSelect;

    private int _propId;
    private int _index;
    private ItemWeightClick _click;

    public void Init(int propId, int index)
    {
        _propId = propId;
        _index = index;
        RefreshData();
        RefreshSelect();
    }

    public void InitId(int index, ItemWeightClick click)
    {
        _index = index;
        _click = click;
    }

    public void RefreshData()
    {
        PropInfo info;
        int count = StorageManager.Instance.consumableDict.TryGetValue(_propId, out info) ? info.count : 0;
        countText.text = count.ToString();
    }

    public void RefreshSelect()
    {
        selectMark.SetActive(isSelect);
    }

    public void SwitchState(bool on)
    {
        onState.SetActive(on);
        offState.SetActive(!on);
    }

    public void OnClick()
    {
        if (_click != null) _click(_index);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_Item_Click, _propId, _index);
    }
}
