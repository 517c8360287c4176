// Stand-in for Unity's UnityEngine.AI.NavMeshAgent (engine not available here): walks straight, no obstacles.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete,
        PathPartial,
        PathInvalid
    }

    public class NavMeshAgent : Behaviour
    {
        private Vector3 _destination;
        private bool _hasPath;
        private Vector3 _velocity;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool hasPath => _hasPath;
        /// <summary>
        /// Always false here; Unity may take several frames to compute a path.
        /// </summary>
        public bool pathPending => false;
        // With no obstacles every straight path reaches its end.
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;
        public Vector3 velocity => _velocity;
        public float remainingDistance => _hasPath ? Vector3.Distance(transform.position, _destination) : 0f;

        public Vector3 destination
        {
            get => _hasPath ? _destination : transform.position;
            set => SetDestination(value);
        }

        public bool SetDestination(Vector3 target)
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            // Any target is taken as given; Unity snaps it to the nearest NavMesh point and fails
            // if none is near.
            _destination = target;
            _hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            _hasPath = false;
            _velocity = Vector3.zero;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        // Moves speed * deltaTime toward the destination each frame; the path ends on arrival.
        private void Update()
        {
            if (!_hasPath || isStopped)
            {
                _velocity = Vector3.zero;
                return;
            }
            Vector3 position = transform.position;
            float distance = Vector3.Distance(position, _destination);
            // Full speed from the first frame, with no acceleration, braking or turning as Unity's
            // agent has.
            float step = speed * Time.deltaTime;
            if (distance <= stoppingDistance || step >= distance - stoppingDistance)
            {
                if (distance > stoppingDistance)
                    transform.position = _destination + (position - _destination) * (stoppingDistance / distance);
                ResetPath();
                return;
            }
            Vector3 direction = (_destination - position) * (1f / distance);
            _velocity = direction * speed;
            transform.position = position + direction * step;
        }

        private void OnDisable()
        {
            ResetPath();
        }
    }
}
