/*
 * Parses a record whose header is six ushort values: a value kept in CheckDisk, two offsets to
 * StreamProvider objects, a column count, an offset to a PartitionStack list and an offset to a
 * two-dimensional ProjectProvider table. Offsets count from where EnableConfig starts reading, and
 * each nonzero offset causes a seek, so the stream ends wherever the last read stopped. The table
 * is stored as one flat row-major array of offsets that is cut into rows of _tasksCount.
 * CheckBuilder later looks up one entry by row and column, and CopyFile forwards to the first
 * StreamProvider.
 */
using System.IO;

using MivaFen.GenericTypes;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class ControlInvoker : ComponentResolver
    {
        #region Constructors
        public ControlInvoker()
        {
        }
        #endregion Constructors

        #region Public Instance Fields
        protected ushort lastSyncObject;
        private StreamProvider variableMap;
        private StreamProvider optionsInstance;
        private PartitionStack[] nextHandler;
        /// <summary>
        /// Indexed [row][column]; an entry whose offset was zero stays null.
        /// </summary>
        private ProjectProvider[][] dataInitialized;
        #endregion Public Instance Fields

        #region Internal Instance Properties
        internal ushort CheckDisk
        {
            get { return this.lastSyncObject; }
            set { this.lastSyncObject = value; }
        }

        internal StreamProvider JoinDisk
        {
            get { return this.variableMap; }
        }

        internal StreamProvider IncreaseView
        {
            get { return this.optionsInstance; }
        }
        
        internal PartitionStack[] UnregisterTemplate
        {
            get { return this.nextHandler; }
        }

        internal ProjectProvider[][] BuildCondition
        {
            get { return this.dataInitialized; }
        }

        #endregion Internal Instance Properties

        #region Internal Static Methods
        #region EnableConfig
        /// <summary>
        /// The stream must be seekable and positioned at the record start, since all six header
        /// offsets are added to that position.
        /// </summary>
        internal static new ControlInvoker EnableConfig(Stream reasonSet)
        {
            long _dataStartPosition = reasonSet.Position;

            ControlInvoker _record = new ControlInvoker();

            _record.lastSyncObject = OtfTable.SortAspect(reasonSet, ref _record.isValid);
            
            ushort _parentDataPosition = OtfTable.SortAspect(reasonSet, ref _record.isValid);
            ushort _parentMapPosition = OtfTable.SortAspect(reasonSet, ref _record.isValid);
            
            // The column count sizes both the flat offset array and every row array.
            ushort _tasksCount = OtfTable.SortAspect(reasonSet, ref _record.isValid);
            ushort _processorTablePosition = OtfTable.SortAspect(reasonSet, ref _record.isValid);

            ushort _taskTablePosition = OtfTable.SortAspect(reasonSet, ref _record.isValid);

            if (_parentDataPosition > 0)
            {
                long _position = reasonSet.Seek(_dataStartPosition + _parentDataPosition, SeekOrigin.Begin);

                _record.variableMap = StreamProvider.EnableConfig(reasonSet);
            }

            if (_parentMapPosition > 0)
            {
                long _position = reasonSet.Seek(_dataStartPosition + _parentMapPosition, SeekOrigin.Begin);

                _record.optionsInstance = StreamProvider.EnableConfig(reasonSet);
            }

            if (_processorTablePosition > 0)
            {
                long _position = reasonSet.Seek(_dataStartPosition + _processorTablePosition, SeekOrigin.Begin);

                _record.nextHandler = XmlFileTree.EnableConfig(reasonSet);
            }

            if(_taskTablePosition > 0)
            {
                long _position = reasonSet.Seek(_dataStartPosition + _taskTablePosition, SeekOrigin.Begin);

                // The row count is the first value at the table position, and the flat offset
                // array follows it directly.
                ushort _processorTableCount = OtfTable.SortAspect(reasonSet, ref _record.isValid);

                // Each offset takes 2 bytes, so rows times columns times 2 must fit in the bytes
                // still left; the cast to long keeps the product exact, because 65535 times 65535
                // is beyond the int range. On failure the record is marked invalid and the table
                // becomes an empty array. Example: 3 rows by 4 columns need 24 bytes.
                if (!FitsInStream(reasonSet, (long)_processorTableCount * _tasksCount))
                {
                    _record.isValid = false;
                    _processorTableCount = 0;
                }

                ushort[] _tableOffsets = new ushort[_processorTableCount * _tasksCount];

                OtfTable.FreePane(reasonSet, _tableOffsets, ref _record.isValid);

                _record.dataInitialized = new ProjectProvider[_processorTableCount][];

                for (int i = 0; i < _processorTableCount; i++)
                {
                    _record.dataInitialized[i] = new ProjectProvider[_tasksCount];

                    for (int j = 0; j < _tasksCount; j++)
                    {
                        // Flat index is row times columns plus column; with 4 columns, row 1
                        // column 2 is index 6. A zero offset leaves the slot null.
                        if(_tableOffsets[i * _tasksCount + j] != 0)
                        {
                            // Entry offsets count from the table start, not from the record start,
                            // so the base plus the table position is added first.
                            long _position1 = reasonSet.Seek(_dataStartPosition + _taskTablePosition + _tableOffsets[i * _tasksCount + j], SeekOrigin.Begin);

                            _record.dataInitialized[i][j] = ProjectProvider.EnableConfig(reasonSet);
                        }
                    }
                }
            }

            return _record;        
        }

        /// <summary>
        /// Compares the bytes needed, at 2 per entry, with Length minus Position, so the stream
        /// must support Length.
        /// </summary>
        private static bool FitsInStream(Stream stream, long entryCount)
        {
            return entryCount * 2 <= stream.Length - stream.Position;
        }
        #endregion EnableConfig
        #endregion Internal Static Methods

        #region Internal Instance Methods
        #region CheckBuilder
        /// <summary>
        /// Returns null when the table was never read, when either index is at or past its upper
        /// bound, or when the entry's offset was zero.
        /// </summary>
        internal ProjectProvider CheckBuilder(int languageID, int dialectID)
        {
            ProjectProvider classTable = null;
            
            if ((dataInitialized != null) && (languageID < dataInitialized.Length))
            {
                if ((dataInitialized[languageID] != null) &&
                    (dialectID < dataInitialized[languageID].Length))
                {
                    classTable = dataInitialized[languageID][dialectID];
                }
            }
            return classTable;
        }
        #endregion CheckBuilder
        #region CopyFile(int)
        /// <summary>
        /// The answer comes entirely from the first StreamProvider, which is read only when its
        /// header offset is nonzero.
        /// </summary>
        internal override bool CopyFile(int languageID)
        {
            return variableMap.CopyFile(languageID);
        }
        #endregion CopyFile(int)
        #endregion Internal Instance Methods

        #region Public Instance Methods
        #region override ToString()
        public override string ToString()
        {
            return ProcessAttribute.JoinLine(163847);
        }
        #endregion override ToString()
        #endregion Public Instance Methods

    }
}
