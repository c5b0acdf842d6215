/*
 * Fills a record from a column-name map: id converts to int, ani_name to string and ani_time to
 * float, and the object itself is returned.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
	public class AnimationCut : SqlDataBase
    {
		public int ID = 0;
		public string ani_name;
		public float ani_time = 0f;

		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
		{
			this.ID = Convert.ToInt32(data["id"]);
			this.ani_name = Convert.ToString(data["ani_name"]);
			this.ani_time = Convert.ToSingle(data["ani_time"]);
			return this;
		}
	}
}
