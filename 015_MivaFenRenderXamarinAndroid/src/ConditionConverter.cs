/*
 * Groups shared numeric constants for the renderer. Because they are C# const fields, their values
 * are compiled into every caller, so a change takes effect only where callers are rebuilt.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Rendering constants.
    /// </summary>
    internal class ConditionConverter
    {
        /// <summary>
        /// firstLock and lastSession have the same magnitude and opposite signs, so together they
        /// give a range that is symmetric around zero.
        /// </summary>
        internal const int firstLock = -1048576;
        internal const int lastSession = 1048576;
        /// <summary>
        /// Double epsilon constant.
        /// </summary>
        internal const double firstContainer = 2.220446049250313e-16;
        internal const double activeFilter = 1.4142135623730951;
        internal const int optionsDisposed = 32;
        /// <summary>
        /// Pi constant.
        /// </summary>
        internal const float addressInstance = 3.1415927f;
        internal const int previousTimer = 17;
        internal const int activeVersion = 15;
        internal const int uriHandle = 256;
        internal const int childPropStore = 8;
        internal const int firstManager = 256;
        /// <summary>
        /// lineHandle equals firstManager minus one, and currentManager equals optionsLength minus
        /// one.
        /// </summary>
        internal const int lineHandle = 255;
        internal const int containerLength = 12;
        internal const int optionsLength = 4096;
        internal const int currentManager = 4095;
    }
}
