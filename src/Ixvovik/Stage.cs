/*
 * Holds one stage row tied to a chapter by chapter_id: its number, an is_elite int, a type code,
 * three strings and two mode codes. InitWithAttributes overwrites these fields from a column-name
 * dictionary and returns the same instance. Copy builds a new instance with all ten fields
 * duplicated.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Ixvovik
{
	public class Stage: SqlDataBase {
		public int id;
		public int chapter_id;
		public int no;
		/// <summary>
		/// is_elite is an int read through Convert.ToInt32, so a stored boolean true would load as
		/// 1.
		/// </summary>
		public int is_elite;
		public int type;
		public string name;
		public string desc;
		public string icon;
		public int mode_enter;
		public int mode_leave;
	
		public Stage() {
		}

		public static Stage Copy(Stage other)
		{
			return new Stage{
				id = other.id,
				chapter_id = other.chapter_id,
				no = other.no,
				is_elite = other.is_elite,
				type = other.type,
				name = other.name,
				desc = other.desc,
				icon = other.icon,
				mode_enter = other.mode_enter,
				mode_leave = other.mode_leave,
			};
		}
		
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data) {
			id = Convert.ToInt32(data["id"]);
			chapter_id = Convert.ToInt32(data["chapter_id"]);
			no = Convert.ToInt32(data["no"]);
			is_elite = Convert.ToInt32(data["is_elite"]);
			type = Convert.ToInt32(data["type"]);
			name = Convert.ToString(data["name"]);
			desc = Convert.ToString(data["desc"]);
			icon = Convert.ToString(data["icon"]);
			mode_enter = Convert.ToInt32(data["mode_enter"]);
			mode_leave = Convert.ToInt32(data["mode_leave"]);
			return this;
		}
	}
}
