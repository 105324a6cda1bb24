/*
 * Parses a record with a six-ushort header: a value kept in CheckDisk, two offsets to
 * StreamProvider objects, a column count in generatorCount, an offset to a PartitionStack list and
 * an offset to a three-level ProjectProvider table. That table begins with a list of offsets to
 * sub-tables; each sub-table has its own row count followed by rows times columns offsets stored
 * row-major. Each level uses a different base: header offsets count from the record start,
 * sub-table offsets from the table start, and entry offsets from the table start plus the
 * sub-table offset. DisconnectStore indexes the finished table, and CopyFile forwards to the first
 * StreamProvider.
 */
using System.IO;

using MivaFen.GenericTypes;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class PackageFactory : ComponentResolver
    {
        #region Public Instance Fields
        protected ushort lastSyncObject;
        protected int generatorCount;
        private StreamProvider colorAvailable;
        private StreamProvider lastOptions;
        private PartitionStack[] fontList;
        /// <summary>
        /// Indexed [sub-table][row][column]; an entry whose offset was zero stays null.
        /// </summary>
        private ProjectProvider[][][] containerCount;
        #endregion Public Instance Fields

        #region Constructors
        public PackageFactory()
        {
        }
        #endregion Constructors

        #region Internal Instance Properties
        internal ushort CheckDisk
        {
            get { return this.lastSyncObject; }
            set { this.lastSyncObject = value; }
        }

        internal int LoadOptions
        {
            get { return this.generatorCount; }
            set { this.generatorCount = value; }
        }

        internal StreamProvider PublishOptions
        {
            get { return this.colorAvailable; }
        }

        internal StreamProvider GenerateClient
        {
            get { return this.lastOptions; }
        }

        internal PartitionStack[] ConnectMethod
        {
            get { return this.fontList; }
        }

        internal ProjectProvider[][][] OpenGroup
        {
            get { return this.containerCount; }
        }

        #endregion Internal Instance Properties

        #region Internal Static Methods
        #region EnableConfig
        internal static new PackageFactory EnableConfig(Stream reasonSet)
        {
            long _dataStartPosition = reasonSet.Position;

            PackageFactory _device = new PackageFactory();
            
            _device.lastSyncObject = OtfTable.SortAspect(reasonSet, ref _device.isValid);
            
            ushort _parentDataPosition = OtfTable.SortAspect(reasonSet, ref _device.isValid);
            ushort _parentMapPosition = OtfTable.SortAspect(reasonSet, ref _device.isValid);

            // This one column count is shared by every sub-table.
            _device.generatorCount = OtfTable.SortAspect(reasonSet, ref _device.isValid);

            ushort _formatsPosition = OtfTable.SortAspect(reasonSet, ref _device.isValid);

            ushort _processorTablePosition = OtfTable.SortAspect(reasonSet, ref _device.isValid);

            if (_parentDataPosition > 0)
            {
                long _position = reasonSet.Seek(_dataStartPosition + _parentDataPosition, SeekOrigin.Begin);

                _device.colorAvailable = StreamProvider.EnableConfig(reasonSet);
            }

            if (_parentMapPosition > 0)
            {
                long _position = reasonSet.Seek(_dataStartPosition + _parentMapPosition, SeekOrigin.Begin);

                _device.lastOptions = StreamProvider.EnableConfig(reasonSet);
            }

            if (_formatsPosition > 0)
            {
                long _position = reasonSet.Seek(_dataStartPosition + _formatsPosition, SeekOrigin.Begin);

                _device.fontList = XmlFileTree.EnableConfig(reasonSet);
            }

            if(_processorTablePosition > 0)
            {
                long _position = reasonSet.Seek(_dataStartPosition + _processorTablePosition, SeekOrigin.Begin);

                // Number of sub-tables; their offsets follow it directly and count from the table
                // position.
                ushort _processorTableCount = OtfTable.SortAspect(reasonSet, ref _device.isValid);

                ushort[] _tableOffsets = new ushort[_processorTableCount];

                OtfTable.FreePane(reasonSet, _tableOffsets, ref _device.isValid);

                _device.containerCount = new ProjectProvider[_processorTableCount][][];

                for (int _processorIndex = 0; _processorIndex < _processorTableCount; _processorIndex++)
                {
                    // Each sub-table sits at base plus table position plus its own offset.
                    long position = reasonSet.Seek(_dataStartPosition + _processorTablePosition + _tableOffsets[_processorIndex], SeekOrigin.Begin);

                    ushort _taskTableCount = OtfTable.SortAspect(reasonSet, ref _device.isValid);

                    // The row offsets take 2 bytes each, so rows times columns times 2 must fit in
                    // the remaining bytes, and the long cast keeps that product exact. On failure
                    // the record is marked invalid, this sub-table gets no rows, and the loop goes
                    // on to the next sub-table.
                    if (!FitsInStream(reasonSet, (long)_taskTableCount * _device.generatorCount))
                    {
                        _device.isValid = false;
                        _taskTableCount = 0;
                    }

                    _device.containerCount[_processorIndex] = new ProjectProvider[_taskTableCount][];
                    // Flat row-major array: the slot for a row and column is row times
                    // generatorCount plus column.
                    ushort[] _taskTableOffsets = new ushort[_taskTableCount * _device.generatorCount];
                    OtfTable.FreePane(reasonSet, _taskTableOffsets, ref _device.isValid);

                    for (int _taskIndex = 0; _taskIndex < _taskTableCount; _taskIndex++)
                    {
                        _device.containerCount[_processorIndex][_taskIndex] = new ProjectProvider[_device.generatorCount];

                        for (int j = 0; j < _device.generatorCount; j++)
                        {
                            if(_taskTableOffsets[_taskIndex * _device.generatorCount + j] != 0)
                            {
                                // Example: with base 0, table at 40, sub-table offset 10 and entry
                                // offset 30, the entry is read at 80.
                                long _position2 = reasonSet.Seek(_dataStartPosition + _processorTablePosition + _tableOffsets[_processorIndex] + _taskTableOffsets[_taskIndex * _device.generatorCount + j], SeekOrigin.Begin);

                                _device.containerCount[_processorIndex][_taskIndex][j] = ProjectProvider.EnableConfig(reasonSet);
                            }
                        }
                    }
                }
            }

            return _device;        
        }

        /// <summary>
        /// Compares the bytes needed, at 2 per entry, with Length minus Position from the current
        /// position.
        /// </summary>
        private static bool FitsInStream(Stream stream, long entryCount)
        {
            return entryCount * 2 <= stream.Length - stream.Position;
        }
        #endregion EnableConfig
        #endregion Internal Static Methods

        #region Internal Instance Methods
        #region DisconnectStore
        /// <summary>
        /// Returns null when any index is at or beyond its bound, when the row array is missing, or
        /// when the entry's offset was zero.
        /// </summary>
        internal ProjectProvider DisconnectStore(int languageID, int dialectID, int classID)
        {
            ProjectProvider contextTable = null;

            if (languageID < containerCount.Length)
            {
                if ((dialectID < containerCount[languageID].Length) &&
                    (containerCount[languageID][dialectID] != null) &&
                    (classID < containerCount[languageID][dialectID].Length))
                {
                    contextTable = containerCount[languageID][dialectID][classID];
                }
            }
            return contextTable;
        }
        #endregion DisconnectStore
        #region CopyFile(int)
        /// <summary>
        /// Forwards to the first StreamProvider, which is set only when its header offset was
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
            return ProcessAttribute.JoinLine(163756);
        }
        #endregion override ToString()
        #endregion Public Instance Methods

    }
}
