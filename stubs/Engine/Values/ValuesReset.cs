// Part of the engine stand-in: clears the static state of Input, Application, Handheld and the Android bridge
// when EngineLoop.Reset() runs (hooked up when the assembly loads).
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class ValuesReset
    {
        [ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.Resetting += () =>
            {
                Input.ResetAll();
                Application.ResetState();
                Handheld.ResetState();
                AndroidJavaObject.ResetState();
            };
        }
    }
}
