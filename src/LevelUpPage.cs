/*
 * Level-up result page: text fields for level, HP and SP before and after, a Hide that deactivates
 * the GameObject, and a click handler that returns to level selection or restarts according to
 * _next.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Carries the level-up flag, the previous level and the experience bar fractions before and after.
/// </summary>
public class LevelUpData {
    public bool isLevelUp;
    public int oldLevel;
    public float oldExpPercent;
    public float newExpPercent;
}

public class LevelUpPage : MonoBehaviour {

    [SerializeField]
    private Text CurrentLevel;
    [SerializeField]
    private Text LevelFrom;
    [SerializeField]
    private Text LevelTo;
    [SerializeField]
    private Text HpFrom;
    [SerializeField]
    private Text HpTo;
    [SerializeField]
    private Text SPFrom;
    [SerializeField]
    private Text SPTo;
    [SerializeField]
    private Text LevelFrom1;
    [SerializeField]
    private Text LevelTo1;

    int _next; //1.下一关卡 2.再玩一次

    public LevelUpPage() {
    }

    public void Show(LevelUpData levelUpData, int next) {
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void OnClick()
    {
        // Any value other than 1 or 2, including the unset default 0, falls to level selection
        // like 1.
        switch(_next)
        {
            case 1:
            PVEUIManager.Instance.GoSelectLevelPage();
            break;
            case 2:
            PVEUIManager.Instance.RestartGame();
            break;
            default:
            PVEUIManager.Instance.GoSelectLevelPage();
            break;
        }
    }

}
