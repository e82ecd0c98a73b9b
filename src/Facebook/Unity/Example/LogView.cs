/*
 * Keeps a static log list with newest entries first, and a console view that draws through GetGui
 * on every OnGUI call.
 */
namespace Facebook.Unity.Example
{
    using System.Collections.Generic;
    using UnityEngine;

    internal class LogView : ConsoleBase
    {
        private static string datePatt = "[d/M/yy HH:mm:ss]";
        private static IList<string> events = new List<string>();

        public static void AddLog(string log)
        {
            // Inserting at index 0 keeps the newest first: AddLog("a") then AddLog("b") gives
            // ["b","a"].
            events.Insert(0, log);
        }

        protected void OnGUI()
        {
            this.GetGui();
        }
    }
}
