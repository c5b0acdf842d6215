// Attack positions a bot takes (cover with its pose, reserved while used), their sets, and the small battle helpers task and skill code use.
using System;
using System.Collections;
using UnityEngine;
using Ixvovik;

public class AIAttackPosition : WayPoint
{
    public EHiddenPoseType hidePoseType;
    public bool WillBeUsed { get; set; }
}

public class MeleeAttackPoint : AIAttackPosition { }

[Serializable]
public class AttackPositionSet
{
    public GameObject[] attackPositions;
}

/// <summary>Sits on a jump's landing object: carries the agent's body there along an arc over the given time.</summary>
public class JumpController : MonoBehaviour
{
    public float height = 2f;

    public void Jump(AIAgent agent, GameObject target, float duration)
    {
        if (agent == null || target == null) return;
        StartCoroutine(Fly(agent.AcOwner != null ? agent.AcOwner.transform : agent.transform, target.transform.position, duration));
    }

    IEnumerator Fly(Transform body, Vector3 to, float duration)
    {
        Vector3 from = body.position;
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            float k = t / duration;
            body.position = Vector3.Lerp(from, to, k) + Vector3.up * (height * 4f * k * (1f - k));
            yield return null;
        }
        body.position = to;
    }
}

public class AutoRotate : MonoBehaviour
{
    public Vector3 speed = new Vector3(0f, 360f, 0f);

    void Update() { transform.Rotate(speed * Time.deltaTime); }
}

/// <summary>A bomb actor: its bomb skill sets the damage and radius of its blast.</summary>
public class BombActionController : ActionController
{
    public int _damage;
    public float _damageRadius;
}

/// <summary>An umbrella a bot holds; warned, the bot throws it away.</summary>
public class Umbrella : MonoBehaviour
{
    public void BeThrowAeay()
    {
        transform.SetParent(null, true);
        gameObject.SetActive(false);
    }
}
