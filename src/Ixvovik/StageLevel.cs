/*
 * Holds one playable level row, far wider than the other row types: requirements, reward amounts,
 * score and gold settings, timings, enemy factors, display values and award entries.
 * InitWithAttributes fills every field from a column-name dictionary. It reads each award column
 * twice, once through ToString4 into an int and once unchanged into a string. Copy duplicates all
 * fields, both award forms included, without re-parsing. ToString4 is the only logic here: it
 * pulls the leading semicolon-separated number out of an award string.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


namespace Ixvovik
{
	public class StageLevel: SqlDataBase {
		public int id;
		public int level_id;
		public int chapter_id;
		public int stage_no;
		public int is_elite;
		public int level;
		public int series_id;
		public string scene_name;
		public int req_stage_level_id;
		public int req_lv;
		public int req_star;
		public int mode_lv;
		public int lv_bunker;
		public int ep;
		public int power;
		public float fire;
		public int mode_enter;
		public int mode_leave;
		public int gold_base;
		public int gold_base_mk;
		public int gold_mk;
		public int gold_hs;
		public int gold_max;
		public int score_base;
		public int score_base_mk;
		public int score_mk;
		public int score_hs;
		public int score_time;
		public int time_min;
		public int time_max;
		public int times;
		/// <summary>
		/// award1 to award6 hold the first semicolon-separated number of the matching award column
		/// as parsed by ToString4, or 0 when ToString4 rejects the string. The rest of each entry
		/// exists only in award_s1 to award_s6.
		/// </summary>
		public int award1;
		public int award2;
		public int award3;
		public int award4;
		public int award5;
		public int award6;
		
		/// <summary>
		/// award_s1 to award_s6 keep the full text of the same columns that feed award1 to award6,
		/// so both forms of one award come from one source value.
		/// </summary>
		public string award_s1;
		public string award_s2;
		public string award_s3;
		public string award_s4;
		public string award_s5;
		public string award_s6;
		
		public int weight;
		public int exp;
		public float real_fov;
		
		public float delay;
		public float guardtime;
		public float time_0;
		public float time_1;
		public float time_2;
		public float time_3;
		public float time_4;
		public float time_5;
		
		public float enemy_0;
		public float enemy_1;
		public float enemy_2;
		public float enemy_3;
		public float power_revise;
		
		public int rewardlevel;
		public int levellimit;
		public int music;
		public int atm_gold;
		public int atm_gem;
		
		public float distance;
		
		/// <summary>
		/// hitheadnum1 to hitheadnum3 are stored as strings and are not parsed in this class.
		/// </summary>
		public string hitheadnum1;
		public string hitheadnum2;
		public string hitheadnum3;
		
		public float discount1;
		public float discount2;
		public float discount3;
		public float wind_direction;
		/// <summary>
		/// atm_gem1 to atm_gem5 are five separate ints, each read from the column of the same name.
		/// </summary>
		public int atm_gem1, atm_gem2, atm_gem3, atm_gem4, atm_gem5;
	  
		public StageLevel() {
		}

		/// <summary>
		/// Copies the parsed award ints and the raw award strings as they are, with no call to
		/// ToString4, so a copy never re-parses. A null source throws NullReferenceException on the
		/// first field read. A field added to the class needs a line here and in
		/// InitWithAttributes.
		/// </summary>
		public static StageLevel Copy(StageLevel other)
		{
			return new StageLevel{
				id = other.id,
				level_id = other.level_id,
				chapter_id = other.chapter_id,
				stage_no = other.stage_no,
				is_elite = other.is_elite,
				level = other.level,
				series_id = other.series_id,
				scene_name = other.scene_name,
				req_stage_level_id = other.req_stage_level_id,
				req_lv = other.req_lv,
				req_star = other.req_star,
				mode_lv = other.mode_lv,
				lv_bunker = other.lv_bunker,
				ep = other.ep,
				power = other.power,
				fire = other.fire,
				mode_enter = other.mode_enter,
				mode_leave = other.mode_leave,
				gold_base = other.gold_base,
				gold_base_mk = other.gold_base_mk,
				gold_mk = other.gold_mk,
				gold_hs = other.gold_hs,
				gold_max = other.gold_max,
				score_base = other.score_base,
				score_base_mk = other.score_base_mk,
				score_mk = other.score_mk,
				score_hs = other.score_hs,
				score_time = other.score_time,
				time_min = other.time_min,
				time_max = other.time_max,
				times = other.times,
				award1 = other.award1,
				award2 = other.award2,
				award3 = other.award3,
				award4 = other.award4,
				award5 = other.award5,
				award6 = other.award6,
				
				award_s1 = other.award_s1,
				award_s2 = other.award_s2,
				award_s3 = other.award_s3,
				award_s4 = other.award_s4,
				award_s5 = other.award_s5,
				award_s6 = other.award_s6,
				
				weight = other.weight,
				exp = other.exp,
				real_fov = other.real_fov,
				
				delay = other.delay,
				guardtime = other.guardtime,
				time_0 = other.time_0,
				time_1 = other.time_1,
				time_2 = other.time_2,
				time_3 = other.time_3,
				time_4 = other.time_4,
				time_5 = other.time_5,
				
				enemy_0 = other.enemy_0,
				enemy_1 = other.enemy_1,
				enemy_2 = other.enemy_2,
				enemy_3 = other.enemy_3,
				power_revise = other.power_revise,
				
				rewardlevel = other.rewardlevel,
				levellimit = other.levellimit,
				music = other.music,
				atm_gem = other.atm_gem,
				atm_gold = other.atm_gold,
				
				distance = other.distance,
				
				hitheadnum1 = other.hitheadnum1,
				hitheadnum2 = other.hitheadnum2,
				hitheadnum3 = other.hitheadnum3,
				
				discount1 = other.discount1,
				discount2 = other.discount2,
				discount3 = other.discount3,
				wind_direction = other.wind_direction,
				atm_gem1 = other.atm_gem1,
				atm_gem2 = other.atm_gem2,
				atm_gem3 = other.atm_gem3,
				atm_gem4 = other.atm_gem4,
				atm_gem5 = other.atm_gem5,
			};
		}
		
		/// <summary>
		/// Overwrites this instance from the dictionary and returns it. Each column is fetched by
		/// indexer, so a missing key throws KeyNotFoundException with the earlier fields already
		/// changed. Integer columns go through Convert.ToInt32, which turns null into 0 and rounds
		/// a double such as 2.5 to even, giving 2.
		/// </summary>
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data) {
			id = Convert.ToInt32(data["id"]);
			level_id = Convert.ToInt32(data["level_id"]);
			chapter_id = Convert.ToInt32(data["chapter_id"]);
			stage_no = Convert.ToInt32(data["stage_no"]);
			is_elite = Convert.ToInt32(data["is_elite"]);
			level = Convert.ToInt32(data["level"]);
			series_id = Convert.ToInt32(data["series_id"]);
			scene_name = Convert.ToString(data["scene_name"]);
			req_stage_level_id = Convert.ToInt32(data["req_stage_level_id"]);
			req_lv = Convert.ToInt32(data["req_lv"]);
			req_star = Convert.ToInt32(data["req_star"]);
			mode_lv = Convert.ToInt32(data["mode_lv"]);
			lv_bunker = Convert.ToInt32(data["lv_bunker"]);
			ep = Convert.ToInt32(data["ep"]);
			power = Convert.ToInt32(data["power"]);
			fire = Convert.ToSingle(data["fire"]);
			mode_enter = Convert.ToInt32(data["mode_enter"]);
			mode_leave = Convert.ToInt32(data["mode_leave"]);
			gold_base = Convert.ToInt32(data["gold_base"]);
			gold_base_mk = Convert.ToInt32(data["gold_base_mk"]);
			gold_mk = Convert.ToInt32(data["gold_mk"]);
			gold_hs = Convert.ToInt32(data["gold_hs"]);
			gold_max = Convert.ToInt32(data["gold_max"]);
			score_base = Convert.ToInt32(data["score_base"]);
			score_base_mk = Convert.ToInt32(data["score_base_mk"]);
			score_mk = Convert.ToInt32(data["score_mk"]);
			score_hs = Convert.ToInt32(data["score_hs"]);
			score_time = Convert.ToInt32(data["score_time"]);
			time_min = Convert.ToInt32(data["time_min"]);
			time_max = Convert.ToInt32(data["time_max"]);
			times = Convert.ToInt32(data["times"]);
			// Convert.ToString runs first so that a numeric column value becomes text before
			// ToString4 parses it. For example, an integer 5 becomes "5", which is shorter than
			// four characters and yields 0.
			award1 = ToString4(Convert.ToString(data["award1"]));
			award2 = ToString4(Convert.ToString(data["award2"]));
			award3 = ToString4(Convert.ToString(data["award3"]));
			award4 = ToString4(Convert.ToString(data["award4"]));
			award5 = ToString4(Convert.ToString(data["award5"]));
			award6 = ToString4(Convert.ToString(data["award6"]));
			
			// The same six columns are read a second time and kept unparsed, so award_s1 matches
			// the text that produced award1.
			award_s1 = Convert.ToString(data["award1"]);
			award_s2 = Convert.ToString(data["award2"]);
			award_s3 = Convert.ToString(data["award3"]);
			award_s4 = Convert.ToString(data["award4"]);
			award_s5 = Convert.ToString(data["award5"]);
			award_s6 = Convert.ToString(data["award6"]);
			
			weight = Convert.ToInt32(data["weight"]);
			exp = Convert.ToInt32(data["exp"]);
			real_fov = Convert.ToSingle(data["real_fov"]);
			
			delay = Convert.ToSingle(data["delay"]);
			guardtime = Convert.ToSingle(data["guardtime"]);
			time_0 = Convert.ToSingle(data["time_0"]);
			time_1 = Convert.ToSingle(data["time_1"]);
			time_2 = Convert.ToSingle(data["time_2"]);
			time_3 = Convert.ToSingle(data["time_3"]);
			time_4 = Convert.ToSingle(data["time_4"]);
			time_5 = Convert.ToSingle(data["time_5"]);
			
			enemy_0 = Convert.ToSingle(data["enemy_0"]);
			enemy_1 = Convert.ToSingle(data["enemy_1"]);
			enemy_2 = Convert.ToSingle(data["enemy_2"]);
			enemy_3 = Convert.ToSingle(data["enemy_3"]);
			power_revise = Convert.ToSingle(data["power_revise"]);
			
			rewardlevel = Convert.ToInt32(data["rewardlevel"]);
			levellimit = Convert.ToInt32(data["levellimit"]);
			music = Convert.ToInt32(data["music"]);
			atm_gem = Convert.ToInt32(data["atm_gem"]);
			atm_gold = Convert.ToInt32(data["atm_gold"]);
			
			distance = Convert.ToSingle(data["distance"]);
			
			hitheadnum1 = Convert.ToString(data["hitheadnum1"]);
			hitheadnum2 = Convert.ToString(data["hitheadnum2"]);
			hitheadnum3 = Convert.ToString(data["hitheadnum3"]);
			
			discount1 = Convert.ToSingle(data["discount1"]);
			discount2 = Convert.ToSingle(data["discount2"]);
			discount3 = Convert.ToSingle(data["discount3"]);
			wind_direction = Convert.ToSingle(data["wind_direction"]);
			atm_gem1 = Convert.ToInt32(data["atm_gem1"]);
			atm_gem2 = Convert.ToInt32(data["atm_gem2"]);
			atm_gem3 = Convert.ToInt32(data["atm_gem3"]);
			atm_gem4 = Convert.ToInt32(data["atm_gem4"]);
			atm_gem5 = Convert.ToInt32(data["atm_gem5"]);
			return this;
		}
		
		
		/// <summary>
		/// Returns the integer before the first ';' of an award string, or 0 when the string is
		/// exactly "0" or shorter than four characters. For "3;100;1" the split gives "3", "100"
		/// and "1", and the result is 3. For "2;5", three characters long, the length check returns
		/// 0 before any split. A first segment that is not an integer, as in "x;10", makes
		/// Convert.ToInt32 throw FormatException.
		/// </summary>
		private int ToString4(string _awards)
		{
			if(_awards.Equals("0"))
			{
				return 0;
			}
			
			// Any string under four characters returns 0 here, including a bare number such as
			// "25" with no separator.
			if(_awards.Length < 4)
			{
				return 0;
			}
			
			// Without a ';' the split returns the whole string as its only element, so "1234"
			// passes the length check and parses as 1234.
			string[] _tempString = _awards.Split(';');
	
			// Only the first segment is parsed; later segments are ignored by this method and
			// survive only in award_s1 to award_s6.
			int eItemType = Convert.ToInt32(_tempString[0]);
			
			return eItemType;
		}
	}
}
