// The base of a shop cell (WeaponItemStore): name, price, the purchase-limit mark and the item id.
using UnityEngine;
using UnityEngine.UI;

public class StoreItem : MonoBehaviour
{
    public Text _name;
    public Text _currencyCount;
    public GameObject _limitObject;
    public int _itemID;

    public virtual void Init(Ixvovik.SqlDataBase sdb) { }
}
