/*
 * Holds three string constants and no behavior.
 */
using System;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class StubTree
    {
        private const string zOrder = "15.2.2";
        internal const String syncObject = "15.2.2.0";
        internal const string nextTimer = "15.2.2";
    }
}
