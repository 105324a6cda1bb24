/*
 * Reads a count of fixed-size ushort groups and looks inputs up by range. ProcessForm returns the
 * stored result of the first group whose low and high bounds contain the input. When no group
 * contains it, ProcessForm returns a SaveLine fallback.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal class DriveEventArgs : DialogContext
    {
        #region Constructors

        internal DriveEventArgs()
        {
            lastQuery = (ushort)PaneManagerContextEditor.SaveLine(1630015);
        }

        #endregion


        #region Methods

        internal static DriveEventArgs UnregisterDomain(Stream lineAvailable)
        {
            var table = new DriveEventArgs();

            ushort count = ViewCollection.UpdateAddin(lineAvailable, ref table.uriToken);

            // The groups are read only if reading the count succeeded.
            if (table.uriToken)
            {
                table.keywordsList = new ushort[count * PaneManagerContextEditor.SaveLine(1629983)];
                ViewCollection.ReplaceVector(lineAvailable, table.keywordsList, ref table.uriToken);
            }

            return table;
        }

        internal override int ProcessForm(int lineAvailable)
        {
            // The scan is linear and stops at the first containing group, so overlapping ranges
            // resolve to the earlier one. Both bounds are inclusive.
            for (int i = 0; i < keywordsList.Length; i += PaneManagerContextEditor.SaveLine(1630007))
            {
                if (keywordsList[i] <= lineAvailable && lineAvailable <= keywordsList[i + PaneManagerContextEditor.SaveLine(1629991)])
                {
                    return keywordsList[i + PaneManagerContextEditor.SaveLine(1630003)];
                }
            }

            return PaneManagerContextEditor.SaveLine(1630011);
        }

        #endregion


        #region Private Fields

        private ushort[] keywordsList;

        #endregion
    }
}
