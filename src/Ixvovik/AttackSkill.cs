/*
 * Serializable skill data. SkillSet holds a weight and distance bounds, and SkillSets are grouped
 * into lists inside a SkillMap. HSkillConfig is an ordered combo of actions walked by a runtime
 * Index. Actions are held in properties that Unity does not serialize, so they are assigned at
 * runtime, and each must be an AttackBase for the index lookups to cast.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    [Serializable]
    public class SkillSet
    {
        public string _skillName;
        public float _weight;
        public float _skillDisMin = 0;
        public float _skillDisMax = 3;

        public HSkillConfig SkillConfig { get; set; }

        public bool CanUse
        {
            get
            {
                // A weight of zero still counts as usable; only a negative weight disables the
                // set.
                return _weight >= 0;
            }
        }

        public float SkillDistance { get; set; }

        
        //运行时计算
        public float SkillMinSqrt { get; set; }
        public float SkillMaxSqrt { get; set; }
    }

    [Serializable]
    public class SkillSetList
    {
        public SkillSet[] _skillSet;
    }

    [Serializable]
    public class SkillMap
    {       
        public List<SkillSetList> _skillList;
    }

    [Serializable]
    public class ActionJumpCondition
    {
        public int _targetAttack;
        public ACTION_TODO _actionTodo;
        public ACTION_CONDITION _actionConditions;
        public int _param1;
        public float _param2;
    }

    [Serializable]
    public class ActionConfig
    {
        public string _name;

        public ActionBase _action { get; set; }

        public ActionJumpCondition _attackCondition;
    }

    [Serializable]
    public class HSkillConfig
    {
        public string _name;
        public ActionConfig[] _actions;

        public float _cdTime;
        public float _damageScale;

        //运行时有效
        public int Index { get; set; }

        public AttackBase GetAttackByIdx(int idx)
        {
            // Out-of-range indices clamp to the ends: with 3 actions, 5 gives 2 and -1 gives 0.
            idx = Mathf.Clamp(idx, 0, _actions.Length - 1);
            return (AttackBase)_actions[idx]._action;
        }

        public AttackBase GetCurrentAttack()
        {
            Index = Mathf.Clamp(Index, 0, _actions.Length - 1);
            return (AttackBase)_actions[Index]._action;
        }

        public bool AtEnd
        {
            get
            {
                // True on the last action: with 3 actions, an Index of 2 gives 2 + 1 >= 3.
                return Index + 1 >= _actions.Length;
            }
        }
        public void Reset()
        {
            Index = 0;
        }

        public AttackBase GotoNext(int nextCombo)
        {
            // GetCurrentAttack clamps the stored Index right after it is set.
            Index = nextCombo;
            return GetCurrentAttack();
        }
       
    }
}
