// Stand-in for Unity: the immediate-mode GUI (GUI, GUIUtility, GUIStyle, GUIContent, Event) and Input.
// Nothing is drawn: each pass keeps what it would have shown (label texts, texture names, buttons),
// a click goes to the first button or text field under it, and typed text goes to the focused field.
// Input's Set/Press/Type/Move/Click members are this stand-in's side for a host.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class GUIStyle
    {
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public class Event
    {
        public Vector2 mousePosition;
        public static Event current { get; } = new Event();
    }

    public static class GUI
    {
        public static Color color = Color.white;
        static Vector2 origem;
        static readonly Stack<Vector2> grupos = new Stack<Vector2>();
        static string proximoNome, foco = "";
        static int controles;
        internal static bool clique;

        /// <summary>What the last pass showed on screen, in the order it was drawn.</summary>
        public static readonly List<string> drawn = new List<string>();

        internal static void Zerar()
        {
            foco = "";
            drawn.Clear();
        }

        internal static void IniciarPassada()
        {
            drawn.Clear();
            controles = 0;
        }

        /// <summary>Unity resets the GUI state at the start of each OnGUI call.</summary>
        internal static void IniciarScript()
        {
            color = Color.white;
            origem = new Vector2(0, 0);
            grupos.Clear();
            proximoNome = null;
        }

        static Rect Tela(Rect r) => new Rect(r.x + origem.x, r.y + origem.y, r.width, r.height);

        static void Mostrar(Rect r, string o_que)
        {
            r = Tela(r);
            if (color.a > 0.01f && r.width > 0 && r.height > 0 && r.x < Screen.width && r.y < Screen.height && r.x + r.width > 0 && r.y + r.height > 0)
                drawn.Add(o_que);
        }

        static bool Clicado(Rect r)
        {
            if (!clique || !Tela(r).Contains(Event.current.mousePosition))
                return false;
            clique = false;
            return true;
        }

        public static void Label(Rect position, string text) => Mostrar(position, "\"" + text + "\"");
        public static void Label(Rect position, string text, GUIStyle style) => Label(position, text);
        public static void Label(Rect position, Texture image) => DrawTexture(position, image);
        public static void DrawTexture(Rect position, Texture image) => Mostrar(position, "[" + image.name + "]");

        public static bool Button(Rect position, GUIContent content, GUIStyle style) => Button(position, content.text, style);

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Rect r = Tela(position);
            Mostrar(position, "<button " + text + "@" + (r.x + r.width / 2).ToString("0", CultureInfo.InvariantCulture)
                + "," + (r.y + r.height / 2).ToString("0", CultureInfo.InvariantCulture) + ">");
            return Clicado(position);
        }

        /// <summary>A click on the field focuses it; the focused field takes typed text and backspace.</summary>
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
        {
            string nome = proximoNome ?? "#" + controles++;
            proximoNome = null;
            if (Clicado(position))
                foco = nome;
            if (foco == nome)
            {
                text += Input.digitado;
                Input.digitado = "";
                if (Input.GetKeyDown("backspace") && text.Length > 0)
                    text = text.Substring(0, text.Length - 1);
                if (text.Length > maxLength)
                    text = text.Substring(0, maxLength);
            }
            Mostrar(position, "{" + text + (foco == nome ? "|" : "") + "}");
            return text;
        }

        public static void BeginGroup(Rect position)
        {
            grupos.Push(origem);
            origem = new Vector2(origem.x + position.x, origem.y + position.y);
        }

        public static void EndGroup() => origem = grupos.Pop();

        public static void SetNextControlName(string name) => proximoNome = name;
        public static void FocusControl(string name) => foco = name;
        public static string GetNameOfFocusedControl() => foco.StartsWith("#") ? "" : foco;
    }

    public static class GUIUtility
    {
        /// <summary>Only turns what is drawn after it, which nothing here shows, so it changes nothing.</summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
        }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> eixos = new Dictionary<string, float>();
        static readonly HashSet<string> seguras = new HashSet<string>(), apertadas = new HashSet<string>();
        internal static string digitado = "";

        public static float GetAxis(string axisName) => eixos.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetKey(string name) => seguras.Contains(name);
        public static bool GetKeyDown(string name) => apertadas.Contains(name);

        /// <summary>Held until changed.</summary>
        public static void SetAxis(string axisName, float value) => eixos[axisName] = value;

        /// <summary>The keys go down together and are held for the next frame only.</summary>
        public static void PressKeys(params string[] names)
        {
            apertadas.UnionWith(names);
            seguras.UnionWith(names);
        }

        public static void Type(string text) => digitado += text;
        public static void MoveMouse(float x, float y) => Event.current.mousePosition = new Vector2(x, y);

        public static void Click(float x, float y)
        {
            MoveMouse(x, y);
            GUI.clique = true;
        }

        internal static void FimDoFrame()
        {
            apertadas.Clear();
            seguras.Clear();
            digitado = "";
            GUI.clique = false;
        }

        internal static void Zerar()
        {
            FimDoFrame();
            eixos.Clear();
            MoveMouse(0, 0);
        }
    }
}
