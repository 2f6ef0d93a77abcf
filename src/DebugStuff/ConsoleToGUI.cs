/*
 * Shows Unity log messages on screen: while enabled, Log is subscribed to
 * Application.logMessageReceived and adds each message to a shared text buffer, which OnGUI draws
 * in a text area covering almost the whole screen.
 */
using UnityEngine;
using ModTool.Interface;



namespace DebugStuff
{
    public class ConsoleToGUI : ModBehaviour
    {
        static string myLog = "";
        private string output;
        private string stack;


        private void OnEnable()
        {
            Application.logMessageReceived += Log;
        }

        private void OnDisable()
        {
            Application.logMessageReceived -= Log;
        }

        public void Log(string logString, string stackTrace, LogType type)
        {
            output = logString;
            stack = stackTrace;
            // New messages go at the front, so when the buffer passes 5000 characters, cutting it
            // to its first 4000 keeps the newest text.
            myLog = output + "\n" + myLog;
            if (myLog.Length > 5000)
            {
                myLog = myLog.Substring(0, 4000);
            }
        }

        void OnGUI()
        {
            myLog = GUI.TextArea(new Rect(10, 10, Screen.width - 10, Screen.height - 10), myLog);
        }
    }
}
