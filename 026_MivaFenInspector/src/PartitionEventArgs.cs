/*
 * Base type for the lookup tables. QuotePackage reads a format value and moves the stream using a
 * SaveLine offset and origin. It then picks DeviceCollection, AssistantCollection or
 * ProcessService by the format's distance from a SaveLine base. The table that is built receives
 * the given ProjectDesigner. The subtypes later reach it through FormatPlugin for SymbolScope
 * lookups.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal class PartitionEventArgs : ServerEventArgs
    {
        #region Methods

        internal static PartitionEventArgs QuotePackage(Stream lineAvailable, ProjectDesigner managerInitialized)
        {
            bool success = true;
            PartitionEventArgs result = null;

            ushort format = ViewCollection.UpdateAddin(lineAvailable, ref success);
            if (success)
            {
                // Each subtype reader records the stream position on entry as the base for all its
                // offsets, so this seek decides where that base lies.
                lineAvailable.Seek(PaneManagerContextEditor.SaveLine(1630023), (SeekOrigin)PaneManagerContextEditor.SaveLine(1630027));

                // A format outside the three cases leaves result null. A failed first read skips
                // the switch entirely.
                switch (format - PaneManagerContextEditor.SaveLine(1630031))
                {
                    case 0:
                        result = DeviceCollection.RebuildDevice(lineAvailable);
                        break;
                    case 1:
                        result = AssistantCollection.UnregisterDomain(lineAvailable);
                        break;
                    case 2:
                        result = ProcessService.ViewActivity(lineAvailable);
                        break;
                }
            }

            if (result != null)
            {
                // Only a table that was actually built gets the ProjectDesigner. A null result is
                // returned as it is.
                result.cancelLength = managerInitialized;
            }

            return result;
        }

        internal override ushort[] RebuildTreeNode(params ushort[] lineAvailable)
        {
            // The base type rewrites nothing and returns null; the three subtypes override it.
            return null;
        }

        public override string ToString()
        {
            return IconConverterContextEditor.NavigateXmlFile(180034);
        }

        #endregion


        #region Protected Fields

        protected ushort lastQuery;

        #endregion


        #region Private Fields

        private ProjectDesigner cancelLength;

        #endregion


        #region Public Constructors

        public PartitionEventArgs()
        {
        }

        #endregion


        #region Properties

        internal ushort AddWindow
        {
            get { return lastQuery; }
            set { lastQuery = value; }
        }

        internal ProjectDesigner FormatPlugin
        {
            get { return cancelLength; }
            set { cancelLength = value; }
        }

        #endregion
    }
}
