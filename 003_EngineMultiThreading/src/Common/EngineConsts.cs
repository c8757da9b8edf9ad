/*
 * Compile-time constants for an SQLite logging switch and a two-character separator for complex
 * result lines.
 */
using System.Runtime.CompilerServices;

namespace Engine.MultiThreading.Common
{
    public static class EngineConsts
    {
        #region Logger Constss
        public const bool IsEnabledSQLiteLog = false;
        #endregion

        #region Task Exceper Consts
        public const string ComplexResultLineSeparator = "|~";
        #endregion
    }
}
