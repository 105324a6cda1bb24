/*
 * Reads a small record: a format value and two signed values. Depending on the format, one extra
 * value is then kept in colorID, or two values are read and dropped. NavigateToolbar returns the
 * two signed values as doubles for the three formats it accepts. For any other format it throws
 * NotSupportedException.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    internal class StoreDictionary : ViewCollection
    {
        #region Methods

        internal static StoreDictionary QuotePackage(Stream lineAvailable)
        {
            var anchor = new StoreDictionary();

            anchor.parentLog = ViewCollection.UpdateAddin(lineAvailable, ref anchor.uriToken);
            // These two values are stored as short, unlike the ushort reads around them.
            anchor.manager = ViewCollection.ShowNetwork(lineAvailable, ref anchor.uriToken);
            anchor.fontList = ViewCollection.ShowNetwork(lineAvailable, ref anchor.uriToken);
            if (anchor.parentLog == PaneManagerContextEditor.SaveLine(1630447))
            {
                anchor.colorID = ViewCollection.UpdateAddin(lineAvailable, ref anchor.uriToken);
            }

            if (anchor.parentLog == PaneManagerContextEditor.SaveLine(1630451))
            {
                // The two reads only move the stream past the values; their results are not kept.
                ViewCollection.UpdateAddin(lineAvailable, ref anchor.uriToken);
                ViewCollection.UpdateAddin(lineAvailable, ref anchor.uriToken);
            }

            return anchor;
        }

        internal void NavigateToolbar(NetworkDictionary lineAvailable, out double managerInitialized, out double activeMessage)
        {
            ushort format = parentLog;

            // The three accepted formats are counted from a SaveLine base, and each yields the
            // same pair. The NetworkDictionary argument plays no part in the result.
            switch (format - PaneManagerContextEditor.SaveLine(1630455))
            {
                case 0:
                    managerInitialized = manager;
                    activeMessage = fontList;
                    break;
                case 1:
                    managerInitialized = manager;
                    activeMessage = fontList;
                    break;
                case 2:
                    managerInitialized = manager;
                    activeMessage = fontList;
                    break;
                default:
                    // Any format outside the three cases throws, even one the reader accepted.
                    throw new NotSupportedException();
            }
        }

        #endregion


        #region Variables

        private ushort parentLog;

        private short manager;
        private short fontList;
        private ushort colorID;

        #endregion


        #region Public Constructors

        public StoreDictionary() : base()
        {
        }

        #endregion


        #region Properties

        internal short CleanDatabase
        {
            get
            {
                return manager;
            }
        }

        internal short ProcessSymbol
        {
            get
            {
                return fontList;
            }
        }

        #endregion
    }
}
