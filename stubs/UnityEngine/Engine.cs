// Stand-in for Unity: the player loop that Unity runs on a loaded scene (Awake, Start, FixedUpdate
// with the physics step, Update, coroutines, LateUpdate, OnGUI), with Time, Application, Screen and
// Debug. Engine is this stand-in's side for a host: it registers scenes built in code and runs
// frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objetos = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> rotinas = new List<Coroutine>();
        static readonly List<KeyValuePair<string, Action>> cenas = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, Type> tipos = new Dictionary<string, Type>();
        internal static int nivelPedido = -1;

        /// <summary>Exceptions the scripts threw; Unity logs them and goes on, and so does this.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        /// <summary>Called with the index and name of each level once it is loaded.</summary>
        public static Action<int, string> levelLoaded;

        public static int sceneCount => cenas.Count;

        /// <summary>Forgets scenes, objects, time, input and the GUI, as at the start of a player.</summary>
        public static void Reset()
        {
            Esvaziar();
            cenas.Clear();
            exceptions.Clear();
            nivelPedido = -1;
            levelLoaded = null;
            Time.Zerar();
            Input.Zerar();
            AudioSource.played.Clear();
            AudioListener.pause = false;
            Screen.width = 1024;
            Screen.height = 600;
        }

        public static void RegisterScene(string name, Action build) =>
            cenas.Add(new KeyValuePair<string, Action>(name, build));

        internal static int Indice(string nome) => cenas.FindIndex(c => c.Key == nome);

        internal static Type Tipo(string nome)
        {
            if (!tipos.TryGetValue(nome, out Type t))
            {
                t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .First(x => x.Name == nome && typeof(Component).IsAssignableFrom(x));
                tipos[nome] = t;
            }
            return t;
        }

        /// <summary>One frame of seconds of real time, scaled by Time.timeScale for the game.</summary>
        public static void Frame(float seconds)
        {
            Time.Avancar(seconds);
            Iniciar();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.emFixo = true;
                Chamar("FixedUpdate");
                Physics.Passo(Time.fixedDeltaTime);
                Time.emFixo = false;
            }
            Chamar("Update");
            foreach (Coroutine c in rotinas.ToList())
            {
                if (c.feita || !c.dono || !c.Pronta())
                    continue;
                Tentar(() => c.Avancar());
            }
            rotinas.RemoveAll(c => c.feita || !c.dono);
            Chamar("LateUpdate");
            GUI.IniciarPassada();
            Chamar("OnGUI", GUI.IniciarScript);
            WWW.EsperarTodos();
            Input.FimDoFrame();
            if (nivelPedido >= 0)
                Carregar();
        }

        static void Iniciar()
        {
            List<MonoBehaviour> novos = scripts.Where(s => !s.iniciado).ToList();
            foreach (MonoBehaviour s in novos.Where(s => !s.principal))
            {
                s.principal = true;
                Invocar(s, "Awake");
            }
            foreach (MonoBehaviour s in novos.Where(s => s.enabled && s))
            {
                s.iniciado = true;
                Invocar(s, "Start");
            }
        }

        static void Chamar(string metodo, Action antes = null)
        {
            foreach (MonoBehaviour s in scripts.ToList())
            {
                if (!s || !s.enabled || !s.iniciado)
                    continue;
                antes?.Invoke();
                Invocar(s, metodo);
            }
        }

        internal static void Invocar(MonoBehaviour s, string metodo, params object[] argumentos)
        {
            MethodInfo m = s.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, argumentos.Select(a => a.GetType()).ToArray(), null);
            if (m != null)
                Tentar(() => m.Invoke(s, argumentos));
        }

        static void Tentar(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Exception causa = e is TargetInvocationException t ? t.InnerException : e;
                exceptions.Add(causa);
                Console.Error.WriteLine(causa);
            }
        }

        /// <summary>Unloads the scene: its objects, their coroutines, the GUI focus and the contacts.</summary>
        static void Esvaziar()
        {
            foreach (GameObject g in objetos.ToList())
                g.Destruir();
            rotinas.Clear();
            GUI.Zerar();
            Physics.Zerar();
        }

        static void Carregar()
        {
            int nivel = nivelPedido;
            nivelPedido = -1;
            Esvaziar();
            Application.loadedLevel = nivel;
            Application.loadedLevelName = cenas[nivel].Key;
            cenas[nivel].Value();
            levelLoaded?.Invoke(nivel, cenas[nivel].Key);
        }
    }

    public static class Time
    {
        static float tempo;
        internal static bool emFixo;
        internal static float fixedTime, frameDelta;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float time => tempo;
        public static float deltaTime => emFixo ? fixedDeltaTime : frameDelta;

        /// <summary>Seconds of real time that the frames have run, whatever the time scale.</summary>
        public static float realtimeSinceStartup { get; private set; }

        internal static void Avancar(float real)
        {
            realtimeSinceStartup += real;
            frameDelta = real * timeScale;
            tempo += frameDelta;
        }

        internal static void Zerar()
        {
            tempo = fixedTime = frameDelta = realtimeSinceStartup = 0;
            timeScale = 1;
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";
        public static int levelCount => Engine.sceneCount;

        /// <summary>The new level replaces the old at the end of the frame.</summary>
        public static void LoadLevel(int index) => Engine.nivelPedido = index;
        public static void LoadLevel(string name) => Engine.nivelPedido = Engine.Indice(name);

        /// <summary>Every level is on this machine, so each is streamed whole.</summary>
        public static float GetStreamProgressForLevel(int levelIndex) => 1f;
        public static bool CanStreamedLevelBeLoaded(int levelIndex) => levelIndex < levelCount;
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 600;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
