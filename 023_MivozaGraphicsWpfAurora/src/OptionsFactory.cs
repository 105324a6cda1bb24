/*
 * Holds five double values as plain fields with no behaviour of its own; callers read and write
 * them directly.
 */
using System.Security;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class OptionsFactory
    {
        #region Internal Fields

        internal double urlPosition;
        internal double filterEnabled;
        internal double rootReason;
        internal double versionID;
        internal double keywordsInstance;

        #endregion
    }
}
