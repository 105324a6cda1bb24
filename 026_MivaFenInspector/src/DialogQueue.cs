/*
 * Reads one record of four parts, in stream order: a count-prefixed int array, a value that sizes
 * a middle array, a count-prefixed trailing array, and a record array sized by a count times a
 * SaveLine constant. Every read shares the uriToken flag. The arrays are exposed only through
 * getters.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal class DialogQueue : ViewCollection
    {
        #region Methods

        internal static DialogQueue QuotePackage(Stream lineAvailable)
        {
            var rule = new DialogQueue();
            ushort leadingCount = ViewCollection.UpdateAddin(lineAvailable, ref rule.uriToken);

            rule.nextManager = new int[leadingCount];
            ViewCollection.ReplaceVector(lineAvailable, rule.nextManager, ref rule.uriToken);

            rule.idHandle = ViewCollection.UpdateAddin(lineAvailable, ref rule.uriToken);

            // The size is idHandle minus a SaveLine constant, so idHandle must be at least that
            // constant. Otherwise the size is negative and the allocation throws.
            rule.lineDisposed = new int[rule.idHandle - PaneManagerContextEditor.SaveLine(1629939)];
            ViewCollection.ReplaceVector(lineAvailable, rule.lineDisposed, ref rule.uriToken);

            ushort trailingCount = ViewCollection.UpdateAddin(lineAvailable, ref rule.uriToken);

            rule.handlerCache = new int[trailingCount];
            ViewCollection.ReplaceVector(lineAvailable, rule.handlerCache, ref rule.uriToken);

            ushort recordCount = ViewCollection.UpdateAddin(lineAvailable, ref rule.uriToken);

            // recordCount is scaled by a SaveLine constant, so the array holds that many ints per
            // record. A count of zero yields an empty array.
            rule.sessionMap = new int[recordCount * PaneManagerContextEditor.SaveLine(1629943)];
            ViewCollection.ReplaceVector(lineAvailable, rule.sessionMap, ref rule.uriToken);

            return rule;
        }

        #endregion


        #region Public Constructors

        public DialogQueue()
        {
        }

        #endregion


        #region Properties

        internal int[] SortComponent
        {
            get
            {
                return nextManager;
            }
        }

        internal int[] ConnectMenuItem
        {
            get
            {
                return lineDisposed;
            }
        }

        internal int[] SelectEmulator
        {
            get
            {
                return handlerCache;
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


        #region Variables

        private int[] nextManager;
        /// <summary>
        /// Used only to size lineDisposed; no property exposes it.
        /// </summary>
        private ushort idHandle;
        private int[] lineDisposed;
        private int[] handlerCache;
        private int[] sessionMap;
        #endregion
    }
}
