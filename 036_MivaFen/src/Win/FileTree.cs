/*
 * Uses the same peek-and-dispatch pattern for another pair of formats. It reads the leading
 * ushort, rewinds two bytes, and calls LineDictionary.ReducePackage for 1 or
 * ComponentCollection.JoinDeployment for 2; any other value or a failed read returns null. The
 * protected fields are set by those subclass readers, and ComponentCollection stores its two
 * signed header values in lastSyncObject and idInitialized. CopyFile forwards to reasonInstance.
 */
using System.IO;

using MivaFen.GenericTypes;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class FileTree : ComponentResolver
    {
        #region Constructors
        public FileTree()
        {
        }
        #endregion Constructors

        #region Public Instance Fields
        protected short lastSyncObject;
        protected short idInitialized;
        protected StreamProvider reasonInstance;
        #endregion Public Instance Fields

        #region Internal Instance Properties
        internal short CheckDisk
        {
            get { return this.lastSyncObject; }
            set { this.lastSyncObject = value; }
        }

        internal short ExitMenu
        {
            get { return this.idInitialized; }
        }

        internal StreamProvider TestEditor
        {
            get { return this.reasonInstance; }

        }
        #endregion Internal Instance Properties

        #region Internal Static Methods
        #region EnableConfig
        internal static new FileTree EnableConfig(Stream reasonSet)
        {
            long _dataStartPosition = reasonSet.Position;

            FileTree _lookup = null;

            bool isValid = true;

            ushort _formatTag = OtfTable.SortAspect(reasonSet, ref isValid);

            if(isValid != false)
            {
                // The rewind makes the subclass reader start where this method started, so it
                // reads the format value again.
                long _position = reasonSet.Seek(-2, SeekOrigin.Current);

                switch(_formatTag)
                {
                    case 1: _lookup = LineDictionary.ReducePackage(reasonSet); break;

                    case 2: _lookup = ComponentCollection.JoinDeployment(reasonSet); break;
                }
            }

            return _lookup;
        }
        #endregion EnableConfig

        #endregion Internal Static Methods

        #region Internal Instance Methods
        #region CopyFile(int)
        /// <summary>
        /// The result depends wholly on StreamProvider.CopyFile.
        /// </summary>
        internal override bool CopyFile(int languageID)
        {
            return reasonInstance.CopyFile(languageID);
        }
        #endregion CopyFile(int)
        #endregion Internal Instance Methods
    }
}
