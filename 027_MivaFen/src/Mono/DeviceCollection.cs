/*
 * Parses a header value and a count, then reads count minus one values into an int array. For
 * example, a count of 5 yields 4 entries. A count of 0 sets isValid to false and leaves the array
 * empty.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono 
{
    internal class DeviceCollection : OtfTable
    {
        #region Members...
        
        private int versionSet;
        private int[] outputCount;
        #endregion
        
        #region Constructors...
        
        public DeviceCollection()
        {
        }
        #endregion
        
        #region Properties...
        
        internal int DeployActivator
        {
            get { return versionSet; }
            set { versionSet = value; }
        }
        
        internal int[] SortSelection
        {
            get { return outputCount; }
            set { outputCount = value; }
        }
        #endregion

        #region Methods...

        internal static DeviceCollection FormatMenuItem(Stream parentUserData)
        {
            DeviceCollection output = new DeviceCollection();
            output.versionSet = AllocateServer(parentUserData, ref output.isValid);
            ushort clusterCount = AllocateServer(parentUserData, ref output.isValid);
            if (clusterCount == 0)
            {
                output.isValid = false;
            }
            // The guard keeps a count of 0 from producing a negative array size.
            output.outputCount = new int[clusterCount > 0 ? clusterCount - 1 : 0];
            EditContext(parentUserData, output.outputCount,
                ref output.isValid);
            return output;
        }
        #endregion
    }
}
