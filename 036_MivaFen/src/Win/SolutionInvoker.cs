/*
 * Parses a record with six ushort header values: a value kept in CheckDisk, two offsets to
 * StreamProvider objects, a column count, an offset to a PartitionStack list and an offset to a
 * two-dimensional ProjectProvider table. Header offsets count from the record start. The table
 * holds a row count followed by rows times columns entry offsets stored row-major, each counted
 * from the table start. Every nonzero offset causes a seek, so the final stream position depends
 * on the last item read. NavigateEmulator picks one entry by row and column, and CopyFile forwards
 * to the first StreamProvider.
 */
using System.IO;

using MivaFen.GenericTypes;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class SolutionInvoker : ComponentResolver
    {
        #region Constructors
        public SolutionInvoker()
        {
        }
        #endregion Constructors

        #region Public Instance Fields
        protected ushort lastSyncObject;
        private StreamProvider colorAvailable;
        private StreamProvider messageLength;
        /// <summary>
        /// Column count, used to size both the flat offset array and every row.
        /// </summary>
        private int generatorCount;
        private PartitionStack[] fontList;
        /// <summary>
        /// Indexed [row][column]; an entry whose offset was zero stays null.
        /// </summary>
        private ProjectProvider[][] valuesInitialized;
        #endregion Public Instance Fields

        #region Internal Instance Properties
        internal ushort CheckDisk
        {
            get { return this.lastSyncObject; }
            set { this.lastSyncObject = value; }
        }

        internal StreamProvider PublishOptions
        {
            get { return this.colorAvailable; }
        }

        internal StreamProvider LoadDialog
        {
            get { return this.messageLength; }
        }

        internal int LoadOptions
        {
            get { return this.generatorCount; }
        }

        internal PartitionStack[] ConnectMethod
        {
            get { return this.fontList; }
        }

        internal ProjectProvider[][] UnregisterAddin
        {
            get { return this.valuesInitialized; }
        }
        #endregion Internal Instance Properties

        #region Internal Static Methods
        #region EnableConfig
        internal static new SolutionInvoker EnableConfig(Stream reasonSet)
        {
            long _dataStartPosition = reasonSet.Position;

            SolutionInvoker _lookupList = new SolutionInvoker();

            _lookupList.lastSyncObject = OtfTable.SortAspect(reasonSet, ref _lookupList.isValid);
            
            ushort _mapTablePosition = OtfTable.SortAspect(reasonSet, ref _lookupList.isValid);

            ushort _helperTablePosition = OtfTable.SortAspect(reasonSet, ref _lookupList.isValid);

            _lookupList.generatorCount = OtfTable.SortAspect(reasonSet, ref _lookupList.isValid);
            
            ushort _subTables1Position = OtfTable.SortAspect(reasonSet, ref _lookupList.isValid);

            ushort _subTables2Position = OtfTable.SortAspect(reasonSet, ref _lookupList.isValid);

            if (_mapTablePosition > 0)
            {
                long _position = reasonSet.Seek(_dataStartPosition + _mapTablePosition, SeekOrigin.Begin);

                _lookupList.colorAvailable = StreamProvider.EnableConfig(reasonSet);
            }

            if (_helperTablePosition > 0)
            {
                long _position = reasonSet.Seek(_dataStartPosition + _helperTablePosition, SeekOrigin.Begin);

                _lookupList.messageLength = StreamProvider.EnableConfig(reasonSet);
            }

            if (_subTables1Position > 0)
            {
                long _position = reasonSet.Seek(_dataStartPosition + _subTables1Position, SeekOrigin.Begin);

                // XmlFileTree reads the list and gives each PartitionStack the list start as its
                // offset base.
                _lookupList.fontList = XmlFileTree.EnableConfig(reasonSet);
            }

            if (_subTables2Position > 0)
            {
                long _position = reasonSet.Seek(_dataStartPosition + _subTables2Position, SeekOrigin.Begin);

                // The row count is the first value at the table position, and the flat offsets
                // follow it directly.
                ushort _valueTableCount = OtfTable.SortAspect(reasonSet, ref _lookupList.isValid);

                // Each offset takes 2 bytes, so rows times columns times 2 must fit in what is
                // left; the long cast matters because 65535 times 65535 overflows int. On failure
                // the record is marked invalid and the table becomes empty.
                if (!FitsInStream(reasonSet, (long)_valueTableCount * _lookupList.generatorCount))
                {
                    _lookupList.isValid = false;
                    _valueTableCount = 0;
                }

                // Example: 2 rows by 3 columns give 6 offsets, which is 12 bytes.
                ushort[] _tableOffsets = new ushort[_valueTableCount * _lookupList.generatorCount];

                OtfTable.FreePane(reasonSet, _tableOffsets, ref _lookupList.isValid);

                _lookupList.valuesInitialized = new ProjectProvider[_valueTableCount][];

                for (int i = 0; i < _valueTableCount; i++)
                {
                    _lookupList.valuesInitialized[i] = new ProjectProvider[_lookupList.generatorCount];

                    for (int j = 0; j < _lookupList.generatorCount; j++)
                    {
                        // The slot for row i and column j is i times columns plus j; a zero offset
                        // leaves it null.
                        if (_tableOffsets[i * _lookupList.generatorCount + j] != 0)
                        {

                            // Example: with start 0, table at 60 and entry offset 14, the entry is
                            // read at 74.
                            long _position1 = reasonSet.Seek(_dataStartPosition + _subTables2Position + _tableOffsets[i * _lookupList.generatorCount + j], SeekOrigin.Begin);

                            _lookupList.valuesInitialized[i][j] = ProjectProvider.EnableConfig(reasonSet);
                        }
                    }
                }
            }

            return _lookupList;        
        }

        /// <summary>
        /// Compares the bytes needed, at 2 per entry, with Length minus Position.
        /// </summary>
        private static bool FitsInStream(Stream stream, long entryCount)
        {
            return entryCount * 2 <= stream.Length - stream.Position;
        }
        #endregion EnableConfig
        #endregion Internal Static Methods

        #region Internal Instance Methods
        #region NavigateEmulator
        /// <summary>
        /// Returns null when the table was never read, when either index is at or past its bound,
        /// or when the entry's offset was zero.
        /// </summary>
        internal ProjectProvider NavigateEmulator(int languageID, int dialectID)
        {
            ProjectProvider valueTable = null;

            if ((valuesInitialized != null) && (languageID < valuesInitialized.Length))
            {
                if ((valuesInitialized[languageID] != null) &&
                    (dialectID < valuesInitialized[languageID].Length))
                {
                    valueTable = valuesInitialized[languageID][dialectID];
                }
            }
            return valueTable;
        }
        #endregion NavigateEmulator
        #region CopyFile(int)
        /// <summary>
        /// Forwards to the first StreamProvider, which is read only when its header offset is
        /// nonzero.
        /// </summary>
        internal override bool CopyFile(int languageID)
        {
            return colorAvailable.CopyFile(languageID);
        }
        #endregion CopyFile(int)
        #endregion Internal Instance Methods

        #region Public Instance Methods
        #region override ToString()
        public override string ToString()
        {
            return ProcessAttribute.JoinLine(163673);
        }
        #endregion override ToString()
        #endregion Public Instance Methods

    }
}
