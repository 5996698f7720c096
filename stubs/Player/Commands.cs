// Stand-in for the engine player's input and screen: the commands the player program reads on stdin, applied
// between frames. Each command prints what it did (or "error: ..."), then the end marker line "> done".
//
//   tap <path>                 UICamera.SimulateTap on the object
//   drag <path> <dx> <dy>      UICamera.SimulateDrag by (dx, dy) screen pixels
//   key <KeyCode>              key down for one frame, up the next (done after both frames ran)
//   type <path> <text>         the object's UIInput: value = text (the rest of the line), then Submit()
//   wait <seconds>             no command runs before that many seconds (frames go on)
//   dump [path]                the active objects under path (all roots when none), see Dump below
//   pause / resume             the application loses / regains focus (EngineLoop.SetPaused)
//   quit                       ends the program
//
// PATHS: names joined by '/'. A full path from a root object ("UIManager/UIRoot/TitleScreenView/PlayButton");
// when there's none, the first object (roots in creation order, depth first) whose path ends with the given
// names ("TitleScreenView/PlayButton", "PlayButton"). Only active objects (activeInHierarchy) are found. A path
// holding spaces is written in double quotes. A last name ending in [n] picks the n-th (from 0) active one of
// that name among its siblings ("ScrollView/ScrollItem(Clone)[2]").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace EnginePlayer
{
    sealed class Commands
    {
        public const string EndMarker = "> done";

        // A command still running (wait, key): no other command runs before it's done.
        double m_WaitUntil;
        int m_FramesToGo;
        Action m_AfterFrame;
        string m_DoneLine;

        public bool Ready(double now)
        {
            if (m_DoneLine == null) return true;
            if (m_FramesToGo > 0 || now < m_WaitUntil) return false;
            Finish(m_DoneLine);
            m_DoneLine = null;
            return true;
        }

        public void FrameDone()
        {
            if (m_DoneLine == null || m_FramesToGo <= 0) return;
            m_FramesToGo--;
            Action after = m_AfterFrame;
            m_AfterFrame = null;
            after?.Invoke();
        }

        static void Finish(string line)
        {
            if (line != null) Console.WriteLine(line);
            Console.WriteLine(EndMarker);
        }

        /// <summary>Runs one line; false for quit.</summary>
        public bool Run(string line, double now)
        {
            List<string> words = Split(line);
            if (words.Count == 0) return true;
            string result;
            try
            {
                switch (words[0])
                {
                    case "quit":
                        Finish("quit");
                        return false;
                    case "tap":
                        result = Tap(Arg(words, 1));
                        break;
                    case "drag":
                        result = Drag(Arg(words, 1), Number(Arg(words, 2)), Number(Arg(words, 3)));
                        break;
                    case "key":
                        if (!Enum.TryParse(Arg(words, 1), true, out KeyCode key) || int.TryParse(words[1], out _)) throw new CommandException("no KeyCode named '" + words[1] + "'");
                        Input.FeedKeyDown(key);
                        Later(2, 0, () => Input.FeedKeyUp(key), "key " + key);
                        return true;
                    case "type":
                        result = TypeInto(Arg(words, 1), Rest(line, 2));
                        break;
                    case "wait":
                        double seconds = Number(Arg(words, 1));
                        Later(0, now + seconds, null, "waited " + seconds.ToString(CultureInfo.InvariantCulture) + "s");
                        return true;
                    case "dump":
                        result = Dump(words.Count > 1 ? words[1] : null);
                        break;
                    case "pause":
                        EngineLoop.SetPaused(true);
                        result = "paused";
                        break;
                    case "resume":
                        EngineLoop.SetPaused(false);
                        result = "resumed";
                        break;
                    default:
                        throw new CommandException("unknown command '" + words[0] + "'");
                }
            }
            catch (CommandException e) { result = "error: " + e.Message; }
            catch (Exception e)
            {
                Debug.LogException(e);
                result = "error: " + e.GetType().Name + ": " + e.Message;
            }
            Finish(result);
            return true;
        }

        void Later(int frames, double until, Action afterFrame, string doneLine)
        {
            m_FramesToGo = frames;
            m_WaitUntil = until;
            m_AfterFrame = afterFrame;
            m_DoneLine = doneLine;
        }

        #region Input commands
        static string Tap(string path)
        {
            GameObject go = Find(path);
            if (!UICamera.SimulateTap(go)) throw new CommandException(PathOf(go) + " can't be touched (its colliders are disabled)");
            return "tapped " + PathOf(go);
        }

        static string Drag(string path, double dx, double dy)
        {
            GameObject go = Find(path);
            if (!UICamera.SimulateDrag(go, new Vector2((float)dx, (float)dy))) throw new CommandException(PathOf(go) + " can't be touched (its colliders are disabled)");
            return "dragged " + PathOf(go) + " by " + dx.ToString(CultureInfo.InvariantCulture) + " " + dy.ToString(CultureInfo.InvariantCulture);
        }

        static string TypeInto(string path, string text)
        {
            GameObject go = Find(path);
            UIInput input = go.GetComponent<UIInput>();
            if (input == null) throw new CommandException(PathOf(go) + " has no UIInput");
            input.value = text;
            input.Submit();
            return "typed " + Quote(input.value) + " into " + PathOf(go);
        }
        #endregion

        #region Paths
        static GameObject Find(string path)
        {
            int open = path.LastIndexOf('[');
            if (path.EndsWith("]") && open > 0 && int.TryParse(path.Substring(open + 1, path.Length - open - 2), out int nth))
            {
                GameObject first = Find(path.Substring(0, open));
                Transform parent = first.transform.parent;
                for (int i = 0; parent != null && i < parent.childCount; i++)
                {
                    GameObject sibling = parent.GetChild(i).gameObject;
                    if (sibling.name == first.name && sibling.activeInHierarchy && nth-- == 0) return sibling;
                }
                if (parent == null && nth == 0) return first;
                throw new CommandException("no active object at '" + path + "'");
            }
            string[] names = path.Trim('/').Split('/');
            foreach (GameObject root in EngineLoop.GetRootObjects())
            {
                if (root.name != names[0] || !root.activeInHierarchy) continue;
                Transform t = names.Length == 1 ? root.transform : root.transform.Find(string.Join("/", names, 1, names.Length - 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            string suffix = "/" + string.Join("/", names);
            foreach (GameObject root in EngineLoop.GetRootObjects())
            {
                GameObject found = FindSuffix(root.transform, suffix);
                if (found != null) return found;
            }
            throw new CommandException("no active object at '" + path + "'");
        }

        static GameObject FindSuffix(Transform t, string suffix)
        {
            if (!t.gameObject.activeInHierarchy) return null;
            if (("/" + PathOf(t.gameObject)).EndsWith(suffix, StringComparison.Ordinal)) return t.gameObject;
            for (int i = 0; i < t.childCount; i++)
            {
                GameObject found = FindSuffix(t.GetChild(i), suffix);
                if (found != null) return found;
            }
            return null;
        }

        static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }
        #endregion

        #region Dump
        // The screen as text: one line per active object, indented two spaces per level below the dumped
        // object (or the roots), its name, then in component order each shown widget's value:
        //   label="<UILabel.text>" sprite="<UISprite.spriteName>" texture="<UITexture.mainTexture name>"
        //   input="<UIInput.value>", depth=<UIDepth.Depth> (a card's place in the hand's drawing order),
        //   mesh="<SkinnedMeshRenderer.sharedMesh name>" (a card's face) or "<MeshFilter.sharedMesh name>" (a digit),
        //   state="<Animator's current state>" (an animator whose states are described); a disabled widget is written
        //   with "(off)" after its kind, e.g. label(off)="...".
        // Values are quoted with \" \\ \n \r \t escaped.
        static string Dump(string path)
        {
            var sb = new StringBuilder();
            if (path != null) Dump(Find(path).transform, 0, sb);
            else foreach (GameObject root in EngineLoop.GetRootObjects()) Dump(root.transform, 0, sb);
            return sb.ToString().TrimEnd('\n');
        }

        static void Dump(Transform t, int depth, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is UILabel label) Value(sb, "label", label.enabled, label.text);
                else if (c is UISprite sprite) Value(sb, "sprite", sprite.enabled, sprite.spriteName);
                else if (c is UITexture texture) Value(sb, "texture", texture.enabled, texture.mainTexture == null ? "" : texture.mainTexture.name);
                else if (c is UIInput input) Value(sb, "input", input.enabled, input.value);
                else if (c is UIDepth uiDepth) sb.Append(" depth=").Append(uiDepth.Depth);
                else if (c is SkinnedMeshRenderer mesh) Value(sb, "mesh", mesh.enabled, mesh.sharedMesh == null ? "" : mesh.sharedMesh.name);
                else if (c is MeshFilter filter && filter.sharedMesh != null) Value(sb, "mesh", true, filter.sharedMesh.name);
                else if (c is Animator animator && animator.runtimeAnimatorController != null && animator.runtimeAnimatorController.states.Count > 0)
                {
                    AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
                    Value(sb, "state", animator.enabled, animator.runtimeAnimatorController.states.Select(s => s.name).FirstOrDefault(state.IsName));
                }
            }
            sb.Append('\n');
            for (int i = 0; i < t.childCount; i++) Dump(t.GetChild(i), depth + 1, sb);
        }

        static void Value(StringBuilder sb, string kind, bool enabled, string value)
        {
            sb.Append(' ').Append(kind).Append(enabled ? "" : "(off)").Append('=').Append(Quote(value));
        }

        static string Quote(string s)
        {
            return "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t") + "\"";
        }
        #endregion

        #region Parsing
        sealed class CommandException : Exception
        {
            public CommandException(string message) : base(message) { }
        }

        // Words split at spaces; a word in double quotes may hold spaces.
        static List<string> Split(string line)
        {
            var words = new List<string>();
            int i = 0;
            while (true)
            {
                while (i < line.Length && char.IsWhiteSpace(line[i])) i++;
                if (i >= line.Length) return words;
                if (line[i] == '"')
                {
                    int end = line.IndexOf('"', i + 1);
                    if (end < 0) end = line.Length;
                    words.Add(line.Substring(i + 1, end - i - 1));
                    i = end + 1;
                }
                else
                {
                    int start = i;
                    while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
                    words.Add(line.Substring(start, i - start));
                }
            }
        }

        // The rest of the line after the first n words, as typed (one separating space dropped).
        static string Rest(string line, int n)
        {
            int i = 0;
            for (int w = 0; w < n; w++)
            {
                while (i < line.Length && char.IsWhiteSpace(line[i])) i++;
                if (i < line.Length && line[i] == '"')
                {
                    int end = line.IndexOf('"', i + 1);
                    i = end < 0 ? line.Length : end + 1;
                }
                else while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
            }
            return i < line.Length ? line.Substring(i + 1) : "";
        }

        static string Arg(List<string> words, int index)
        {
            if (index >= words.Count) throw new CommandException("'" + words[0] + "' is missing an argument (" + Usage(words[0]) + ")");
            return words[index];
        }

        static string Usage(string command)
        {
            switch (command)
            {
                case "tap": return "tap <path>";
                case "drag": return "drag <path> <dx> <dy>";
                case "key": return "key <KeyCode>";
                case "type": return "type <path> <text>";
                case "wait": return "wait <seconds>";
                default: return command;
            }
        }

        static double Number(string s)
        {
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) throw new CommandException("'" + s + "' is not a number");
            return d;
        }
        #endregion
    }
}
