// Stand-in for Unity: Object, GameObject, Component, Transform, Behaviour and MonoBehaviour, as the
// game's scripts use them. Scripts are found and called by name, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string nome = "";
        internal bool destruido;

        public virtual string name { get => nome; set => nome = value; }

        public static implicit operator bool(Object o) => o is not null && !o.destruido;

        /// <summary>
        /// Unity removes the object at the end of the current frame, but this stub destroys it at
        /// once, so it tests false right after the call. Objects that are neither a component nor a
        /// GameObject are left alive here.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is Component c)
                c.gameObject.Remover(c);
            else if (o is GameObject g)
                g.Destruir();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> componentes = new List<Component>();
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objetos.Add(this);
        }

        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();
        public Renderer renderer => GetComponent<Renderer>();

        /// <summary>By name, or by path ("Graphics/BodyGroup/Flares_Red") ending at the object.</summary>
        public static GameObject Find(string name)
        {
            // Unity's Find skips inactive objects. This stub has no active state, so it returns
            // the first object in creation order whose name, or trailing path, matches.
            string[] partes = name.Split('/');
            foreach (GameObject g in Engine.objetos)
            {
                Transform t = g.transform;
                int i = partes.Length - 1;
                while (i >= 0 && t != null && t.gameObject.name == partes[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0)
                    return g;
            }
            return null;
        }

        /// <summary>
        /// A tag that no object uses gives an empty array here. Unity throws when the tag is not
        /// defined in its tag list.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objetos.Where(g => g.tag == tag).ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(string className) => AddComponent(Engine.Tipo(className));

        public Component AddComponent(Type tipo)
        {
            Component c = (Component)Activator.CreateInstance(tipo);
            c.gameObject = this;
            componentes.Add(c);
            if (c is MonoBehaviour m)
                Engine.scripts.Add(m);
            return c;
        }

        public Component GetComponent(Type tipo) => componentes.FirstOrDefault(tipo.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type) => componentes.FirstOrDefault(c => c.GetType().Name == type);

        public Component[] GetComponentsInChildren(Type tipo)
        {
            List<Component> achados = new List<Component>();
            Juntar(transform, tipo, achados);
            return achados.ToArray();
        }

        static void Juntar(Transform t, Type tipo, List<Component> achados)
        {
            achados.AddRange(t.gameObject.componentes.Where(tipo.IsInstanceOfType));
            foreach (Transform filho in t.filhos)
                Juntar(filho, tipo, achados);
        }

        internal void Remover(Component c)
        {
            c.destruido = true;
            componentes.Remove(c);
            Engine.scripts.Remove(c as MonoBehaviour);
        }

        internal void Destruir()
        {
            foreach (Transform filho in transform.filhos.ToList())
                filho.gameObject.Destruir();
            foreach (Component c in componentes.ToList())
                Remover(c);
            destruido = true;
            Engine.objetos.Remove(this);
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public Rigidbody rigidbody => gameObject.rigidbody;
        public Collider collider => gameObject.collider;
        public Renderer renderer => gameObject.renderer;
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public Component[] GetComponentsInChildren(Type type) => gameObject.GetComponentsInChildren(type);
    }

    /// <summary>Position and rotation relative to the parent; scale is always one.</summary>
    public class Transform : Component
    {
        Transform pai;
        internal readonly List<Transform> filhos = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>Setting the parent keeps the world pose, as Unity does.</summary>
        public Transform parent
        {
            get => pai;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                pai?.filhos.Remove(this);
                pai = value;
                pai?.filhos.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => pai == null ? localPosition : pai.position + pai.rotation * localPosition;
            set => localPosition = pai == null ? value : Quaternion.Inverse(pai.rotation) * (value - pai.position);
        }

        public Quaternion rotation
        {
            get => pai == null ? localRotation : pai.rotation * localRotation;
            set => localRotation = pai == null ? value : Quaternion.Inverse(pai.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field in this stub, so changing it calls no OnEnable or OnDisable,
        /// unlike Unity's enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal MonoBehaviour dono;
        internal string nome;
        internal readonly Stack<IEnumerator> pilha = new Stack<IEnumerator>();
        internal object espera;
        internal bool feita;

        /// <summary>Runs up to the next yield; false once the coroutine has ended.</summary>
        internal bool Avancar()
        {
            while (pilha.Count > 0)
            {
                IEnumerator topo = pilha.Peek();
                if (!topo.MoveNext())
                {
                    pilha.Pop();
                    continue;
                }
                if (topo.Current is IEnumerator dentro)
                {
                    pilha.Push(dentro);
                    continue;
                }
                espera = topo.Current;
                return true;
            }
            feita = true;
            return false;
        }

        internal bool Pronta()
        {
            switch (espera)
            {
                case WaitForSeconds w: return Time.time >= w.ate;
                case WWW w: return w.isDone;
                case Coroutine c: return c.feita;
                default: return true;
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float ate;
        public WaitForSeconds(float seconds) { ate = Time.time + seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool principal, iniciado;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Iniciar(routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        /// <summary>Finds the method by name, protected ones too, and hands it the one argument.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object[] argumentos = m.GetParameters().Length == 1 ? new[] { value } : new object[0];
            return Iniciar((IEnumerator)m.Invoke(this, argumentos), methodName);
        }

        /// <summary>Stops the coroutines of this script that were started by that name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.rotinas.Where(c => c.dono == this && c.nome == methodName))
                c.feita = true;
        }

        Coroutine Iniciar(IEnumerator rotina, string nome)
        {
            Coroutine c = new Coroutine { dono = this, nome = nome };
            c.pilha.Push(rotina);
            if (c.Avancar())
                Engine.rotinas.Add(c);
            return c;
        }
    }
}
