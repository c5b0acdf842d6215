using UnityEngine;

// A cover point of the stage (set up in the level): where the player crouches, how he gets there (speed, turn, jump, a
// cutscene) and its neighbours; its MeleeAttackPoint children are where melee bots attack a player in this cover.
public class Bunker : MonoBehaviour
{
    public Bunker _leftBunker;
    public Bunker _rightBunker;
    public GameObject Route;                    // the escape route taken from here (holds a Route)
    public GameObject TargetBornPoint;          // looked at while moving in
    public GameObject PreMoveTargetBornPoint;   // walked to first, when set
    public float PreRotateSpeed = 180f;
    public float RotateSpeed = 180f;
    public float PlayerSpeed = 5f;
    public float PlayerYaw;
    public bool IsRotation;                     // false: the player ends facing PlayerYaw
    public bool IsChangeScene;
    public bool isJump;
    public bool isJumping;
    public int MoveAnimaitonID;                 // cutscene played on arrival, 0: none

    public Vector3 GetCoverPosition()
    {
        return transform.position;
    }

    public void RegisterNetID(int id) { }

    public MeleeAttackPoint GetUnoccupiedMeleeAttackPoint(GameObject attacker, MeleeAttackPoint except, float maxDistance)
    {
        return Nearest(attacker, except, maxDistance, true);
    }

    // A chaser (a vehicle) may share a point another attacker uses.
    public MeleeAttackPoint GetChaseAttackPoint(GameObject attacker, MeleeAttackPoint except, float maxDistance)
    {
        return Nearest(attacker, except, maxDistance, false);
    }

    MeleeAttackPoint Nearest(GameObject attacker, MeleeAttackPoint except, float maxDistance, bool freeOnly)
    {
        MeleeAttackPoint best = null;
        float bestDist = maxDistance;
        foreach (MeleeAttackPoint p in GetComponentsInChildren<MeleeAttackPoint>())
        {
            if (p == except || (freeOnly && p.WillBeUsed)) continue;
            float d = attacker != null ? Vector3.Distance(attacker.transform.position, p.transform.position) : 0f;
            if (d <= bestDist) { best = p; bestDist = d; }
        }
        return best;
    }
}

// Sets up the stage's cover and barrels from its BunkerConfig: the barrels under it get the stage's barrel damage.
public class BunkersInitor : MonoBehaviour
{
    public int PlayerBunkerHp { get; private set; }
    public int EnemyBunkerHp { get; private set; }
    public int BarrelHp { get; private set; }
    public int BarrelDamage { get; private set; }

    public void Init(int playerBunkerHp, int enemyBunkerHp, int barrelHp, int barrelDamage)
    {
        PlayerBunkerHp = playerBunkerHp;
        EnemyBunkerHp = enemyBunkerHp;
        BarrelHp = barrelHp;
        BarrelDamage = barrelDamage;
        foreach (BarrelController b in GetComponentsInChildren<BarrelController>(true)) b._damage = barrelDamage;
    }
}
