// The countdown of a weapon part's timed upgrade (WeaponPartInfoPage).
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the time left as hours:minutes:seconds. For example, 3725 seconds gives 01:02:05, and a
/// negative remainder shows 00:00:00.
/// </summary>
public class TimeLevelUp : MonoBehaviour
{
    public Text timeText;
    private PartUpgradeItem _item;

    public void Reafash(PartUpgradeItem item)
    {
        _item = item;
        // Draws the text at once, so it does not show a stale value until the next frame.
        Update();
    }

    void Update()
    {
        if (_item == null) return;
        int left = Mathf.Max(0, (int)_item.CureentTime());
        timeText.text = string.Format("{0:00}:{1:00}:{2:00}", left / 3600, left / 60 % 60, left % 60);
    }
}
