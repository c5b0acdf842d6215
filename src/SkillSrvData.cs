/// <summary>
/// Builds skill records from either a server JSON object or a database row and makes copies of them
/// whose widgets array is not shared with the original; the DB path fills fields by key and
/// replaces a zero rev_id.
/// </summary>
public class SkillSrvData : WeaponSrvData
{
	public SkillSrvData ()
	{		
	}
	
	public static SkillSrvData CreateWithSrvJsonData(LitJson.JsonData data)
	{
		// Serialises the JSON back to text so LitJson maps it by field name onto a new instance.
		SkillSrvData skillData = LitJson.JsonMapper.ToObject<SkillSrvData>(data.ToJson());
		return skillData;
	}

	//使用数据库数据建立_SkillData
	public void InitWithDB(System.Collections.Generic.Dictionary<string,object> data){
		// Each value is unboxed with (int), so a missing key or a value boxed as another type
		// throws.
		id = (int)data["id"];
		// The skill id column fills weapon_id.
		weapon_id = (int)data["skill_id"];
		lv = (int)data["level"];
		star = (int)data["star"];
		
		exp = (int)data["exp"];
		star_exp = (int)data["star_exp"];

		appraise = (int)data["appraise"];
		expire = (int)data["expire"];
		locked = (int)data["locked"];
		rev_id = (int)data["rev_id"];
		// A stored rev_id of 0 becomes 1011.
		if (rev_id == 0) {
			rev_id = 1011;
		}
		create_time = (int)data["create_time"];
		//-----------widgets-----------
		widgets = new int[]{
			(int)data["lv_crit"],	//暴击
			(int)data["lv_rof"],	//射速
			(int)data["lv_ammo"],	//子弹
			(int)data["lv_precise"],//精准
			(int)data["lv_penetrate"],//穿透
			(int)data["lv_recoil"]	//后坐力
		};
		equiped = (int)data["equiped"];
	}

	public SkillSrvData DeepCopy(){
		// MemberwiseClone copies shallowly, so widgets is given its own array below, and changes
		// to the copy's widgets leave the original untouched.
		SkillSrvData newWHSrvData = (SkillSrvData) this.MemberwiseClone();
		int[] newArray = new int[widgets.Length];
		for(int i=0;i<widgets.Length;++i){
			newArray[i] = widgets[i];
		}
		newWHSrvData.widgets = newArray;
		return newWHSrvData;
	}
}
