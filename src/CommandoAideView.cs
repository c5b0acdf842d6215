/*
 * Takes a slot index from the first Init option or from OnChangeSlotIndex. It reads the id stored
 * in that slot of the user's server data and hands it to AideInfoWidget.Init.
 */
using Ixvovik;
using UnityEngine;
using UnityEngine.UI;


public class CommandoAideView : WidgetBase {
	public WeaponWidget weaponWidget;
	public AideInfoWidget aideInfoWidget;
	public Image aideIcon;
	[Header("----- Lansquenet Skill -----")]
	public Image skillIcon;
	public Label skillName;
	public Label skillDesc;
	public Image skillColorImg;

	private int _slotIndex;
	private int _id;

	public override void Init (params object[] options)
	{
		_slotIndex = (int)options [0];
		RefreshData ();
		aideInfoWidget.Init (_id);
	}

	public void OnChangeSlotIndex(int slotIndex)
	{
		_slotIndex = slotIndex;
		RefreshData ();
		aideInfoWidget.Init (_id);
	}

	private void RefreshData()
	{
		// The slot index must be within the bounds of the slots collection.
		_id = UserRoleManager.Instance.userRoleInfo.srvData.slots [_slotIndex];
	}
}
