/*
 * Parses a record whose header holds a value kept in CheckDisk, an offset to a StreamProvider, and
 * a count followed by twice that many ProjectProvider offsets, all counted from the record start.
 * The whole offset array is read before any seek, so the header is fully consumed before the
 * stream moves. After that the StreamProvider is read, then each entry with a nonzero offset.
 * ViewXmlFile keeps each entry at the same index as its offset, with null at zero offsets.
 * CopyFile gives false when no StreamProvider was read.
 */
using System.IO;

using MivaFen.GenericTypes;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class SolutionType : ComponentResolver
    {
        #region Constructors
        public SolutionType()
        {
        }
        #endregion Constructors

        #region Public Instance Fields
        protected ushort lastSyncObject;
        protected StreamProvider reasonInstance;
        protected ProjectProvider[] windowMap;
        #endregion Public Instance Fields

        #region Internal Instance Properties
        internal ushort CheckDisk
        {
            get { return this.lastSyncObject; }
            set { this.lastSyncObject = value; }
        }

        internal StreamProvider TestEditor
        {
            get { return this.reasonInstance; }

        }


        internal ProjectProvider[] ViewXmlFile
        {
            get { return this.windowMap; }
        }

        #endregion Internal Instance Properties

        #region Internal Static Methods
        #region EnableConfig
        internal static new SolutionType EnableConfig(Stream reasonSet)
        {
            long _dataStartPosition = reasonSet.Position;

            SolutionType _record = new SolutionType();

            _record.lastSyncObject = OtfTable.SortAspect(reasonSet, ref _record.isValid);
           
            ushort _stringTablePosition = OtfTable.SortAspect(reasonSet, ref _record.isValid);

            ushort _stringCount = OtfTable.SortAspect(reasonSet, ref _record.isValid);

            // There are two slots per counted item: a count of 3 gives 6 offsets, read as 12
            // bytes.
            _record.windowMap = new ProjectProvider[_stringCount * 2];

            ushort[] _offsets = new ushort[_stringCount * 2];

            OtfTable.FreePane(reasonSet, _offsets, ref _record.isValid);

            // A zero offset leaves reasonInstance null, which CopyFile treats as false.
            if (_stringTablePosition > 0)
            {
                long _position = reasonSet.Seek(_dataStartPosition + _stringTablePosition, SeekOrigin.Begin);

                _record.reasonInstance = StreamProvider.EnableConfig(reasonSet);
            }

            for (int offsetIndex = 0; offsetIndex < _offsets.Length; offsetIndex++)
            {
                // The array keeps its full length, and zero offsets simply leave null slots.
                if (_offsets[offsetIndex] != 0) 
                {
                    long _position = reasonSet.Seek(_dataStartPosition + _offsets[offsetIndex], SeekOrigin.Begin);

                    _record.windowMap[offsetIndex] = ProjectProvider.EnableConfig(reasonSet);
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
            // The null check gives false instead of calling into a missing StreamProvider.
            return reasonInstance != null && reasonInstance.CopyFile(languageID);
        }
        #endregion CopyFile(int)
        #endregion Internal Instance Methods

        #region Public Instance Methods
        #region override ToString()
        public override string ToString()
        {
            return ProcessAttribute.JoinLine(163504);
        }
        #endregion override ToString()
        #endregion Public Instance Methods
    }
}
