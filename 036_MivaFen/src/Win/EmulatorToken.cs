/*
 * Base of two record formats chosen by a leading ushort. EnableConfig peeks at that value, rewinds
 * two bytes and hands the stream to RegistryInfo.ReducePackage for 1 or
 * LineProvider.JoinDeployment for 2, so the subclass reader sees the value as its own first field.
 * Any other value, or a failed read, gives null. The subclass readers fill the protected fields,
 * and CopyFile and FormatStore both forward to reasonInstance.
 */
using System.IO;

using MivaFen.GenericTypes;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class EmulatorToken : ComponentResolver
    {
        #region Public Instance Fields
        protected ushort lastSyncObject;
        /// <summary>
        /// Signed header value that RegistryInfo passes to each MemoryQueue, along with
        /// childValues.
        /// </summary>
        protected short urlAvailable;
        protected short childValues;
        protected StreamProvider reasonInstance;
        #endregion Public Instance Fields

        #region Constructors
        public EmulatorToken()
        {
        }
        #endregion Constructors

        #region Internal Instance Properties
        internal ushort CheckDisk
        {
            get { return this.lastSyncObject; }
            set { this.lastSyncObject = value; }
        }

        #endregion Internal Instance Properties

        #region Internal Static Methods
        #region EnableConfig
        internal static new EmulatorToken EnableConfig(Stream reasonSet)
        {
            long _dataStartPosition = reasonSet.Position;

            EmulatorToken _record = null;

            bool isValid = true;

            ushort _formatTag = OtfTable.SortAspect(reasonSet, ref isValid);

            if(isValid != false)
            {
                // Steps back over the value just read, so the stream is again at the record start.
                long _position = reasonSet.Seek(-2, SeekOrigin.Current);

                switch (_formatTag)
                {
                    case 1: _record = RegistryInfo.ReducePackage(reasonSet); break;

                    case 2: _record = LineProvider.JoinDeployment(reasonSet); break;
                }
            }

            return _record;
        }
        #endregion EnableConfig
        #endregion Internal Static Methods

        #region Internal Instance Methods
        #region CopyFile(int)
        internal override bool CopyFile(int languageID)
        {
            return reasonInstance.CopyFile(languageID);
        }
        #endregion CopyFile(int)
        #region FormatStore
        /// <summary>
        /// Returns whatever reasonInstance.UnregisterDeployment gives for this id.
        /// </summary>
        internal int FormatStore(int languageID)
        {
            return reasonInstance.UnregisterDeployment(languageID);
        } 
        #endregion FormatStore
        #endregion Internal Instance Methods
    }
}
