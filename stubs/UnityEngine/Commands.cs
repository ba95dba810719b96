// Stand-in for the player's hands and eyes: the typed commands of the headless frame loop, one a
// line (click, type, key, hold, release, axis, tap, wait, show, quit). Not Unity API.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Only a few of Unity's key codes, numbered 0 upward in order, whereas Unity gives each a
    /// fixed value (Backspace 8, Space 32, A 97, UpArrow 273), so a key code stored or compared as
    /// a number here does not match Unity's.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, Menu, Home
    }

    public static partial class Engine
    {
        /// <summary>Reads typed commands until `quit` or the end of input; a frame runs after each.</summary>
        public static void Run(TextReader input)
        {
            Frame();
            string line;
            while ((line = input.ReadLine()) != null)
                if (!Execute(line)) break;
        }

        /// <summary>Carries out one typed command; answers false for `quit`.</summary>
        public static bool Execute(string line)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return true;
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "quit": return false;
                case "show": Console.Write(Show(arg)); return true;
                case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); return true;
                case "key": Input.Press(arg); break;
                case "hold": Input.Hold(arg); break;
                case "release": Input.Release(arg); break;
                case "axis":
                    {
                        string[] a = arg.Split(' ');
                        Input.SetAxis(a[0], float.Parse(a[1], CultureInfo.InvariantCulture));
                        break;
                    }
                case "tap":
                    {
                        string[] a = arg.Split(' ');
                        GUI.tap = new Vector2(float.Parse(a[0], CultureInfo.InvariantCulture), float.Parse(a[1], CultureInfo.InvariantCulture));
                        break;
                    }
                case "click": Click(arg); break;
                case "type":
                    {
                        int cut = arg.IndexOf(' ');
                        GameObject g = Find(cut < 0 ? arg : arg.Substring(0, cut));
                        UIInput input = g == null ? null : g.GetComponent<UIInput>();
                        if (input == null) Console.WriteLine("no input at " + arg);
                        else input.value = cut < 0 ? "" : arg.Substring(cut + 1);
                        break;
                    }
                default: Console.WriteLine("unknown command: " + parts[0]); return true;
            }
            Frame();
            return true;
        }

        static void Click(string path)
        {
            GameObject g = Find(path);
            if (g == null) { Console.WriteLine("no active object " + path); return; }
            UIButton button = g.components.OfType<UIButton>().FirstOrDefault();
            Collider collider = g.components.OfType<Collider>().FirstOrDefault();
            // A click through NGUI's camera reaches only an object whose collider a ray hits
            // first, but here the named object is clicked directly: an object with no collider is
            // clicked too, and nothing in front of it catches the click.
            if ((button != null && !button.isEnabled) || (collider != null && !collider.enabled))
            {
                Console.WriteLine(path + " is disabled");
                return;
            }
            UIEventListener listener = g.components.OfType<UIEventListener>().FirstOrDefault();
            if (listener != null && listener.onClick != null)
                try { listener.onClick(g); } catch (Exception e) { LogException(e); }
            g.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>The screen: the active objects under a path with their labels' text, sprites'
        /// names and the GUI labels of the last frame.</summary>
        public static string Show(string path)
        {
            StringBuilder sb = new StringBuilder();
            if (string.IsNullOrEmpty(path))
                foreach (GameObject g in SceneObjects().Where(o => o.transform.parentInternal == null && o.activeInHierarchy).ToList()) Describe(g, 0, sb);
            else
            {
                GameObject g = Find(path);
                if (g == null) sb.AppendLine("no active object " + path);
                else Describe(g, 0, sb);
            }
            foreach (string l in GUI.labels) sb.AppendLine("GUI \"" + l + "\"");
            return sb.ToString();
        }

        static void Describe(GameObject g, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(depth == 0 ? PathOf(g) : g.name);
            foreach (Component c in g.components)
            {
                if (c is UILabel) sb.Append(" \"").Append(((UILabel)c).text).Append('"');
                else if (c is UIInput) sb.Append(" [input \"").Append(((UIInput)c).value).Append("\"]");
                else if (c is UISprite && !string.IsNullOrEmpty(((UISprite)c).spriteName)) sb.Append(" [").Append(((UISprite)c).spriteName).Append(']');
            }
            sb.AppendLine();
            foreach (Transform t in g.transform.children.ToList())
                if (t.gameObject.activeSelf && !t.destroyed) Describe(t.gameObject, depth + 1, sb);
        }
    }
}
