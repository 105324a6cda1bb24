/*
 * Reads a variable-length record whose fields are present only when their bit is set in a flag
 * word supplied by the caller. Each of the eight constants is a single bit. The lower four select
 * signed values read with DisconnectMethod, and the upper four select unsigned values read with
 * ShowControl. Fields are read in ascending bit order, and each set bit costs one read. Only the
 * flag word and the four signed values are exposed through properties.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class DeploymentHelper : OtfTable
    {
        // region flags

        private short currentNames;

        /// <summary>
        /// The bit order here must match the read order in ReduceDeployment; reordering either one
        /// shifts every later field.
        /// </summary>
        internal const short rootVariable = 0x0001;
        internal const short rootWindow = 0x0002;
        internal const short managerEnabled = 0x0004;
        internal const short valuesInitialized = 0x0008;
        internal const short parentUrl = 0x0010;
        internal const short variableDisposed = 0x0020;
        internal const short nameInitialized = 0x0040;
        internal const short lastUri = 0x0080;
        
        #region Private fields

        /// <summary>
        /// Each field keeps its default 0 when its bit is clear.
        /// </summary>
        private short managerLength; 
        private short logLength;  
        private short childHandler;  
        private short keywordsInitialized;
        /// <summary>
        /// Filled from bits 0x0010 to 0x0080 as unsigned values.
        /// </summary>
        private ushort previousWrapper; 
        private ushort handlerHeader;
        private ushort firstOptions;  
        private ushort wrapperCollection;

        #endregion

        #region Constructors

        public DeploymentHelper(){}

        #endregion

        #region Internal properties

        internal short LoadDatabase
        {
            get { return currentNames; }
        }

        internal short ProcessStub
        {
            get { return managerLength; }
        }

        internal short ProcessMemory
        {
            get { return logLength; }
        }

        internal short DeployIcon
        {
            get { return childHandler; }
        }

        internal short SearchProcess
        {
            get { return keywordsInitialized; }
        }

        #endregion

        #region Internal static methods

        /// <summary>
        /// Reads from the current position without seeking, so the stream must sit on the first
        /// present field. Example: flags 0x0005 reads managerLength and then childHandler, and the
        /// other six fields stay 0. Bits above 0x0080 cause no read.
        /// </summary>
        internal static DeploymentHelper ReduceDeployment(Stream activeOptions, short parentFilter)
        {
            DeploymentHelper revisionData = new DeploymentHelper();
            revisionData.currentNames = parentFilter;

            if ((parentFilter & rootVariable) == rootVariable)
            {
                revisionData.managerLength = OtfTable.DisconnectMethod(activeOptions, ref revisionData.isValid);
            }
            if ((parentFilter & rootWindow) == rootWindow)
            {
                revisionData.logLength = OtfTable.DisconnectMethod(activeOptions, ref revisionData.isValid);
            }
            if ((parentFilter & managerEnabled) == managerEnabled)
            {
                revisionData.childHandler = OtfTable.DisconnectMethod(activeOptions, ref revisionData.isValid);
            }
            if ((parentFilter & valuesInitialized) == valuesInitialized)
            {
                revisionData.keywordsInitialized = OtfTable.DisconnectMethod(activeOptions, ref revisionData.isValid);
            }
            // The int casts do not change the test, because every constant is a positive single
            // bit.
            if ((parentFilter & ((int)parentUrl)) == ((int)parentUrl))
            {
                revisionData.previousWrapper = OtfTable.ShowControl(activeOptions, ref revisionData.isValid);
            }
            if ((parentFilter & ((int)variableDisposed)) == ((int)variableDisposed))
            {
                revisionData.handlerHeader = OtfTable.ShowControl(activeOptions, ref revisionData.isValid);
            }
            if ((parentFilter & ((int)nameInitialized)) == ((int)nameInitialized))
            {
                revisionData.firstOptions = OtfTable.ShowControl(activeOptions, ref revisionData.isValid);
            }
            if ((parentFilter & ((int)lastUri)) == ((int)lastUri))
            {
                revisionData.wrapperCollection = OtfTable.ShowControl(activeOptions, ref revisionData.isValid);
            }

            return revisionData;
        }
        #endregion        
    }
}
