using System;
using System.Collections.Generic;
using Ixvovik;

public class T_PlayerChallenge:SqlDataBase
{
	public T_PlayerChallenge()
	{
	}
	public int playerId { get; set; }//int(11)
	public int lastestIndex { get; set; }//int(11)
	public int lastestScore { get; set; }//int(11)
	public int maxScore { get; set; }//int(11)
	public int updateTime { get; set; }//int(11)
	public int day { get; set; }//int(11)
	public int gold { get; set; }//int(11)
	public int clgGold { get; set; }//int(11)
	public int maxIndex { get; set; }//int(11)
	public int week { get; set; }//int(11)
	public int weekIndex { get; set; }//int(11)
	public int weekScore { get; set; }//int(11)
	/// <summary>
	/// Every key must be present in data, or the indexer throws KeyNotFoundException; a DBNull
	/// value makes Convert.ToInt32 throw, and a value outside int range throws OverflowException.
	/// </summary>
	public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
	{
		playerId = Convert.ToInt32(data["player_id"]);
		lastestIndex = Convert.ToInt32(data["lastest_index"]);
		lastestScore = Convert.ToInt32(data["lastest_score"]);
		maxScore = Convert.ToInt32(data["max_score"]);
		updateTime = Convert.ToInt32(data["update_time"]);
		day = Convert.ToInt32(data["day"]);
		gold = Convert.ToInt32(data["gold"]);
		clgGold = Convert.ToInt32(data["clg_gold"]);
		maxIndex = Convert.ToInt32(data["max_index"]);
		week = Convert.ToInt32(data["week"]);
		weekIndex = Convert.ToInt32(data["week_index"]);
		weekScore = Convert.ToInt32(data["week_score"]);
		// Returns this instance so the call can be chained or used where the base type is
		// expected.
		return this;
	}
	 public override string ToString()
    {
        // Field order matches the property order above, so parsers of this line depend on it
        // staying fixed.
        return playerId + "|" + lastestIndex + "|" + lastestScore + "|" + maxScore + "|" + updateTime + "|" + day + "|" + gold + "|" + clgGold + "|" + maxIndex + "|" + week + "|" + weekIndex + "|" + weekScore;
    }
}
