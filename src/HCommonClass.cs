/*
 * Plain data types for actors. HAttribute holds a bounded value such as hit points or speed,
 * stored both as a base value and as a real value equal to base times scale. ActorData carries an
 * actor's configured combat stats, weapons and skills and can be shallow-copied. SkillData and
 * StrickData group skill and strike numbers.
 */
using UnityEngine;
using System.Collections.Generic;

//hp sp class
public class HAttribute
{
	/// <summary>
	/// Reads return the scaled real value, while writes store the base value and recompute real as
	/// base times scale. Writes are not clamped.
	/// </summary>
	public float Value
	{
		get
		{
			return RealValue;
		}
		set
		{
			_value = value;
			RealValue = _value * _scale;
		}
	}

	/// <summary>
	/// Divides the unscaled value by max, so a zero max, as left by the parameterless constructor,
	/// gives infinity or NaN.
	/// </summary>
	public float PercentsValue
	{
		get
		{
			return _value / _maxValue;
		}
	}

	public float Max
	{
		get
		{
			return _maxValue;
		}
	}

	public HAttribute(float minValue, float maxValue, float defaultValue = 0, float currValue = 0)
	{
		Init(minValue, maxValue, defaultValue, currValue);
	}

	public HAttribute()
	{

	}

	//if need offset, must changed realvalue
	public float AddOffset(float offset)
	{
		// Clamps the real value to min and max, then derives the base value by dividing by scale.
		// With min 0, max 100 and real 90, an offset of 20 yields 100.
		RealValue = Mathf.Clamp(RealValue + offset, _minValue, _maxValue);
		_value = RealValue / _scale;
		return RealValue;
	}

	/// <summary>
	/// Stores the bounds and sets both the base and real values to currValue without clamping, so
	/// an out-of-range currValue is kept as is.
	/// </summary>
	public void Init(float minValue, float maxValue, float defaultValue = 0, float currValue = 0)
	{
		_minValue = minValue;
		_maxValue = maxValue;

		// Reset later restores defaultValue. _scale keeps whatever it held before.
		_value = currValue;
		_defaultValue = defaultValue;
		RealValue = _value;
	}

	public void SetMinValue(float mv)
	{
		_minValue = mv;
	}

	public void SetMaxValue(float mv)
	{
		_maxValue = mv;
	}

	public void SetBUFF(string key, float scale)
	{
	}

	/// <summary>
	/// Restores the default value. Only realReset also returns scale to 1 before the real value is
	/// recomputed.
	/// </summary>
	public void Reset(bool realReset = false)
	{
		_value = _defaultValue;
		if (realReset)
			_scale = 1f;
		RealValue = _value * _scale;
	}

	/// <summary>
	/// Subtracts the unscaled base values, not the real ones.
	/// </summary>
	public static float operator -(HAttribute a, HAttribute b)
	{
		return a._value - b._value;
	}

	private float _value;
	private float _realValue;
	public float RealValue
	{
		get
		{
			return _realValue;
		}
		set
		{
			_realValue = value;
		}
	}
	private float _maxValue;
	private float _minValue;
	private float _defaultValue;

	private Color _cod;
	private float _scale = 1f;
}
////////////////////////////////////////////////////////////////

public class ActorData : System.ICloneable
{
	public int friendId = -1;

	public int id;

	public int dbid;

	public string name;

	public string icon;

	public int attack;

	public float defense;

	public int magicAttack;

	public float magicDefense;

	/// <summary>
	/// 得分系数
	/// </summary>
	public float rewardScoreFactor;
	public int iUnitype;

	private int _hp;

	/// <summary>
	/// Setting hp also overwrites defaultHP, so the two stay equal unless defaultHP is written
	/// directly.
	/// </summary>
	public int hp
	{
		get
		{
			return _hp;
		}
		set
		{
			_hp = value;
			defaultHP = _hp;
		}
	}

	private int _sp;

	public int sp
	{
		get
		{
			return _sp;
		}
		set
		{
			_sp = value;
		}
	}

	private int _st;

	/// <summary>
	/// Setting st also overwrites defaultST, in the same way hp does with defaultHP.
	/// </summary>
	public int st
	{
		get
		{
			return _st;
		}
		set
		{
			_st = value;
			defaultST = _st;
		}
	}

	private int _totalSp;

	public int totalSp
	{
		get
		{
			return _totalSp;
		}
		set
		{
			_totalSp = value;
		}
	}

	/// <summary>
	/// 技能威力系数
	/// </summary>
	public float fSkillPowerFactor;

	private int _consumeSp;

	public int ConsumeSp
	{
		get
		{
			return _consumeSp;
		}
		set
		{
			_consumeSp = value;
		}
	}

	public int _headheartb;

	public float _headheartrange;

	public int _chestheartb;

	public float _chestheartrange;

	public int _limbheatb;

	public float _limbheatrange;

	public int _sthheartb;

	public float _sthheartrange;

	public int _missheartb;

	public float _missheartrange;

	public int _hittedheartb;

	public float _hittedheartrange;

	public int defaultHP;

	public int defaultST;

	public float hit;

	public float block;

	public float crit;

	public string prefab;

	public float dodge;

	public int pos_type;

	public int level;

	public string titleColor;

	public int dropId;

	public int killDropId;

	public float DropRate;

	public int tag = 0;

	public float atkLansChance;

	public float heatBeHit;

	public float limbBeHit;

	public float chestBeHit;

	public float shieldBeHit;

	public TeammateReceiveEventID[] WaveEventIDs;

	public float speed;

	public float armor;//AI称谓 发生变化

	/// <summary>
	/// 技能传递的力度带给AI
	/// </summary>
	public float skillPower;


	// new =================
	public float speed2;

	public float CSpeed_health;
	public float aiHitPercent;

	public float aiGlobalHitPercent;

	public int weaponDamage;

	public WeaponData[] playerWeapons;

	public int[] botWeaponIds;

	public float criticalPercent;

	public float reloadSpeedFactor;

	public float propCdFactor;

	public float speedFactor;

	public int propStrength;

	public string headIcon;

	public float energyFactor;

	public float addDamage;

	public float lockTargetTime;

	public float stopWhenTargetHpRate;

	public float crouchWhenMaxHurt;

	public float aiCrouchDuration;

	public int lansType;

	public float skillAvoid;

	public int lanIdInGame;

	public WeaponSkillData[] weaponSkillData;

	public int hat;

	public int mask;

	public Ixvovik.LansquenetSkill lansSkill;

	public List<EquipSkill> weaponSkill = new List<EquipSkill>();

	public List<EquipSkill> skills = new List<EquipSkill>();

	public ActorData[] lansDatas;

	/// <summary>
	/// Defaults to 1, so GetImmunedDamage leaves damage unchanged unless the config sets another
	/// factor.
	/// </summary>
	public float damagePercent = 1f;
	public Transform spawnPoint;

	public bool _needBornAnim;
	public float BornAnimTime;
	public StrickData strick = new StrickData();

	public int pulse_off;

	public float stoic_value1;
	public float stoic_value2;
	public float stoic_hurt;

	public int Color;
	public string clothes;

	public int carclothes;

	public int number;

	public int head;
	public int back;

	/// <summary>
	/// MemberwiseClone is shallow: the lists, the arrays and the strick object stay shared between
	/// the original and the copy.
	/// </summary>
	public object Clone()
	{
		return MemberwiseClone();
	}
	internal int speedUp;
	public int unitId = -1;
}

public class SkillData
{
	public float attack;

	public float cdTime;

	public float damageScale;
}

public class StrickData
{
	public int sType;
	public int sValue;
	public float sValueFactor;
	public float sDamageFactor;
	public float sDuration;
}
