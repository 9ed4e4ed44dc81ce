// Stand-in for the physics engine's step (no physics engine), run each fixed step when EngineHost.SimulatePhysics is on:
// Rigidbodies move (Rigidbody.Step), then a simple overlap check of collider boxes sends the trigger events. A pair counts
// when one of them is a trigger and one has a Rigidbody or is a CharacterController; both get OnTriggerEnter/Stay/Exit with
// the other collider, as Unity sends them.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class TriggerOverlaps
    {
        static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

        static bool HasBody(Collider c)
        {
            return c is CharacterController || c.GetComponentInParent<Rigidbody>() != null;
        }

        internal static void Simulate()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.Step(Time.fixedDeltaTime);
            }
            List<(Collider c, Bounds b, bool body)> all = new List<(Collider, Bounds, bool)>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.enabled)
                {
                    all.Add((c, c.bounds, HasBody(c)));
                }
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    (Collider a, Bounds ab, bool abody) = all[i];
                    (Collider b, Bounds bb, bool bbody) = all[j];
                    if ((!a.isTrigger && !b.isTrigger) || (!abody && !bbody) || a.gameObject == b.gameObject || !ab.Intersects(bb))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    string message = s_touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                    a.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
                    b.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
                }
            }
            foreach ((Collider a, Collider b) in s_touching)
            {
                if (!now.Contains((a, b)) && a != null && b != null)
                {
                    a.SendMessage("OnTriggerExit", b, SendMessageOptions.DontRequireReceiver);
                    b.SendMessage("OnTriggerExit", a, SendMessageOptions.DontRequireReceiver);
                }
            }
            s_touching = now;
        }

        internal static void Reset()
        {
            s_touching.Clear();
        }
    }
}
