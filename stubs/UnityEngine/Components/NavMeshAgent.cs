// Stand-in for UnityEngine.AI.NavMeshAgent (Unity engine, not available here): no navmesh; the agent walks straight to its destination at its speed each frame.
namespace UnityEngine.AI
{
    // Enabling the agent clears a stop and the path, as Unity's agent is placed afresh on the navmesh.
    public class NavMeshAgent : Behaviour
    {
        Vector3 destination;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        bool hasPath;
        public bool pathPending { get { return false; } }
        public bool isOnOffMeshLink { get { return false; } }

        public float remainingDistance
        {
            get { return hasPath ? Vector3.Distance(transform.position, destination) : 0f; }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void Stop() { isStopped = true; }
        public void Stop(bool stopUpdates) { isStopped = true; }
        public void ResetPath() { hasPath = false; }

        void OnEnable() { isStopped = false; hasPath = false; }

        void Update()
        {
            if (!hasPath || isStopped) return;
            Vector3 pos = transform.position;
            Vector3 to = destination - pos;
            float left = to.magnitude - stoppingDistance;
            if (left <= 0f) return;
            transform.position = Vector3.MoveTowards(pos, destination, Mathf.Min(left, speed * Time.deltaTime));
            Vector3 flat = new Vector3(to.x, 0f, to.z);
            if (flat.sqrMagnitude > 1e-6f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * Time.deltaTime);
        }
    }
}
