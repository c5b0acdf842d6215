/*
 * Fills a store entry from a purchase record: the weapon is looked up by item1_id for rank and
 * type, while name, price and id come from the record itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponItemStore : StoreItem
{
	public Text _firePowerInfo;
	public Text _weaponRank;
	public Image _typeIcon;
	public Text _typeName;
	public int _curRankLevel;
	public int _maxRankLevel;
	
	public override void Init (Ixvovik.SqlDataBase sdb)
	{
		Ixvovik.PurchaseItem item = sdb as Ixvovik.PurchaseItem;

		Ixvovik.WeaponInfo weapon = Ixvovik.DAO<Ixvovik.WeaponInfo>.GetById(item.item1_id);

		_weaponRank.text = weapon.appraise;

		_name.text = item.name;

		_currencyCount.text = item.price.ToString();

		_typeName.text = weapon.type_desc;

		// The limit marker is always hidden for these entries.
		_limitObject.SetActive(false);

		_itemID = item.id;
	}
}
