/*
 * Shows the contents of one cumulative sign-in reward. SignPage calls Refresh with the reward and
 * a state flag. Refresh sets the claim button and calls RefreshData, which rebuilds one
 * AwardWidget for each item returned by GetAwardsByGiftPackId.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SignAwardDetail : MonoBehaviour
{
	public GameObject giftContent;

	public GameObject awardWidgetPrefab;

	private List<AwardData> _awardList;

	private List<AwardWidget> _awardWidgets = new List<AwardWidget>();

	private Ixvovik.SignAccAward _awardItem;

	public Button _giftButton;

	public Text _signTime;

	public Image btnBlack;

	/// <summary>
	/// Destroys the panel outright, unlike OnClose, which only hides it.
	/// </summary>
	public void CloseBtnClicked()
	{
		Object.Destroy(base.gameObject);
	}

	private void RefreshData()
	{
		this._awardList = this.GetAwardsByGiftPackId(this._awardItem.id);
		// Old widgets are destroyed before new ones are made, so repeated refreshes do not pile up
		// entries.
		for (int i = 0; i < this._awardWidgets.Count; i++)
		{
			Object.Destroy(this._awardWidgets[i].gameObject);
		}
		this._awardWidgets.Clear();
		for (int j = 0; j < this._awardList.Count; j++)
		{
			GameObject gameObject = Object.Instantiate(this.awardWidgetPrefab);
			gameObject.transform.SetParent(this.giftContent.transform, false);
			AwardWidget component = gameObject.GetComponent<AwardWidget>();
			component.Init(new object[]
			{
				this._awardList[j]
			});
			this._awardWidgets.Add(component);
		}
	}

	/// <summary>
	/// Reads the item1 to item10 field triples by reflection and stops at the first missing field
	/// or zero id. Example: item1_id 5 with item2_id 0 yields one award. An unknown id returns an
	/// empty list and leaves _signTime unchanged.
	/// </summary>
	public List<AwardData> GetAwardsByGiftPackId(int id)
	{
		List<AwardData> list = new List<AwardData>();
		Ixvovik.SignAccAward byId = Ixvovik.DAO<Ixvovik.SignAccAward>.GetById(id);
		if (byId == null)
		{
			return list;
		}
		this._signTime.text = string.Format(Ixvovik.Localization.Instance.GetText("sign007"), byId.days);
		for (int i = 1; i <= 10; i++)
		{
			if (byId.GetType().GetField("item" + i + "_id") == null)
			{
				break;
			}
			int num = System.Convert.ToInt32(byId.GetType().GetField("item" + i + "_id").GetValue(byId));
			if (num == 0)
			{
				break;
			}
			AwardData awardData = new AwardData();
			awardData.id = num;
			awardData.count = System.Convert.ToInt32(byId.GetType().GetField("item" + i + "_num").GetValue(byId));
			awardData.rev = System.Convert.ToInt32(byId.GetType().GetField("item" + i + "_rev_id").GetValue(byId));
			list.Add(awardData);
		}
		return list;
	}

	public void Refresh(Ixvovik.SignAccAward saa, int flag)
	{
		this._awardItem = saa;
		// Only flag 1 enables the claim button; any other value disables it and shows the black
		// overlay.
		if (flag == 1)
		{
			this.btnBlack.gameObject.SetActive(false);
			this._giftButton.interactable = true;
		}
		else
		{
			this.btnBlack.gameObject.SetActive(true);
			this._giftButton.interactable = false;
		}
		this.RefreshData();
	}

	public void OnClose()
	{
		base.gameObject.SetActive(false);
	}
}
