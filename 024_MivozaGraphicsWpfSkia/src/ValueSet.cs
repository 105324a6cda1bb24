/*
 * Holds five double values in public fields named by position, First through Fifth.
 */
using System;

namespace Mivoza.Graphics.Wpf.Skia
{
    internal class ValueSet
    {
        #region Fields

        internal Double First;
        internal Double Second;
        internal Double Third;
        internal Double Fourth;
        internal Double Fifth;

        #endregion
    }
}
