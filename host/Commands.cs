// The host's typed commands: frames, touch/drag/release, click, ad, show, quit.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
    /// <summary>
    /// Keeps no state of its own: each typed line becomes one call into Engine, Pointer, Publisher
    /// or the scene objects, and only the return value of Run tells the caller whether to keep
    /// reading.
    /// </summary>
    public static class Commands
    {
        /// <summary>Runs one typed command; false on quit.</summary>
        public static bool Run(string line)
        {
            // Splitting with RemoveEmptyEntries drops runs of spaces, so "  touch  10 20 " gives
            // the three words touch, 10 and 20.
            var parts = line.Trim().Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            // A blank or all-space line does nothing but still returns true, so the input loop
            // goes on.
            if (parts.Length == 0) return true;
            // The first word is matched exactly and case-sensitively, so "Quit" falls through to
            // the unknown-command message.
            switch (parts[0])
            {
                // Only this case returns false; Program's read loop stops on it.
                case "quit": return false;
                // The frame count is the second word, parsed with int.Parse.
                case "frames": Engine.RunFrames(int.Parse(parts[1])); break;
                // Touch and drag both take x and y as the second and third words.
                case "touch": Pointer.Press(Point(parts)); break;
                case "drag": Pointer.Move(Point(parts)); break;
                case "release": Pointer.Release(); break;
                // The remaining words are joined back with single spaces, so "click Main Camera"
                // looks for an object named "Main Camera".
                case "click": Click(string.Join(" ", parts.Skip(1))); break;
                // Only the exact words skip and fail choose Skipped or Failed; any other second
                // word, such as "ok", sets Finished.
                case "ad": Publisher.AdNetwork.Next = parts[1] switch { "skip" => Publisher.AdResult.Skipped, "fail" => Publisher.AdResult.Failed, _ => Publisher.AdResult.Finished }; break;
                case "show": Show(); break;
                // The whole line is echoed, not just its first word.
                default: Engine.Write("unknown command: " + line); break;
            }
            return true;
        }

        /// <summary>
        /// The invariant culture makes "1.5" parse with a dot as the decimal separator whatever the
        /// machine's locale.
        /// </summary>
        private static Vector2 Point(string[] p) => new Vector2(float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture));

        /// <summary>A tap on the active object of that name: its click handlers run as the event system would call them, and one that throws is logged.</summary>
        public static bool Click(string name)
        {
            // The first match in SceneObjects order wins, and inactive objects or objects without
            // a click handler are passed over. An inactive button therefore cannot hide a later
            // active one of the same name.
            var target = Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name && g.GetComponent<IPointerClickHandler>() != null);
            if (target == null) { Engine.Write($"no active button named {name}"); return false; }
            // Only the position is filled in, taken from the object's transform; the other event
            // fields keep their defaults.
            var data = new PointerEventData(EventSystem.current) { position = target.transform.position };
            // Every handler on the object gets the same event data. The try sits inside the loop,
            // so one handler throwing does not stop the rest.
            foreach (var h in target.GetComponents<IPointerClickHandler>())
                try { h.OnPointerClick(data); }
                catch (System.Exception e) { Debug.LogException(e); }
            // This returns true once a target was found, even if one of its handlers threw.
            return true;
        }

        /// <summary>
        /// Prints the text of every enabled TextMeshPro and legacy UI Text component on the active
        /// objects, one line each, prefixed with the object's name.
        /// </summary>
        public static void Show()
        {
            foreach (var go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
            {
                // Both text kinds are read, so a label shows up whichever component draws it;
                // disabled components are left out.
                foreach (var t in go.GetComponents<TMPro.TMP_Text>()) if (t.enabled) Engine.Write($"{go.name}: {t.text}");
                foreach (var t in go.GetComponents<UnityEngine.UI.Text>()) if (t.enabled) Engine.Write($"{go.name}: {t.text}");
            }
        }
    }
}
