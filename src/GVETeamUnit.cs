/*
 * Shows one team member's status: an HP slider and score while alive, and a dead panel with a coin
 * count and a revival countdown after DeadAndStartTimmer. While isDead is set, SetHpPercent and
 * SetScore are ignored and Update counts duration down once per second. Revival clears the dead
 * state and restores the alive layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class GVETeamUnit : MonoBehaviour
{
    public Slider progress;
    public PlayerIconWidget playerIcon;
    public Color hostColor;
    public Color clientColor;
    public Text score;
    public GameObject deadPanel;
    public GameObject offlineIcon;
    public Text deadTimmer;
    /// <summary>
    /// Set by DeadAndStartTimmer and cleared by Revival; it gates HP and score updates and the
    /// countdown.
    /// </summary>
    public bool isDead;
    public GameObject isHost;
    /// <summary>
    /// Remaining revival seconds, lowered by one per elapsed second and never below 0.
    /// </summary>
    public int duration;
    public GameObject coinArea;
    public GameObject scoreArea;
    public Text coinText;
    
    public void SetHpPercent(float value)
    {
        if (isDead)
        {
            return;
        }
        progress.value = value;
    }

    public void SetScore(int scoreNum)
    {
        if (isDead)
        {
            return;
        }
        score.text = scoreNum + string.Empty;
    }

    public void SetHost(bool host)
    {
    }

    /// <summary>
    /// Hides the dead panel but leaves isDead and the countdown as they are.
    /// </summary>
    public void MakeOffline()
    {
        deadPanel.SetActive(false);
        offlineIcon.gameObject.SetActive(true);
    }

    public void Revival()
    {
        isDead = false;
        duration = 0;
        deltaTime = 0;
        deadPanel.SetActive(isDead);
        progress.value = 1;
        coinArea.SetActive(false);
        scoreArea.SetActive(true);
        score.gameObject.SetActive(true);
    }

    public void RefreshCoin(int coin)
    {
        coinText.text = coin + string.Empty;
    }

    /// <summary>
    /// Time accumulated toward the next one-second countdown step.
    /// </summary>
    float deltaTime;
    int unitId;

    
    void Update()
    {
        if (!isDead)
        {
            return;
        }
        // At 0 the countdown stops. For example, 3 seconds shows 2, 1 and 0 at one-second steps,
        // and the first number appears only after the first full second, since the text is not set
        // on death.
        if (duration != 0)
        {
            deltaTime += Time.deltaTime;
            if (deltaTime >= 1)
            {
                duration--;
                if (duration < 0)
                {
                    duration = 0;
                }
                deltaTime = 0;
                UpdateTimmer();
            }
        }
    }
    private void UpdateTimmer()
    {
        deadTimmer.text = duration + string.Empty;
    }

    public void OnRevivalBtnClicked()
    {
    }

    public void DeadAndStartTimmer(int seconds, int coins)
    {
        isDead = true;
        duration = seconds;
        coinText.text = coins + string.Empty;
        progress.value = 0;
        deadPanel.SetActive(isDead);
        coinArea.SetActive(true);
        scoreArea.SetActive(false);
        score.gameObject.SetActive(false);
    }
}
