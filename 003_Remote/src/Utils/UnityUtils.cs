/*
 * Wraps Application.Quit so the application can be quit through one static call.
 */
using UnityEngine;

namespace Utils
{
    public static class UnityUtils
    {
        public static void Quit() => Application.Quit();
    }
}
