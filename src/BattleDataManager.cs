using System.Collections.Generic;
using UnityEngine;

// What one battle has counted (PVEGameManager makes a new one per battle): kills, headshot kills, the kill chains,
// skill uses and the score the kills and hits earned.
public class BattleData
{
    public int kills;
    public int headshots;
    public int maxCombo;
    public int maxHeadshotCombo;
    public int skillUses;
    public int score;
    public List<int> combos = new List<int>();   // the length of every finished kill chain
}

// Counts kill chains (PVEGameManager: a kill within comboInterval of the last one continues the chain), headshot
// streaks and the assess score, which rises with every scoring hit and which ComboManager drains over time.
public class BattleDataManager
{
    public BattleData ClientData;
    public float Assess_Score;

    int _chainHeadshots;

    public int CurrentCombo { get; private set; }
    public int CurHeadshootCombo { get; private set; }
    public int MaxCombo { get { return ClientData != null ? ClientData.maxCombo : 0; } }
    public int KillCount { get { return ClientData != null ? ClientData.kills : 0; } }
    public int HeadShot { get { return CurHeadshootCombo; } }       // the headshot streak
    public int OnHeadShot { get { return _chainHeadshots; } }       // headshot kills in the current chain

    public void ResetTempData()
    {
        CurrentCombo = CurHeadshootCombo = _chainHeadshots = 0;
        Assess_Score = 0f;
    }

    public void OnPlayerCombo(bool isHeadshot)
    {
        CurrentCombo++;
        if (isHeadshot) _chainHeadshots++;
        Count(isHeadshot);
    }

    public void ResetCombo(bool isHeadshot)
    {
        if (CurrentCombo > 0 && ClientData != null) ClientData.combos.Add(CurrentCombo);
        CurrentCombo = 1;
        _chainHeadshots = isHeadshot ? 1 : 0;
        Count(isHeadshot);
    }

    public void OnPlayerComboHeadShoot()
    {
        CurHeadshootCombo++;
        if (ClientData != null) ClientData.maxHeadshotCombo = Mathf.Max(ClientData.maxHeadshotCombo, CurHeadshootCombo);
    }

    public void ResertPlayerComboHeadShoot()
    {
        CurHeadshootCombo = 1;
        if (ClientData != null) ClientData.maxHeadshotCombo = Mathf.Max(ClientData.maxHeadshotCombo, 1);
    }

    public void OnUseSkill()
    {
        if (ClientData != null) ClientData.skillUses++;
    }

    public void RefreshAssessScore(int score)
    {
        Assess_Score += score;
        if (ClientData != null) ClientData.score += score;
    }

    void Count(bool isHeadshot)
    {
        if (ClientData == null) return;
        ClientData.kills++;
        if (isHeadshot) ClientData.headshots++;
        ClientData.maxCombo = Mathf.Max(ClientData.maxCombo, CurrentCombo);
    }
}
