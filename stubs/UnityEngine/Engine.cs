// Stand-in for the Unity engine, which these machines cannot have: the scene and the frame loop.
// The start registers a builder for each scene index and calls Frame once a frame; each frame
// runs in Unity's order: a scene load asked for last frame, Start, time, 2D physics, Update,
// then the coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static int sceneIndex = -1;
        internal static int? sceneToLoad;

        static readonly List<MonoBehaviour> toAwake = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        public static void Frame(float length)
        {
            frame++;
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                objects.Clear();
                routines.Clear();
                touching.Clear();
                sceneIndex = index;
                scenes[index]();
                AwakeAdded();
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }

            Time.deltaTime = length * Time.timeScale;
            Time.time += Time.deltaTime;
            Physics();

            foreach (MonoBehaviour behaviour in Behaviours())
            {
                behaviour.Send("Update");
            }

            Resume(r => r.frame < frame && (r.body.Current is WaitForSeconds ? Time.time >= r.until : !(r.body.Current is WaitForEndOfFrame)));
            Resume(r => r.body.Current is WaitForEndOfFrame);
            Input.down.Clear();
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        internal static IEnumerable<GameObject> Children(GameObject parent) => objects.Where(o => o.transform.parent == parent.transform).ToList();

        internal static void Added(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                toAwake.Add(behaviour);
            }
        }

        static void AwakeAdded()
        {
            while (toAwake.Count > 0)
            {
                MonoBehaviour behaviour = toAwake[0];
                toAwake.RemoveAt(0);
                // This stub sends Awake even to behaviours on inactive objects, such as the
                // prefabs, while Unity holds Awake back until the object is first active.
                behaviour.Send("Awake");
            }
        }

        internal static GameObject Instantiate(GameObject original)
        {
            GameObject copy = original.Copy(original.transform.parent);
            copy.name += "(Clone)";
            copy.transform.parent = null;
            AwakeAdded();
            return copy;
        }

        internal static void Destroy(GameObject gameObject)
        {
            foreach (GameObject child in Children(gameObject))
            {
                Destroy(child);
            }
            // The object is removed at once and gets no OnDisable or OnDestroy, while Unity
            // destroys it at the end of the frame and sends both messages.
            objects.Remove(gameObject);
            routines.RemoveAll(r => r.owner.gameObject == gameObject);
        }

        /// <summary>
        /// Moves each rigidbody by its velocity, then sends the trigger and collision messages for
        /// the circles that overlap: to the rigidbody's side, with the other collider.
        /// </summary>
        static void Physics()
        {
            List<GameObject> live = objects.Where(o => o.activeInHierarchy).ToList();
            foreach (Rigidbody2D body in live.SelectMany(o => o.components.OfType<Rigidbody2D>()))
            {
                body.transform.position += body.velocity * Time.deltaTime;
            }

            List<CircleCollider2D> circles = live.SelectMany(o => o.components.OfType<CircleCollider2D>()).ToList();
            HashSet<(CircleCollider2D, CircleCollider2D)> now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            foreach (CircleCollider2D mover in circles.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() != null))
            {
                foreach (CircleCollider2D other in circles.Where(c => c.gameObject != mover.gameObject))
                {
                    Vector2 apart = mover.transform.position - other.transform.position;
                    if (apart.magnitude >= mover.radius + other.radius)
                    {
                        continue;
                    }
                    now.Add((mover, other));
                    if (other.isTrigger)
                    {
                        // This stub sends only OnTriggerStay2D, with no OnTriggerEnter2D first,
                        // and only to the moving object; Unity sends Enter before Stay and
                        // messages both objects.
                        Send(mover.gameObject, "OnTriggerStay2D", other);
                    }
                    else if (!touching.Contains((mover, other)))
                    {
                        ContactPoint2D contact = new ContactPoint2D { normal = apart.normalized };
                        // Unlike Unity's solver, nothing pushes the circles apart and no
                        // OnCollisionExit2D is ever sent, so a body keeps overlapping until its
                        // own velocity carries it out.
                        Send(mover.gameObject, "OnCollisionEnter2D", new Collision2D { transform = other.transform, contacts = new[] { contact } });
                    }
                }
            }
            foreach ((CircleCollider2D mover, CircleCollider2D other) in touching.Except(now).Where(pair => pair.Item2.isTrigger))
            {
                Send(mover.gameObject, "OnTriggerExit2D", other);
            }
            touching = now;
        }

        static void Send(GameObject gameObject, string message, object arg)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Send(message, arg);
            }
        }

        /// <summary>
        /// Runs the routine to its first yield at once, as Unity does.
        /// </summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutines(MonoBehaviour owner) => routines.RemoveAll(r => r.owner == owner);

        static void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            if (routine.body.Current is WaitForSeconds wait)
            {
                routine.until = Time.time + wait.seconds;
            }
        }

        /// <summary>
        /// Steps the routines that are due; one stopped by another in the meantime stays stopped.
        /// </summary>
        static void Resume(Func<Routine, bool> due)
        {
            foreach (Routine routine in routines.Where(due).ToList())
            {
                if (routines.Contains(routine))
                {
                    Step(routine);
                }
            }
        }
    }
}
