// The player's movement agent: runs one Mover (bunker to bunker, along a path or a route, or on the nav mesh) and reports its phases to the owner AI.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks one Mover per move by MoveInfo.type and ticks it from Update. The movers call back into
/// the On* methods, which forward to the owner AIAgent.
/// </summary>
public class PVEMoveAgent : MonoBehaviour
{
    public enum MoveDirectionType { LEFT, RIGHT }
    public enum MoveType { BUNKER, BUNKER_PATH, BUNKER_ROUTE, NAVMESH }

    /// <summary>
    /// Defaults apply to any field the caller leaves unset: speed 4, slides of 0.3 s and 0.2 s, and
    /// turns of 180 per second.
    /// </summary>
    public class MoveInfo
    {
        public Bunker curBunker;
        public List<WayPoint> wayPoints;
        public Vector3 destPos;
        public MoveType type;
        public MoveDirectionType MoveDirection;
        public float MoveSpeed = 4f;
        public float SlideDuration = 0.3f;
        public float SlideWalkDuration = 0.2f;
        public float PreMoveRotateSpeed = 180f;
        public float PostMoveRotateSpeed = 180f;
    }

    public Ixvovik.AIAgent Owner { get; private set; }
    public Transform CacheTransform { get { return transform; } }
    /// <summary>
    /// Holds one mover per MoveType, filled in Awake. A StartMove before Awake finds no key and
    /// throws.
    /// </summary>
    readonly Dictionary<MoveType, Mover> _movers = new Dictionary<MoveType, Mover>();
    Mover _current;

    /// <summary>
    /// A move counts as sliding only while the current mover is the BunkerMover.
    /// </summary>
    public bool IsSliding { get { return _current is BunkerMover && ((BunkerMover)_current).IsSliding; } }
    public bool IsBunkerMoveTurning
    {
        get { BunkerMover m = _current as BunkerMover; return m != null && (m.IsPreMove() || m.IsPostMove()); }
    }
    public bool IsMoving { get { return _current != null; } }

    void Awake()
    {
        Owner = GetComponent<Ixvovik.AIAgent>();
        // The NavMeshAgent is ensured before the movers' Init runs below.
        if (GetComponent<UnityEngine.AI.NavMeshAgent>() == null) gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
        _movers[MoveType.BUNKER] = new BunkerMover();
        _movers[MoveType.BUNKER_PATH] = new BunkerPathMover();
        _movers[MoveType.BUNKER_ROUTE] = new BunkerRouteMover();
        _movers[MoveType.NAVMESH] = new NavMeshMover();
        foreach (Mover m in _movers.Values) m.Init(this);
    }

    public void StartMove(MoveInfo info)
    {
        if (_current != null) _current.Stop();
        // The same mover instance is reused for every move of its type.
        _current = _movers[info.type];
        _current.Start(info);
    }

    public void StopMove(bool immediately)
    {
        if (_current != null) _current.Stop();
        _current = null;
    }

    void Update()
    {
        // Only the current mover is ticked; the others stay idle.
        if (_current != null) _current.Update();
    }

    public void OnMoveEnd()
    {
        // _current is cleared before the owner is told. A new StartMove made inside
        // Owner.OnMoveEnd therefore survives.
        _current = null;
        if (Owner != null) Owner.OnMoveEnd();
    }

    public void OnGoEnd() { if (Owner != null) Owner.OnGoEnd(); }
    public void OnRateEnd() { if (Owner != null) Owner.OnRtateEnd(); }
    public void StartMoveAni() { if (Owner != null) Owner.OnStartMoveAni(); }
}
