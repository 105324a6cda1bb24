/*
 * Reads a format value from a stream and hands the rest of the read to AddinScope or
 * DriveEventArgs. The result is returned as the shared type whose ProcessForm maps an input value
 * to a number. An unknown format returns null.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal class DialogContext : ViewCollection
    {
        #region Methods

        internal static DialogContext QuotePackage(Stream lineAvailable)
        {
            bool success = true;
            DialogContext result = null;

            ushort format = ViewCollection.UpdateAddin(lineAvailable, ref success);
            if (format == PaneManagerContextEditor.SaveLine(1629951))
            {
                result = AddinScope.RebuildDevice(lineAvailable);
            }
            else if (format == PaneManagerContextEditor.SaveLine(1629955))
            {
                result = DriveEventArgs.UnregisterDomain(lineAvailable);
            }
            else
            {
                success = false;
            }

            return result;
        }

        internal virtual int ProcessForm(int lineAvailable)
        {
            // The base answer is a fixed SaveLine value. AddinScope and DriveEventArgs override it
            // with real lookups.
            return PaneManagerContextEditor.SaveLine(1629963);
        }

        #endregion


        #region Protected Fields

        /// <summary>
        /// Set by the AddinScope and DriveEventArgs constructors, and read or written through
        /// AddWindow.
        /// </summary>
        protected ushort lastQuery;

        #endregion


        #region Public Constructors

        public DialogContext()
        {
        }

        #endregion


        #region Properties

        internal ushort AddWindow
        {
            get { return lastQuery; }
            set { lastQuery = value; }
        }

        #endregion
    }
}
