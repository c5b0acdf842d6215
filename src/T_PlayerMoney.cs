/*
 * Holds a player's four currency balances. They are loaded from a column-name dictionary and
 * printed as player|gold|diamond|pvp_gold|clg_gold. Two helpers add gold or diamonds in place,
 * refusing negative amounts.
 */
using System;
using System.Collections.Generic;
using Ixvovik;

public class T_PlayerMoney : SqlDataBase
{
    int player_id;
    int  gold;
    int  diamond;
    int  pvp_gold;
    int  clg_gold;
    public T_PlayerMoney()
    {
        
    }

    public int Player_id
    {
        get { return player_id; }
        set { player_id = value; }
    }

    public int Gold
    {
        get { return gold; }
        set { gold = value; }
    }

    public int Diamond
    {
        get { return diamond; }
        set { diamond = value; }
    }

    public int Pvp_gold
    {
        get { return pvp_gold; }
        set { pvp_gold = value; }
    }

    public int Clg_gold
    {
        get { return clg_gold; }
        set { clg_gold = value; }
    }

    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        Player_id = Convert.ToInt32(data["player_id"]);
        Gold = Convert.ToInt32(data["gold"]);
        Diamond = Convert.ToInt32(data["diamond"]);
        Pvp_gold = Convert.ToInt32(data["pvp_gold"]);
        Clg_gold = Convert.ToInt32(data["clg_gold"]);
        return this;
    }

    public override string ToString()
    {
        string s = Player_id + "|" + Gold + "|" + Diamond + "|" + Pvp_gold + "|" + Clg_gold;
        return s;
    }

    /// <summary>
    /// Returns -1 and leaves gold unchanged for a negative amount. Zero is accepted. For battle
    /// rewards the amount is scaled by the current VIP card's goldPromote, and the (int) cast drops
    /// any fraction toward zero: 7 × 1.5 adds 10. No upper bound is checked.
    /// </summary>
    public int addGold(int addGold, bool isBattle = false)
    {
        if (addGold < 0)
        {
            return -1;
        }
        if (isBattle)
        {
            gold += (int)(addGold * FrameWork.Commercialization.VipController.Instance.currentCard.goldPromote);
        }
        else
        {
            gold += addGold;
        }
        return 0;
    }

    /// <summary>
    /// Same rule as addGold without a multiplier: a negative amount returns -1 with no change,
    /// otherwise the amount is added and 0 is returned.
    /// </summary>
    public int adddDiamond(int adddDiamond)
    {
        if (adddDiamond < 0)
        {
            return -1;
        }
        diamond += adddDiamond;
        return 0;
    }
}
