/*
 * Declares a global-namespace Debug class with the same members as UnityEngine.Debug, but every
 * body is empty. C# searches the global namespace before namespaces imported by using directives.
 * So unqualified Debug calls from global-namespace code bind here and do nothing. Their arguments
 * are still evaluated at the call site.
 */
using UnityEngine;
using System;
using System.Diagnostics;

public sealed class Debug
{
    /// <summary>
    /// Stores whatever is assigned; nothing in this class reads it.
    /// </summary>
    public static bool developerConsoleVisible { get; set; }
    /// <summary>
    /// Only a private setter exists and nothing in the class assigns it, so it always reads false.
    /// </summary>
    public static bool isDebugBuild { get; private set; }

    public static void Break()
    {
    }

    public static void ClearDeveloperConsole()
    {
    }

    public static void DebugBreak()
    {
    }

    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0.0f, bool depthTest = true)
    {
    }

    public static void DrawLine(Vector3 start, Vector3 end)
    {
    }

    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0.0f, bool depthTest = true)
    {
    }

    public static void DrawRay(Vector3 start, Vector3 dir)
    {
    }

    public static void Log(object message, UnityEngine.Object context)
    {
    }

    public static void Log(object message)
    {
    }

    public static void LogError(object message, UnityEngine.Object context)
    {
    }

    public static void LogError(object message)
    {
    }

    public static void LogErrorFormat(UnityEngine.Object context, string format, params object[] args)
    {
    }

    public static void LogErrorFormat(string format, params object[] args)
    {
    }

    public static void LogException(Exception exception, UnityEngine.Object context)
    {
    }

    public static void LogException(Exception exception)
    {
    }

    public static void LogFormat(UnityEngine.Object context, string format, params object[] args)
    {
    }

    public static void LogFormat(string format, params object[] args)
    {
    }

    public static void LogWarning(object message, UnityEngine.Object context)
    {
    }

    public static void LogWarning(object message)
    {
    }

    public static void LogWarningFormat(UnityEngine.Object context, string format, params object[] args)
    {
    }

    public static void LogWarningFormat(string format, params object[] args)
    {
    }
}
