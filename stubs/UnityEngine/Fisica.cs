// Stand-in for Unity: Rigidbody, Collider, MeshCollider and PhysicMaterial, and a plain physics step:
// each fixed step moves a body that is not kinematic by its velocity, stops it at a solid collider
// that has no body (a wall), and sends OnTriggerEnter / OnTriggerStay for colliders that overlap
// where one is a trigger. Colliders are boxes of a size, aligned with the world axes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        public float mass = 1;
        public Vector3 centerOfMass;

        public void Sleep() => velocity = Vector3.zero;
    }

    /// <summary>
    /// Empty here: unlike Unity's, it carries no friction or bounciness, and the step reads no
    /// material.
    /// </summary>
    public class PhysicMaterial : Object
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;
        public Vector3 size = Vector3.one;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.rigidbody)
                        return t.rigidbody;
                return null;
            }
        }

        internal bool Toca(Collider outro, Vector3 desvio)
        {
            Vector3 d = transform.position + desvio - outro.transform.position;
            return Mathf.Abs(d.x) * 2 < size.x + outro.size.x && Mathf.Abs(d.y) * 2 < size.y + outro.size.y
                && Mathf.Abs(d.z) * 2 < size.z + outro.size.z;
        }
    }

    public class MeshCollider : Collider
    {
        /// <summary>
        /// Ignored: the stub tests a MeshCollider as a box of its size like any other collider,
        /// while Unity tests the mesh.
        /// </summary>
        public bool convex;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> tocando = new HashSet<(Collider, Collider)>();

        internal static void Zerar() => tocando.Clear();

        internal static void Passo(float dt)
        {
            List<Collider> colliders = Engine.objetos.SelectMany(g => g.componentes.OfType<Collider>())
                .Where(c => c.enabled).ToList();
            foreach (Rigidbody corpo in Engine.objetos.Select(g => g.rigidbody).Where(r => r && !r.isKinematic).ToList())
            {
                // Only velocity moves a body here; the stub has no gravity, unlike Unity, where
                // useGravity is on by default, and mass and centerOfMass change nothing.
                Vector3 passo = corpo.velocity * dt;
                if (passo.sqrMagnitude == 0)
                    continue;
                List<Collider> proprios = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == corpo).ToList();
                bool parede = colliders.Any(p => !p.isTrigger && p.attachedRigidbody == null
                    && proprios.Any(c => c.Toca(p, passo) && !c.Toca(p, Vector3.zero)));
                if (parede)
                    corpo.velocity = Vector3.zero;
                else
                    corpo.transform.position += passo;
            }

            HashSet<(Collider, Collider)> agora = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (!(a.isTrigger || b.isTrigger) || (ra == null && rb == null) || ra == rb || !a.Toca(b, Vector3.zero))
                        continue;
                    agora.Add((a, b));
                    foreach ((Collider este, Collider outro) in new[] { (a, b), (b, a) })
                    {
                        if (!tocando.Contains((a, b)))
                            Avisar("OnTriggerEnter", este, outro);
                        Avisar("OnTriggerStay", este, outro);
                    }
                }
            tocando = agora;
        }

        /// <summary>Tells the scripts on one collider's object about the other collider.</summary>
        static void Avisar(string mensagem, Collider este, Collider outro)
        {
            foreach (MonoBehaviour s in este.gameObject.componentes.OfType<MonoBehaviour>().ToList())
                if (este && outro)
                    Engine.Invocar(s, mensagem, outro);
        }
    }
}
