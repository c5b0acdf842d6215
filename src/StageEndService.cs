/*
 * Settles a finished single-player stage against the local player tables and reports the outcome
 * through DataManager.handleData with an "ec" code, a "data" payload and a "sync" block of table
 * rows the client applies. stageEnd reads string request parameters, validates them, and checks
 * that used props are in stock. On a win it grants base and kill gold, experience, star and score
 * updates, random drops and AI loot, updates achievements and daily tasks, and then waits for the
 * ATM module update before replying. On a loss it grants only kill gold and spends the used props.
 * Player rows fetched or created during settlement are kept in per-type dictionaries so that
 * repeated grants of one item add to a single object before getStageEndSyncData turns them into
 * update or delete entries.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixvovik;
using LitJson;
using System;

public class StageEndService
{
	public StageEndService ()
	{
	}
	/// <summary>
	/// Lazily created on the first read of Instance and reused after that; the constructor stays
	/// public, so other instances can still be made directly.
	/// </summary>
	private static StageEndService _instance = null;
	public static StageEndService Instance {
		get {
						if (_instance == null) {
								_instance = new StageEndService ();
						}
						return _instance;
				}
	}

	
		private static Action<JsonData> achievementKillEnemySucc;
		private static Action<JsonData> achievementHeadShotSucc;
		private static Action<JsonData> dailyTaskKillEnemySucc;
		private static Action<JsonData> dailyTaskRunJumpSucc;
		private static Action<JsonData> dailyTaskComboSucc;
		private static Action<JsonData> dailyTaskChestKillSucc;
		private static Action<JsonData> dailyTaskLimbaKillSucc;
		private static Action<JsonData> dailyTaskHoldBreathSucc;
		private static Action<JsonData> endDailyTaskService;

		/// <summary>
		/// Every outcome goes through handleData with succ; fail and sysFail are never invoked
		/// here. If win is neither "1" nor "0", no reply is sent at all.
		/// </summary>
		public void stageEnd (Dictionary<string, string> requestParam, System.Action<JsonData> succ, System.Action<int> fail = null, System.Action<int> sysFail = null)
		{
				JsonData data = new JsonData ();
				string id;
				requestParam.TryGetValue ("id", out id);
				string win;
				requestParam.TryGetValue ("win", out win);
				string result;
				requestParam.TryGetValue ("result", out result);
				string score;
				requestParam.TryGetValue ("score", out score);
				string hs;
				requestParam.TryGetValue ("hs", out hs);
				string pid;
				requestParam.TryGetValue ("pid", out pid);
				string kills, killgem;
				requestParam.TryGetValue ("kills", out kills);
				requestParam.TryGetValue ("killgem", out killgem);
				string fid;
				requestParam.TryGetValue ("fid", out fid);
				string props;
				requestParam.TryGetValue ("props", out props);
				string killAward, maxcb;
				requestParam.TryGetValue ("mk1", out maxcb);
				requestParam.TryGetValue ("killAward", out killAward);
				string Chestkill;
				requestParam.TryGetValue ("chestkill", out Chestkill);
				string Limbakill;
				requestParam.TryGetValue ("limbakill", out Limbakill);
				string HoldBreath;
				requestParam.TryGetValue ("HoldBreath", out HoldBreath);
				// score, hs, kills, killgem, fid and props are not required here; Convert.ToInt32
				// on a missing (null) string gives 0 for the numeric ones.
				if (string.IsNullOrEmpty (id) || string.IsNullOrEmpty (win) || string.IsNullOrEmpty (result) || string.IsNullOrEmpty (pid) || string.IsNullOrEmpty (killAward) || string.IsNullOrEmpty (maxcb) || string.IsNullOrEmpty (Chestkill) || string.IsNullOrEmpty (Limbakill) || string.IsNullOrEmpty (HoldBreath)) {
						data ["ec"] = 10000;
						DataManager.Instance.handleData (data, true, false, succ);
						return;
				}
				// pid must be numeric once present; a non-numeric value throws here instead of
				// producing an error code.
				int pid_ = Convert.ToInt32 (pid);
				T_Player p = DAO<T_Player>.GetInfoWithCondition ("player", new object[]{"id",pid_});
				if (p == null) {
						data ["ec"] = 2;
						DataManager.Instance.handleData (data, true, false, succ);
						return;
				}
				// These dictionaries are keyed by prop id (weapons and skills by generated row id)
				// and gather every row changed during settlement, so the sync step can emit each
				// row once.
				T_PlayerMoney pm = DAO<T_PlayerMoney>.GetInfoWithCondition ("player_money", new object[]{"player_id",pid_});
				Dictionary<string, T_PlayerConsumable> consumeDic = new Dictionary<string, T_PlayerConsumable> ();
				Dictionary<string, T_PlayerMaterial> materialDic = new Dictionary<string, T_PlayerMaterial> ();
				Dictionary<string, T_PlayerFragment> fragmentDic = new Dictionary<string, T_PlayerFragment> ();
				Dictionary<string, T_PlayerWeapon> weaponDic = new Dictionary<string, T_PlayerWeapon> ();
				Dictionary<string, T_PlayerSkill> skillDic = new Dictionary<string, T_PlayerSkill> ();
				int id_ = Convert.ToInt32 (id);
				// Each entry of result becomes a key with an int list; later steps read element
				// [2] as that star condition's met flag, so each list needs at least three
				// elements.
				Dictionary<string, string> todoDic = ToolUtil.SplitByEquals (result);
				Dictionary<string, string> KillAward = ToolUtil.SplitByEquals (killAward);
				Dictionary<string, List<int>> finalDic = new Dictionary<string, List<int>> ();
				foreach (string key in todoDic.Keys) {
						string value;
						todoDic.TryGetValue (key, out value);
						//value 中传入的类型是list<int> map形式过来的,先从string转成对应的本地list
						List<int> lst = ToolUtil.splitByOr (value);
						finalDic.Add (key, lst);
				}
				// The stage row supplies gold_base, exp, the six award strings, the ATM amounts
				// and series_id.
				StageLevel sl = DAO<StageLevel>.GetInfoWithCondition ("stagelevel", new object[]{"id",id_});
				Dictionary<string, string> removeProps = new Dictionary<string, string> ();
				List<string> removePropsIdLst = new List<string> ();
				// props maps a prop id to "count|...": only the part before the first '|' is used
				// as the amount, and only ids that parse as integers with a positive amount are
				// kept. A non-numeric amount throws in Int32.Parse.
				if (!ToolUtil.isEmpty (props)) {
						Dictionary<string, string> props_ = ToolUtil.SplitByEquals (props);
						foreach (string key in props_.Keys) {
								string value = props_ [key];
								string[] keys = value.Split ('|');
								int propId;
								if (Int32.Parse (keys [0]) > 0 && Int32.TryParse (key, out propId)) {
										removeProps.Add (key, keys [0]);
										removePropsIdLst.Add (key);
								}					
						}
						// During TutorialSkillSecond only this stock check is skipped. The
						// deduction further down still runs.
						if (GlobalMiscData.TutorialPhase != TutorialPhase.TutorialSkillSecond && removeProps.Count > 0) {
								Dictionary<string, T_PlayerConsumable> playerProps = new Dictionary<string, T_PlayerConsumable> ();
								// Loads the player's current stock for exactly the props being
								// spent, keyed by prop id string, so checkNumEnough can compare
								// each requested amount with what is owned; ec 702 ends the
								// request before any reward is granted.
								List<T_PlayerConsumable> lst = DAO<T_PlayerConsumable>.GetInfosWithSql ("select * from player_consumable where player_id=" + pid_ + " and prop_id in (" + string.Join (",", removePropsIdLst.ToArray ()) + ")");
								foreach (T_PlayerConsumable pc in lst) {
										playerProps.Add (pc.Prop_id.ToString (), pc);
								}
								bool ok = ServiceUtil.Instance.checkNumEnough (removeProps, playerProps);
								if (!ok) {
										data ["ec"] = 702;
										DataManager.Instance.handleData (data, true, false, succ);
										return;
								}
						}
				}		
				int win_ = Convert.ToInt32 (win);
				if (win_ == 1) {
						// Existing progress row for this player and stage; its Reset counter tells
						// first clears apart from repeat clears.
						T_PlayerStageLevel psl = DAO<T_PlayerStageLevel>.GetInfoWithCondition (Constant.tbl_stage_level, new object[]{"player_id",pid_,"stage_level_id",id_});
			
						DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.CompleteSingleMode, 1, delegate(JsonData jason) {
								EventDispatcher.SendEvent (UIEventKeyDef.UI_DailyTask_Red);
						});
						DailyTaskService.Instance.UpdateTargetDailyTaskService (delegate(JsonData end) {
								EventDispatcher.SendEvent (UIEventKeyDef.UI_DailyTask_Red);
						});
						JsonData cons = new JsonData ();			
						JsonData killJs = new JsonData ();
						List<T_PlayerAchivement> lstA = new List<T_PlayerAchivement> ();
			
						int KillAddGold = 0;
						int baseAward = sl.gold_base;
						// Kill gold is computed from the unscaled gold_base before the
						// repeat-clear reduction below, so only the base award is scaled. Example:
						// gold_base 100, rate 0.5, kill gold 30 gives 50 + 30 = 80 gold on a
						// repeat clear.
						JsonData killData = CalculateKillAward (KillAward, out KillAddGold, baseAward);
						if (psl.Reset > 0) {
								float percent = StaticValueManager.Instance.GetStaticValue (StaticType.RepeatPassLevelAwardRate);
								// The cast truncates toward zero, e.g. 100 × 0.33 gives 33.
								baseAward = (int)(baseAward * percent);
								AdvertisingManager.Instance.PlayAdvertisement (AdvertisementType.NotClickAd);
						} else {
								AdvertisingManager.Instance.PlayAdvertisement (AdvertisementType.FirstPass);
						}
						// Incremented after the check, so the first win sees 0 and every later win
						// takes the repeat-clear path.
						psl.Reset++;
			
						int starNum = 0;
			
						int killCb = 0;
						// Counts the star conditions met in this run, e.g. lists [..,..,1],
						// [..,..,0], [..,..,1] give starNum 2.
						foreach (string todoDicKey in finalDic.Keys) {
								List<int> s;
								finalDic.TryGetValue (todoDicKey, out s);
								if (s [2] == 1) {
										starNum++;
								}
						}
						int hsNum = Convert.ToInt32 (hs);
			
						baseAward += KillAddGold;
						if (baseAward > 0) {
								pm.addGold (baseAward, true);
								JsonData goldJson = new JsonData ();
								goldJson ["id"] = 900001;
								goldJson ["count"] = baseAward;
								cons.Add (goldJson);
						}
						if (sl.exp > 0) {
								JsonData goldJson = new JsonData ();
								goldJson ["id"] = 1003;
								goldJson ["count"] = sl.exp;
								cons.Add (goldJson);
								int tempLevel = p.Level;
								// addExp returns a positive value on level-up and a negative value
								// on failure; achievements it touches are collected into lstA for
								// the sync step.
								int num = p.addExp (sl.exp, lstA);
								if (num > 0) {
										p.addEPByDaimond ();
										int finalLevel = p.Level;
					
										int reward = 0;
										// Sums the upgrade reward of every level gained, e.g.
										// going from level 4 to 6 adds the rewards of rows 5 and 6
										// as diamonds.
										for (int i = tempLevel + 1; i < finalLevel + 1; i++) {
												ActorUpgrade au = DAO<ActorUpgrade>.GetInfoWithCondition ("ActorUpgrade", new object[]{"id",i});
												reward = reward + au.reward;
										}
										pm.adddDiamond (reward);
								}
								if (num < 0) {
										data ["ec"] = 5;
										DataManager.Instance.handleData (data, true, false, succ);
										return;
								}					
						}
						string stars_ = psl.Stars;
						psl.Status = 1;
						// Stars are stored as a JSON object of key to 0/1. A first clear always
						// writes them; later clears overwrite only when this run met at least as
						// many conditions, so a worse run never lowers the saved stars.
						if (string.IsNullOrEmpty (stars_)) {
								JsonData starsJsonData = getStarJsonData (finalDic);
								psl.Stars = starsJsonData.ToJson ();
						} else {
								int oldNum = 0;
								string oldStarsJosn = psl.Stars;
								Dictionary<string, int> oldStarsDic = JsonMapper.ToObject<Dictionary<string,int>> (oldStarsJosn);
								foreach (string oldStatesDicKey in oldStarsDic.Keys) {
										int tmp;
										oldStarsDic.TryGetValue (oldStatesDicKey, out tmp);
										if (tmp == 1) {
												oldNum++;
										}
								}
								if (starNum >= oldNum) {
										JsonData starsJsonData = getStarJsonData (finalDic);
										psl.Stars = starsJsonData.ToJson ();
								}
						}
						int score3 = Convert.ToInt32 (score);
						// Keeps the best score only; killCb adds nothing here since it stays 0.
						if (score3 + killCb > psl.Score) {
								psl.Score = score3 + killCb;
						}
						int killgemNum = Convert.ToInt32 (killgem);
						// At this point consumeDic is still empty, so every spent prop id is
						// queried and loaded. Spending first and then passing the same objects to
						// the drop steps below lets a prop that is both spent and dropped end with
						// its net count in the sync.
						if (removeProps != null && removeProps.Count > 0) {
								List<string> lstprops = new List<string> ();
								foreach (string key in removePropsIdLst) {
										if (!consumeDic.ContainsKey (key)) {
												lstprops.Add (key);
										}
								}
								List<T_PlayerConsumable> lst_ = DAO<T_PlayerConsumable>.GetInfosWithSql ("select * from player_consumable where player_id=" + pid_ + " and prop_id in(" + string.Join (",", lstprops.ToArray ()) + ")");
								foreach (T_PlayerConsumable pc in lst_) {
										consumeDic.Add (pc.Prop_id.ToString (), pc);
								}
								ServiceUtil.Instance.minusConsumabe (removeProps, consumeDic);
						}
						// Loot package ids of AI that were killed during the stage; each resolved
						// loot item gets a count drawn between its min and max.
						List<int> ids = DropDataManager.Instance.GetAllBeKilledAiPkgId ();
						if (ids != null && ids.Count > 0) {
								List<LootItem> finalLst = ServiceUtil.Instance.getpkgLootitem (ids);
								for (int i = 0; i < finalLst.Count; i++) {
										LootItem li = finalLst [i];
										int realNum = 0;
										realNum = ToolUtil.getRateInRange (li.min, li.max);
										int[] i_item = {
						li.item_id,
						realNum,
						li.item_rev_id
					};
										JsonData aiLostPropItemJs = new JsonData ();
										aiLostPropItemJs ["id"] = li.item_id;
										aiLostPropItemJs ["count"] = realNum;
										aiLostPropItemJs ["rev"] = li.item_rev_id;
										// Built in the "id;rate;count" form modifyDropItemNum
										// expects; with random set to false the rate field is
										// never read, so the drop is always granted.
										String str = li.item_id + ";" + 0 + ";" + realNum;
										modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, str, pid_, false, p, pm);
										cons.Add (aiLostPropItemJs);
								}
						}
						// Rolls the six stage award strings into the same dictionaries and appends
						// each granted item to cons, after the AI loot entries.
						stageEndAward (sl, consumeDic, materialDic, fragmentDic, weaponDic, skillDic, pid_, cons, killgemNum, p, pm);
						data ["ec"] = 0;
						data ["em"] = "";
						JsonData dataTemp = new JsonData ();
						dataTemp ["awards"] = cons;
						dataTemp ["killAwards"] = killData;
						data ["data"] = dataTemp;
						//前端对战斗中获得的道具进行增减		
						T_PlayerForce pfo = DAO<T_PlayerForce>.GetInfoWithCondition (Constant.tbl_player_force, new object[]{"player_id",pid_});
						// Must run after every grant and deduction above, since it serialises the
						// current state of the shared row objects.
						JsonData sync = getStageEndSyncData (p, pm, consumeDic, materialDic, fragmentDic, weaponDic, skillDic, psl, pfo);
						int series_id = sl.series_id;

						//达成三星命中
						Achivement a = DAO<Achivement>.GetInfoWithCondition ("Achivement", new object[]{"type",Constant.achieve_to_pve_level,"param2",series_id});
						// Grants the series achievement only when such an achievement exists and
						// the player has three-starred every level in that series.
						if (a != null && ServiceUtil.Instance.checkHasFinishAllThreeStarPassLevelAchive (pid_, series_id)) {
								ServiceUtil.Instance.updateAchivement (Constant.achieve_to_pve_level, 1, series_id, pid_, lstA);
						}

						int killnum = Convert.ToInt32 (kills);
						// mk1 is a comma-separated list of combo counts and only the largest is
						// reported, e.g. "3,7,5" gives 7; any non-numeric part throws.
						string[] combos = maxcb.Split (',');
						int maxCombo = 0;
						for (int tt = 0; tt < combos.Length; tt++) {
								int ss = Convert.ToInt32 (combos [tt]);
								if (maxCombo < ss) {
										maxCombo = ss;
								}
						}
						int chestkill = Convert.ToInt32 (Chestkill);
						int limbakill = Convert.ToInt32 (Limbakill);
						int holdbreathnum = Convert.ToInt32 (HoldBreath);

						ServiceUtil.Instance.updateAchivement (Constant.achieve_headshot, hsNum, 0, pid_, lstA);
						ServiceUtil.Instance.updateAchivement (Constant.achieve_kill_enemy, killnum, 0, pid_, lstA);

						// Each daily task update sends UI_DailyTask_Red once its own callback
						// fires; these calls do not delay the reply.
						DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.KillEnemy, killnum, delegate(JsonData jason) {
								EventDispatcher.SendEvent (UIEventKeyDef.UI_DailyTask_Red);
						});

						DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.SingleLevelShootKill, killnum, delegate(JsonData jason) {
								EventDispatcher.SendEvent (UIEventKeyDef.UI_DailyTask_Red);
						});

						DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.HeadShootEnemy, hsNum, delegate(JsonData jason) {
								EventDispatcher.SendEvent (UIEventKeyDef.UI_DailyTask_Red);
						});

						DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.Combo, maxCombo, delegate(JsonData jason) {
								EventDispatcher.SendEvent (UIEventKeyDef.UI_DailyTask_Red);
						});
						DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.ChestKill, chestkill, delegate(JsonData jason) {
								EventDispatcher.SendEvent (UIEventKeyDef.UI_DailyTask_Red);
						});
						DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.LimbaKill, limbakill, delegate(JsonData jason) {
								EventDispatcher.SendEvent (UIEventKeyDef.UI_DailyTask_Red);
						});
						DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.HoldBreath, holdbreathnum, delegate(JsonData jason) {
								EventDispatcher.SendEvent (UIEventKeyDef.UI_DailyTask_Red);
						});
			
			
			
						Dictionary<string, T_PlayerDecoration> playerDecorationsDic = new Dictionary<string, T_PlayerDecoration> ();
						Dictionary<string, T_PlayerLansq> playerLansqDic = new Dictionary<string, T_PlayerLansq> ();
						// The decoration and lansq dictionaries are passed empty; only the weapons
						// and skills granted in this settlement feed the item achievements.
						ServiceUtil.Instance.updateItemRelatedAchive (weaponDic, skillDic, playerDecorationsDic, playerLansqDic, pid_, lstA);	
			
						//前端对成就进行同步数据
						foreach (T_PlayerAchivement pach in lstA) {
								ServiceUtil.Instance.addPlayerAchiveToSync (pach, sync);
						}
						
						data ["sync"] = sync;
						// The reply is sent only from the ATM module update callback, so succ runs
						// after that update completes.
						AtmAward (sl, delegate() {
								DataManager.Instance.handleData (data, true, false, succ);
						});
				} else if (win_ == 0) {
						int tempKillAddGold;
						int tempBaseAward = sl.gold_base;
						JsonData tempKillAwards = CalculateKillAward (KillAward, out tempKillAddGold, tempBaseAward);
						// A loss grants only kill gold; stars, score, experience, Reset and stage
						// drops are left untouched.
						pm.addGold (tempKillAddGold, true);
						//返回一项道具给客户端增加对应的数量
						JsonData gold = new JsonData ();
						gold ["id"] = 1000;
						gold ["count"] = tempKillAddGold;
						JsonData goldArray = new JsonData ();
						goldArray.Add (gold);
						JsonData goldData = new JsonData ();
						goldData ["awards"] = goldArray;
						goldData ["killAwards"] = tempKillAwards;
			
						//对数据库进行一项修改,一样的处理全部返回给客户端,前端根据tbl_key进行元素类型判断
						JsonData tbldada = new JsonData ();
						JsonData gold_update = new JsonData ();
						gold_update ["tbl"] = Constant.tbl_player_money;
						// On a loss the money row and the used props, which are spent, are synced.
						gold_update ["data"] = pm.ToString ();

						tbldada.Add (gold_update);
						JsonData allData = new JsonData ();
						allData ["update"] = tbldada;
						// Spends each validated prop by its amount; only rows minusConsume returns
						// are added to the sync, next to the money row.
						foreach (KeyValuePair<string, string> used in removeProps) {
								T_PlayerConsumable pc = ServiceUtil.Instance.minusConsume (pid_, Convert.ToInt32 (used.Value), Convert.ToInt32 (used.Key));
								if (pc != null) {
										ServiceUtil.Instance.addMinusConsumeToSync (pc, allData);
								}
						}
						data ["ec"] = 0;
						data ["em"] = "";
						data ["data"] = goldData;
						data ["sync"] = allData;
						DataManager.Instance.handleData (data, true, false, succ);
				}
		
		}


		/// <summary>
		/// 获取关卡结束后1同步数据
		/// </summary>
		/// <returns>The stage end sync data.</returns>
		/// <param name="pl">Player</param>
		/// <param name="pme">Player money </param>
		/// <param name="consumeDic">Consume dic</param>
		/// <param name="materialDic">Material dic</param>
		/// <param name="fragmentDic">Fragment dic</param>
		/// <param name="weaponDic">Weapon dic</param>
		/// <param name="skillDic">Skill dic</param>
		/// <param name="psl">Psl.</param>
		/// <param name="pf">PF.玩家当前配装的数据</param>
		private JsonData getStageEndSyncData (T_Player pl, T_PlayerMoney pme, Dictionary<string, T_PlayerConsumable> consumeDic, Dictionary<string, T_PlayerMaterial> materialDic, Dictionary<string, T_PlayerFragment> fragmentDic, Dictionary<string, T_PlayerWeapon> weaponDic, Dictionary<string, T_PlayerSkill> skillDic, T_PlayerStageLevel psl, T_PlayerForce pf)
		{
				// Rows with a positive count go under "update" and rows at zero or below under
				// "delete", so the client removes empty stacks. Weapons and skills are always
				// updates, and the player, stage-level and force rows are always included.
				JsonData data = new JsonData ();
				JsonData updata = new JsonData ();
				JsonData delData = new JsonData ();
				JsonData player_update = new JsonData ();
				player_update ["tbl"] = Constant.tbl_player;
				player_update ["data"] = pl.ToString ();
				updata.Add (player_update);
				JsonData stage_update = new JsonData ();
				stage_update ["tbl"] = Constant.tbl_stage_level;
				stage_update ["data"] = psl.ToString ();
				updata.Add (stage_update);
				if (pme != null) {
						JsonData mUpdate = new JsonData ();
						mUpdate ["tbl"] = Constant.tbl_player_money;
						mUpdate ["data"] = pme.ToString ();
						updata.Add (mUpdate);
				}
				if (consumeDic.Count > 0) {
						foreach (KeyValuePair<string,T_PlayerConsumable> kv in consumeDic) {
								T_PlayerConsumable tm = kv.Value;
								JsonData m_update = new JsonData ();
								m_update ["tbl"] = Constant.tbl_player_consumable;
								m_update ["data"] = tm.ToString ();
								//update表示正常更新
								if (tm.Count > 0) {
										updata.Add (m_update);
								} else {
										delData.Add (m_update);//为零则删除
								}
						}
				}
				if (materialDic.Count > 0) {
						foreach (KeyValuePair<string,T_PlayerMaterial> kv in materialDic) {
								T_PlayerMaterial tm = kv.Value;
								JsonData m_update = new JsonData ();
								m_update ["tbl"] = Constant.tbl_player_material;
								m_update ["data"] = tm.ToString ();
								if (tm.Count > 0) {
										updata.Add (m_update);
								} else {
										delData.Add (m_update);
								}
						}
				}
				if (fragmentDic.Count > 0) {
						foreach (KeyValuePair<string,T_PlayerFragment> kv in fragmentDic) {
								T_PlayerFragment tm = kv.Value;
								JsonData m_update = new JsonData ();
								m_update ["tbl"] = Constant.tbl_player_fragment;
								m_update ["data"] = tm.ToString ();
								if (tm.Count > 0) {
										updata.Add (m_update);
								} else {
										delData.Add (m_update);
								}
						}
				}
				if (weaponDic.Count > 0) {
						foreach (KeyValuePair<string,T_PlayerWeapon> kv in weaponDic) {
								T_PlayerWeapon tm = kv.Value;
								JsonData m_update = new JsonData ();
								m_update ["tbl"] = Constant.tbl_player_weapon;
								m_update ["data"] = tm.ToString ();
								updata.Add (m_update);
						}
				}
				if (skillDic.Count > 0) {
						foreach (KeyValuePair<string,T_PlayerSkill> kv in skillDic) {
								T_PlayerSkill tm = kv.Value;
								JsonData m_update = new JsonData ();
								m_update ["tbl"] = Constant.tbl_player_skill;
								m_update ["data"] = tm.ToString ();
								updata.Add (m_update);
						}
				}

				//当消耗品数量为0时，将消耗品相关技能设置为空
				if (consumeDic.Count > 0) {
						// Any skill slot holding a consumable whose count dropped to 0 is cleared
						// to 0 before the force row is synced, e.g. using the last of the prop in
						// the primary slot empties that slot.
						T_PlayerConsumable consume = new T_PlayerConsumable ();
						if (consumeDic.TryGetValue (pf.Primaryskill.ToString (), out consume) && consume.Count == 0)
								pf.Primaryskill = 0;
						if (consumeDic.TryGetValue (pf.Secondaryskill.ToString (), out consume) && consume.Count == 0)
								pf.Secondaryskill = 0;
						if (consumeDic.TryGetValue (pf.TertiarySkill.ToString (), out consume) && consume.Count == 0)
								pf.TertiarySkill = 0;
				}
				JsonData force_update = new JsonData ();
				force_update ["tbl"] = Constant.tbl_player_force;
				force_update ["data"] = pf.ToString ();
				updata.Add (force_update);
				data ["update"] = updata;
				string delStr = delData.ToJson ();
				// The delete block is attached only when delData serialises to a non-empty string.
				if (delStr.Length > 0) {
						data ["delete"] = delData;
				}
				return data;
		}
	
		/// <summary>
		/// Maps each star key to element [2] of its list, the value stageEnd counts as met when it
		/// equals 1.
		/// </summary>
		public JsonData getStarJsonData (Dictionary<string, List<int>> finalDic)
		{
				JsonData j = new JsonData ();
				foreach (string key in finalDic.Keys) {
						List<int> s;
						finalDic.TryGetValue (key, out s);
						j [key] = s [2];
				}
				return j;
		}
		
		/// <summary>
		/// Each of the six award strings is rolled on its own with random set to true, so any
		/// number of them may drop in one clear; entries that return null are skipped.
		/// </summary>
		public void stageEndAward (StageLevel sl, Dictionary<string, T_PlayerConsumable> consumeDic, Dictionary<string, T_PlayerMaterial> materialDic, Dictionary<string, T_PlayerFragment> fragmentDic, Dictionary<string, T_PlayerWeapon> weaponDic, Dictionary<string, T_PlayerSkill> skillDic, int playerId, JsonData awardsData, int killgem, T_Player p, T_PlayerMoney pm)
		{
				string award_s1 = sl.award_s1;
				string award_s2 = sl.award_s2;
				string award_s3 = sl.award_s3;
				string award_s4 = sl.award_s4;
				string award_s5 = sl.award_s5;
				string award_s6 = sl.award_s6;
				//0;15         			道具编号;出现概率
				JsonData awardData1 = modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award_s1, playerId, true, p, pm);
				JsonData awardData2 = modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award_s2, playerId, true, p, pm);
				JsonData awardData3 = modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award_s3, playerId, true, p, pm);
				if (awardData1 != null) {
						awardsData.Add (awardData1);
				}
				if (awardData2 != null) {
						awardsData.Add (awardData2);
				}
				if (awardData3 != null) {
						awardsData.Add (awardData3);
				}
				JsonData awardData4 = modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award_s4, playerId, true, p, pm);
				if (awardData4 != null) {
						awardsData.Add (awardData4);
				}
				JsonData awardData5 = modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award_s5, playerId, true, p, pm);
				if (awardData5 != null) {
						awardsData.Add (awardData5);
				}
				JsonData awardData6 = modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award_s6, playerId, true, p, pm);
				if (awardData6 != null) {
						awardsData.Add (awardData6);
				}
		}
	
		/// <summary>
		/// award1 has the form "id;rate;count" and all three fields are read. Returns null when the
		/// prop id is unknown, when the roll fails, or when a random pick finds nothing; otherwise
		/// returns an entry with id, rev and count. A prop of any type not handled below returns an
		/// entry holding only count.
		/// </summary>
		public JsonData modifyDropItemNum (Dictionary<string, T_PlayerConsumable> consumeDic, Dictionary<string, T_PlayerMaterial> materialDic, Dictionary<string, T_PlayerFragment> fragmentDic, Dictionary<string, T_PlayerWeapon> weaponDic, Dictionary<string, T_PlayerSkill> skillDic, string award1, int playerId, bool random, T_Player p, T_PlayerMoney plm)
		{
				JsonData awardsData = new JsonData ();
				//awardsData 里面对应的是实际的奖励内容,需要给客户端进行同步
				string[] wards1 = award1.Split (';');
				int id = Convert.ToInt32 (wards1 [0]);
				Props pp = DAO<Props>.GetInfoWithCondition ("Props", new object[]{"id",id});
				if (pp == null) {
						return null;
				}
				int value = Convert.ToInt32 (wards1 [2]);
				int type_ = pp.type;
				if (random) {
						// NextDouble is in [0, 1), so the item drops only when the draw is below
						// rate, e.g. rate 0.15 drops about 15% of the time and a rate of 1 or more
						// always drops.
						float rate = Convert.ToSingle (wards1 [1], System.Globalization.CultureInfo.InvariantCulture);
						System.Random rd = new System.Random ();
						double i = rd.NextDouble ();
						if (i >= rate) {
								return null;
						}
				}
				if (type_ == 3) {
						awardsData ["id"] = id;
						awardsData ["rev"] = 0;
			
						T_PlayerConsumable pc = null;
						// Lookup order is the settlement dictionary, then the stored row, then a
						// new row, and the result is put back in the dictionary. Two drops of 2 on
						// an owned stack of 5 therefore end as one row with 9.
						if (consumeDic.ContainsKey (wards1 [0])) {
								consumeDic.TryGetValue (wards1 [0], out pc);
						} else {
								pc = DAO<T_PlayerConsumable>.GetInfoWithCondition (Constant.tbl_player_consumable, new object[]{"player_id",playerId,"prop_id",id});
						}
						if (pc != null) {
								pc.Count += value;
						} else {
								pc = new T_PlayerConsumable ();
								pc.Player_id = playerId;
								pc.Prop_id = id;
								pc.Count = value;
						}
						if (!consumeDic.ContainsKey (wards1 [0])) {
								consumeDic.Add (wards1 [0], pc);
						}
				} else if (type_ == 4) {
						awardsData ["id"] = id;
						awardsData ["rev"] = 0;
						T_PlayerFragment pf = null;
			
						if (fragmentDic.ContainsKey (wards1 [0])) {
								fragmentDic.TryGetValue (wards1 [0], out pf);
						} else {
								pf = DAO<T_PlayerFragment>.GetInfoWithCondition (Constant.tbl_player_fragment, new object[]{"player_id",playerId,"prop_id",id});
						}
						if (pf != null) {
								pf.Count += value;
						} else {
								pf = new T_PlayerFragment ();
								pf.Player_id = playerId;
								pf.Prop_id = id;
								pf.Count = value;
						}
						if (!fragmentDic.ContainsKey (wards1 [0])) {
								fragmentDic.Add (wards1 [0], pf);
						}
				} else if (type_ == 5) {
						awardsData ["id"] = id;
						awardsData ["rev"] = 0;
						T_PlayerMaterial pm1 = null;
			
						if (materialDic.ContainsKey (wards1 [0])) {
								materialDic.TryGetValue (wards1 [0], out pm1);
						} else {
								pm1 = DAO<T_PlayerMaterial>.GetInfoWithCondition (Constant.tbl_player_material, new object[]{"player_id",playerId,"prop_id",id});
						}
						if (pm1 != null) {
								pm1.Count += value;
						} else {
								pm1 = new T_PlayerMaterial ();
								pm1.Player_id = playerId;
								pm1.Prop_id = id;
								pm1.Count = value;
						}
						if (!materialDic.ContainsKey (wards1 [0])) {
								materialDic.Add (wards1 [0], pm1);
						}
				} else if (type_ == Constant.random_widget || type_ == Constant.random_equipment) {
						int color = pp.color;
						int random_id = getRandomId (type_, color);
						if (random_id == -1) {
								return null;
						}
						awardsData ["id"] = random_id;
						awardsData ["rev"] = 0;
						T_PlayerMaterial pmm = null;
			
						if (materialDic.ContainsKey (random_id.ToString ())) {
								materialDic.TryGetValue (random_id.ToString (), out pmm);
						} else {
								pmm = DAO<T_PlayerMaterial>.GetInfoWithCondition (Constant.tbl_player_material, new object[]{"player_id",playerId,"prop_id",random_id});
						}
						if (pmm != null) {
								pmm.Count += value;
						} else {
								pmm = new T_PlayerMaterial ();
								pmm.Player_id = playerId;
								pmm.Prop_id = random_id;
								pmm.Count = value;
						}
						if (!materialDic.ContainsKey (random_id.ToString ())) {
								materialDic.Add (random_id.ToString (), pmm);
						}
				} else if (type_ == Constant.random_weapon_from_lootItem) {
						// Only the first loot item returned is used; its revision id is also
						// reported as the entry's rev.
						List<LootItem> lst = ServiceUtil.Instance.getRateLootitem (id);
						if (lst.Count > 0) {
								LootItem li = lst [0];
								int currentId = li.item_id;
								int currentRev = li.item_rev_id;
								awardsData ["id"] = currentId;
								awardsData ["rev"] = currentRev;
								Props props = DAO<Props>.GetInfoWithCondition ("Props", new object[]{"id",currentId});
								if (props == null) {
										return null;
								}
								int type2 = props.type;
								if (type2 == 1) {
										//武器
										PropsRev rev = DAO<PropsRev>.GetInfoWithCondition ("PropsRev", new object[]{"id",currentRev});
										if (rev == null) {
												return null;
										}
										// count means how many separate weapons are generated
										// here, each keyed by its new row id in weaponDic; props
										// of loot type other than 1 or 12 grant nothing but still
										// return the entry.
										for (int i = 0; i < value; i++) {
												T_PlayerWeapon playerWeaponS1 = ServiceUtil.Instance.generateWeaponByWeaponIdAndPropsrev (playerId, currentId, rev);
												weaponDic.Add (Convert.ToString (playerWeaponS1.id), playerWeaponS1);
										}
								} else if (type2 == 12) {
										//技能
										PropsRev rev = DAO<PropsRev>.GetInfoWithCondition ("PropsRev", new object[]{"id",currentRev});
										if (rev == null) {
												return null;
										}
										for (int i = 0; i < value; i++) {
												T_PlayerSkill playerSkill = ServiceUtil.Instance.generateSkillBySkillIdAndPropsrev (playerId, currentId, rev);
												skillDic.Add (Convert.ToString (playerSkill.id), playerSkill);
										}
								}
						}
			
				} else if (type_ == 0) {
						// Currency drops change the money and player objects directly; an id other
						// than these three changes nothing but is still reported.
						if (id == 1000) {
								plm.Gold += value;
						} else if (id == 1001) {
								plm.Diamond += value;
						} else if (id == 1011) {
								p.ep += value;
						}
						awardsData ["id"] = id;
						awardsData ["rev"] = 0;
				}
				awardsData ["count"] = value;
				return awardsData;
		}

		//获取相同等级的装备
		public int getRandomId (int type, int color)
		{
				// Returns -1 when no prop matches the type and color, which modifyDropItemNum
				// treats as no drop; otherwise picks one matching prop uniformly.
				int tmpid = -1;
				List<Props> lst = getRandomPropsByTypeAndColor (type, color);

				if (lst == null || lst.Count == 0) {
						return tmpid;
				}
				System.Random rd1 = new System.Random ();
				int rd2 = rd1.Next (lst.Count);
				return lst [rd2].id;
		}
		//根据type得到所有符合的物品
		public List<Props> getRandomPropsByTypeAndColor (int type, int color)
		{
				List<Props> lst = new List<Props> ();
				int sub_type_min = -1;
				int sub_type_max = -1;
				int match_type = -1;
				// Both kinds match props of type 5; equipment keeps sub_type 1 through 5, and
				// widgets are filtered only by sub_type ≥ 6 and color. Any other type leaves the
				// result empty.
				if (type == Constant.random_equipment) {
						sub_type_min = 1;
						sub_type_max = 5;
						match_type = 5;
				} else if (type == Constant.random_widget) {
						sub_type_min = 6;
						sub_type_max = 5;
						match_type = 5;
				}
	
				// Scans the full Props table on every call.
				List<Props> l = DAO<Props>.GetAllInfos ("Props");
				foreach (Props p in l) {
						if (type == Constant.random_widget) {
								if (p.type == match_type && p.sub_type >= sub_type_min && p.color == color) {
										lst.Add (p);
								}
						} else if (type == Constant.random_equipment) {
								if (p.type == match_type && p.sub_type >= sub_type_min && p.sub_type <= sub_type_max && p.color == color) {
										lst.Add (p);
								}
						}
				}
				return lst;
		}
		
		/// <summary>
		/// Each entry maps a clearing row id to a count. A non-zero count earns round(log base K2
		/// of (count × K1 + 1) × K3 × goldBase), e.g. count 3, K1 1, K2 2, K3 0.1, goldBase 100
		/// gives log2(4) = 2, so 20 gold. The returned list holds one id/count entry per paid
		/// entry, and KillAddGold is their sum.
		/// </summary>
		private JsonData CalculateKillAward (Dictionary<string, string> KillAward, out int KillAddGold, int goldBase)
		{
				JsonData result = new JsonData ();
				KillAddGold = 0;
				foreach (KeyValuePair<string,string> s in KillAward) {
						int id = Convert.ToInt32 (s.Key);
						int value = Convert.ToInt32 (s.Value);
						Clearing c2 = DAO<Clearing>.GetById (id);
						
						JsonData killJs = new JsonData ();
						int awardValue = 0;
						if (value != 0) {
								// For ids 5 and 6 a count of exactly 1 earns nothing; other counts
								// use the same formula.
								if (id == 6 || id == 5) {
										if(value != 1)
										{
											awardValue = Mathf.RoundToInt ((float)(Math.Log (value * c2.K1 + 1f, c2.K2) * c2.K3 * goldBase));
											KillAddGold += awardValue;
											killJs ["id"] = id;
											killJs ["count"] = awardValue;
											result.Add (killJs);
										}
								} else {
										awardValue = Mathf.RoundToInt ((float)(Math.Log (value * c2.K1 + 1f, c2.K2) * c2.K3 * goldBase));
										KillAddGold += awardValue;
										killJs ["id"] = id;
										killJs ["count"] = awardValue;
										result.Add (killJs);
								}
						}
				}

				return result;
		}

		private void AtmAward (Ixvovik.StageLevel sl, System.Action CallBack)
		{	
				int atm_gold = sl.atm_gold;
				// The stage gem amount is doubled before the Advanced multiplier, so an Advanced
				// ATM yields four times sl.atm_gem.
				int atm_gem = sl.atm_gem * 2;
				int ChapterID = StageManager.Instance.GetNewestChapterUnLocked ();
				Chapter chapter = DAO<Chapter>.GetById (ChapterID);
				// When no chapter matches the newest unlocked chapter id, the row at 100 plus that
				// id is used instead.
				if (chapter == null)
						chapter = DAO<Chapter>.GetById (100 + ChapterID);
				
				Dictionary<string, string> module_state_Params = new Dictionary<string, string> ();
				PlayerModuleStatus status = UserRoleManager.Instance.GetPlayerModuleStatus (Constant.Atm);
				module_state_Params.Add ("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString ());
				module_state_Params.Add ("type", Constant.Atm.ToString ());
				module_state_Params.Add ("Int_3", "0");
				module_state_Params.Add ("Int_4", "0");
				module_state_Params.Add ("Int_5", "0");
				module_state_Params.Add ("Int_6", "0");
				int Multiple = 1;
				if (ATMManager.Instance._AtmType == ATMManager.AtmType.Advanced)
					Multiple = 2;
				if (status != null) {
						// Adds the stage amount and caps at the chapter maximum, both scaled by
						// Multiple. Example: int1 90, atm_gold 20, max 60, Advanced gives 90 + 40
						// = 130 ≥ 120, so int1 becomes 120.
						int tempint1 = status.int1 + atm_gold * Multiple;
						if (tempint1 >= chapter.atm_gold_max * Multiple) {
								status.int1 = chapter.atm_gold_max * Multiple;			
						} else {
								status.int1 += atm_gold * Multiple;
						}
						int tempint2 = status.int2 + atm_gem * Multiple;
						if (tempint2 >= chapter.atm_gem_max * Multiple) {
								status.int2 = chapter.atm_gem_max * Multiple;
				
						} else {
								status.int2 += atm_gem * Multiple;
						}	
						if (status.int2 >= chapter.atm_gem_max * Multiple) {
								status.int2 = chapter.atm_gem_max * Multiple;
						}
						module_state_Params.Add ("Int_1", status.int1.ToString ());
						//模块 int2作为 图虫的存放 
						module_state_Params.Add ("Int_2", status.int2.ToString ());
				} else {
						// With no stored module status, gold and gem are sent as 0, and Int_3 to
						// Int_6 are always sent as 0.
						module_state_Params.Add ("Int_1", "0");
						module_state_Params.Add ("Int_2", "0");
				}
				// CallBack runs only when this update answers, which is the point where stageEnd
				// sends its win reply.
				module_state.Instance.UpdateModule_State (module_state_Params, delegate (LitJson.JsonData date) {
						if(CallBack != null)
						{
							CallBack();
						}
				});
		}

    }
