/*
 * Holds a UInt16 table read from a stream and answers lookups by subtracting a base value from the
 * requested key, with a looked-up fallback outside the table.
 */
using System;
using System.IO;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Fonts;

namespace MivaFen.Inspector
{
    internal class DeploymentEventArgs : SolutionConverter
    {
        #region Internal fields

        private UInt16[] reasonList;

        #endregion Internal fields

        internal DeploymentEventArgs()
        {
        }

        /// <summary>
        /// Allocates childGenerator entries and lets XmlFileQueue.UnregisterQueue fill them from
        /// the stream, together with the inherited outputSet passed by reference.
        /// </summary>
        internal static DeploymentEventArgs ExitTeltanex(Stream reasonMap, UInt32 childGenerator)
        {
            DeploymentEventArgs propStoreAvailable = new DeploymentEventArgs();
            propStoreAvailable.reasonList = new UInt16[childGenerator];
            XmlFileQueue.UnregisterQueue(reasonMap, propStoreAvailable.reasonList, ref propStoreAvailable.outputSet);

            return propStoreAvailable;
        }

        internal override UInt32 FreeStore(UInt16 reasonMap, UInt16 childGenerator)
        {
            // Key minus base selects the slot: with key 10, base 8 and five entries, slot 2 is
            // returned, while keys below 8 or at 13 and above give the fallback.
            return (UInt32)((reasonMap >= childGenerator && reasonMap - childGenerator < reasonList.Length) ? reasonList[reasonMap - childGenerator] : AssemblyTypePageScope.ToggleSolution(1394498));
        }
    }
}
