/*
 * Watches the other enemy-group pawns and succeeds when one that is dead or low on health lies
 * within this agent's view cone, provided the config allows reacting, raising the agent's warning.
 * Each update tests distance, horizontal angle and height for every listed pawn and keeps running
 * when none qualifies. An existing warning succeeds at once.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks.Movement;

[TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}CanSeeObjectIcon.png")]
public class FoundAnyAbnormal : HConditional {

    public SharedFloat fieldOfViewAngle = 90f;//可见角度
    public SharedFloat angleOffset2D;
    public SharedVector3 offset;
    public SharedFloat viewDistance;
    public float heightDif = 5;//可视范围的竖直方向的差值

    private List<Pawn> bots;
    private int botCount = 0;
    bool hasInitBotCount = false;
    private bool hasTrigerWarning = false;
    private bool usePhysics2D = false;
    Pawn self;
    bool flag;
    public override void OnStart() {
        self = transform.GetComponent<Pawn>();
        // The list is built only on the first OnStart from pawns alive then, so later spawns are
        // never watched.
        if(!hasInitBotCount) {
            bots = new List<Pawn>();
            foreach(Pawn pawn in Pawn.AlivedPawns) {
                if(!pawn.Equals(self) && pawn.AIAgent._groupId == GROUP_ID.Enemy) {
                    bots.Add(pawn);
                }
            }
            hasInitBotCount = true;
        }
        // Reacting to casualties is enabled when fHandleEvent's first character is '1'.
        flag = _aiAgent._botAIConfig.fHandleEvent[0] == '1';
    }

    public override TaskStatus OnUpdate() {
        if(_aiAgent.WarningTriger) {
            return TaskStatus.Success;
        }
        for(int i = 0; i < bots.Count; i++) {
            Pawn bot = bots[i];
            if(bot == null) {
                continue;
            }
            Vector3 targetPosition = bot.transform.position;
            Vector3 agentPosition = transform.position;
            float targetDistance = Vector3.Distance(targetPosition, agentPosition);
            Vector3 tarDir = targetPosition - agentPosition;
            // Both directions are flattened so the angle is measured in the horizontal plane only.
            tarDir.y = 0;
            Vector3 myDir = self.transform.forward;
            myDir.y = 0;

            bool b = true;

            var heightDif = Mathf.Abs(targetPosition.y - agentPosition.y);
            // Beyond a 5-unit height gap a pawn counts only when below the agent: agent y=10, pawn
            // y=2 passes; the reverse fails.
            if(heightDif > 5) {
                b = agentPosition.y > targetPosition.y;
            }
            float agentAngle = Vector3.Angle(tarDir, myDir);

            // fieldOfViewAngle is the full cone, so 90 degrees accepts pawns under 45 degrees
            // either side of forward.
            if(targetDistance < viewDistance.Value && agentAngle < fieldOfViewAngle.Value * 0.5f && b) {
                if(!bot.IsAlived || bot.IsInLowHealth(0.95f)) {
                    if(flag) {
                        Debug.Log(string.Format("{0} found {1} dead or injured!", self.name, bot.name));
                        hasTrigerWarning = true;
                        _aiAgent.WarningTriger = true;
                        return TaskStatus.Success;
                    }
                }
            }
        }

        return TaskStatus.Running;
    }

    public override void OnDrawGizmos() {
        MovementUtility.DrawLineOfSight(base.Owner.transform, offset.Value, fieldOfViewAngle.Value, angleOffset2D.Value, viewDistance.Value, usePhysics2D);
    }

}
