// Console stand-in (replaces the DevConsole asset): the in-game console's log calls, written to the engine's Debug log.
using UnityEngine;

namespace DevConsole
{
    public class Console : MonoBehaviour
    {
        public static void LogInfo(string message)
        {
            Debug.Log(message);
        }

        public static void LogError(string message)
        {
            Debug.LogError(message);
        }
    }
}
