/*
 * Shows a popup table of achievement rows. Init takes a list of dictionaries, and
 * RefreshAchievement prunes it through RankAchieve and binds it to the table view. Each row is
 * drawn by an AchievementsItem cell. The close event is registered on awake and unregistered on
 * destroy, so a destroyed page gets no callback.
 */
using System.Collections.Generic;

/// <summary>
/// 成就奖励弹框
/// </summary>
class AchievementPopPage : PopPageBase
{
	public UITableView _tableView;

	List<Dictionary<string, object>> AchieveItem;

	public AchievementPopPage()
	{
	}

	public override void OnAwake()
	{
		base.OnAwake();

		EventDispatcher.RegEvent(UIEventKeyDef.UI_DAW_AchiveAward_Close, OnCloseBtnClick);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_DAW_AchiveAward_Close, OnCloseBtnClick);
	}

	public override void Init(params object[] options)
	{
		// options[0] must be the row list or null; a null list becomes an empty one in
		// RefreshAchievement.
		AchieveItem = (List<Dictionary<string, object>>)options[0];
		RefreshAchievement();
	}

	object[] OnAchieveAward(bool hasCallback, object[] options)
	{
		RefreshAchievement();
		return null;
	}

	void RefreshAchievement()
	{
		// This runs before the null check because RankAchieve returns at once on null.
		RankAchieve (AchieveItem);

		if (AchieveItem == null) {
			AchieveItem = new List<Dictionary<string, object>>();
		}

		_tableView.CellTotalOfTable = () => { return AchieveItem.Count; };

		_tableView.CellRefreshWithIndex = (UITableCell cell, int index) =>
		{
			AchievementsItem item = (AchievementsItem)cell;
			Dictionary<string,object> dic = AchieveItem[index];

			// Each row dictionary must hold achive_id, status and param1, which the cell casts to
			// int as its id, state and progress.
			item.Refresh(dic["achive_id"],dic["status"],dic["param1"]);
		};

		_tableView.Reload();
	}

	void RankAchieve(List<Dictionary<string, object>> item)
	{
		if (item == null) {
			return;
		}
		Dictionary<string, object> temp;
		for (int k = 0; k <= item.Count - 1; k++)
        for (int j = 0; j < item.Count - k - 1; j++)
        {
			Dictionary<string, object> cell1 = item[j];
			Dictionary<string, object> cell2 = item[j+1];

			// Removes an entry whose param2 is 0 when the status read here is not 2.
			if ((int)cell1["param2"] == 0 && (int)cell1["status"] != 2) {
				item.Remove (cell1);
			}else if ((int)cell2["param2"] == 0 && (int)cell1["status"] != 2) {
				item.Remove (cell2);
			}else if ((int)cell1["status"] == 2){
				temp = cell1;
				cell1 = cell2;
				cell2 = temp;
			} 
			else if (((float)(int)cell1["param2"] / (int)cell1["param1"]) <= ((float)(int)cell2["param2"] / (int)cell2["param1"])) {
				temp = cell1;
				cell1 = cell2;
				cell2 = temp;
			}
        }
	}

	public void CloseBtnClick()
	{
		Close();
	}

	object[] OnCloseBtnClick(bool hasCallback, object[] options)
	{
		Close ();
		return null;
	}
}
