/*
 * Reads one rule record: a leading value, a record count, an int array sized from the leading
 * value, and a record array sized from the count. The table readers use the two arrays to match
 * and rewrite input sequences.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal class AspectEventArgs : ViewCollection
    {
        #region Methods

        internal static AspectEventArgs QuotePackage(Stream lineAvailable)
        {
            var rule = new AspectEventArgs();

            rule.idHandle = ViewCollection.UpdateAddin(lineAvailable, ref rule.uriToken);
            ushort recordCount = ViewCollection.UpdateAddin(lineAvailable, ref rule.uriToken);

            // The length is idHandle minus a SaveLine constant, so idHandle must be at least that
            // constant. A smaller value gives a negative size, and the array allocation throws.
            rule.lineDisposed = new int[rule.idHandle - PaneManagerContextEditor.SaveLine(1630355)];
            ViewCollection.ReplaceVector(lineAvailable, rule.lineDisposed, ref rule.uriToken);

            rule.sessionMap = new int[recordCount * PaneManagerContextEditor.SaveLine(1630359)];
            ViewCollection.ReplaceVector(lineAvailable, rule.sessionMap, ref rule.uriToken);

            return rule;
        }

        #endregion


        #region Private Fields

        private ushort idHandle;
        private int[] lineDisposed;
        private int[] sessionMap;

        #endregion


        #region Public Constructors

        public AspectEventArgs()
        {
        }

        #endregion


        #region Properties

        internal int[] ConnectMenuItem
        {
            get
            {
                return lineDisposed;
            }
        }

        internal int[] RebuildDirectory
        {
            get
            {
                return sessionMap;
            }
        }

        #endregion
    }
}
