// Stand-in for Unity's navigation (UnityEngine.AI): agents walk straight to their destination on
// the ground plane.
using System;
using System.Linq;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool hasPath;
        public float speed = 3.5f;
        public bool isStopped;

        public Vector3 destination { get => hasPath ? target : transform.position; set => SetDestination(value); }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
            return true;
        }

        public void ResetPath() => hasPath = false;

        /// <summary>
        /// Walks straight at the target and ignores obstacles, while a Unity agent follows a path
        /// over the baked NavMesh.
        /// </summary>
        internal void Move()
        {
            if (!enabled || !hasPath || isStopped) return;
            var way = target - transform.position;
            way.y = 0;
            float step = speed * Time.deltaTime;
            if (way.magnitude <= step)
            {
                transform.position = new Vector3(target.x, transform.position.y, target.z);
                hasPath = false;
                return;
            }
            transform.position += way.normalized * step;
            transform.rotation = Quaternion.LookRotation(way);
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // The walkable surface is the plane y = 0 over the solid colliders that have no body.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            var p = sourcePosition;
            // areaMask is ignored here; Unity searches only the given areas.
            return Math.Abs(p.y) <= maxDistance && Object.FindObjectsOfType<Collider>().Any(c =>
                c.enabled && !c.isTrigger && c.attachedRigidbody == null &&
                p.x >= c.Min.x && p.x <= c.Max.x && p.z >= c.Min.z && p.z <= c.Max.z);
        }
    }
}
