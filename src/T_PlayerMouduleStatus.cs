/*
 * Stores a status row for one player and module type, with six general integer slots. The row is
 * loaded from a column-name dictionary and written back as eight pipe-separated values.
 */
using System;
using System.Collections.Generic;
using Ixvovik;

public class T_PlayerMouduleStatus : SqlDataBase
{
        int player_id;
		int type;
		int int1;
		int int2;
		int int3;
		int int4;
		int int5;
		int int6;
	public T_PlayerMouduleStatus()
	{
	        
	}
	
		public int Player_id
		{
			get { return player_id; }
			set { player_id = value; }
		}
	
		public int Type
		{
			get { return type; }
			set { type = value; }
		}
	
		public int Int1
		{
			get { return int1; }
			set { int1 = value; }
		}
	
		public int Int2
		{
			get { return int2; }
			set { int2 = value; }
		}
	
		public int Int3
		{
			get { return int3; }
			set { int3 = value; }
		}
	
		public int Int4
		{
			get { return int4; }
			set { int4 = value; }
		}
	
		public int Int5
		{
			get { return int5; }
			set { int5 = value; }
		}
	
		public int Int6
		{
			get { return int6; }
			set { int6 = value; }
		}
	
        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
		        // A missing key throws partway through, and a null value loads as 0.
		        Player_id = Convert.ToInt32(data["player_id"]);
		        Type = Convert.ToInt32(data["type"]);
		        Int1 = Convert.ToInt32(data["int1"]);
		        Int2 = Convert.ToInt32(data["int2"]);
		        Int3 = Convert.ToInt32(data["int3"]);
		        Int4 = Convert.ToInt32(data["int4"]);
		        Int5 = Convert.ToInt32(data["int5"]);
		        Int6 = Convert.ToInt32(data["int6"]);
	            return this;
        }

        public override string ToString()
        {
            // Prints player, type, then int1 to int6. For example, player 4, type 2 and all slots
            // zero gives 4|2|0|0|0|0|0|0.
            string s = Player_id + "|" + Type + "|" + Int1 + "|" + Int2 + "|" + Int3 + "|" + Int4 + "|" + Int5 + "|" + Int6;
            return s;
        }
}
