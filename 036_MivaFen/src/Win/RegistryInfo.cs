/*
 * Reads format 1 of EmulatorToken: a header and then a list of offsets to groups, where each group
 * is a count followed by MemoryQueue entries read in sequence. The two signed header values in
 * urlAvailable and childValues are passed to every MemoryQueue, so all entries share one layout.
 * The optional StreamProvider is read last, because reading each group moves the stream.
 */
using System.IO;

using MivaFen.GenericTypes;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class RegistryInfo : EmulatorToken
    {
        #region Private Instance Fields
        private MemoryQueue[][] sessionList;

        #endregion Private Instance Fields

        #region Constructors
        internal RegistryInfo()
        {
        }
        #endregion Constructors

        #region Internal Instance Properties
        internal MemoryQueue[][] ReplaceProject
        {
            get { return this.sessionList; }
        }
        #endregion Internal Instance Properties

        #region Internal Static Methods
        #region ReducePackage
        internal static RegistryInfo ReducePackage(Stream reasonSet)
        {
            long _dataStartPosition = reasonSet.Position;

            RegistryInfo _record = new RegistryInfo();

            // This is the format value that EmulatorToken.EnableConfig rewound over.
            _record.lastSyncObject = OtfTable.SortAspect(reasonSet, ref _record.isValid);

            // Despite the name, this value is used as an offset from the start to the
            // StreamProvider.
            ushort _subTableCount = OtfTable.SortAspect(reasonSet, ref _record.isValid);

            _record.urlAvailable = OtfTable.BatchBuildAction(reasonSet, ref _record.isValid);
            _record.childValues = OtfTable.BatchBuildAction(reasonSet, ref _record.isValid);
            
            ushort _ruleSetCount = OtfTable.SortAspect(reasonSet, ref _record.isValid);

            ushort[] _ruleSetOffsets = new ushort[_ruleSetCount];
            
            // Group offsets count from the record start.
            OtfTable.FreePane(reasonSet, _ruleSetOffsets, ref _record.isValid);

            _record.sessionList = new MemoryQueue[_ruleSetCount][];

            for (int i = 0; i < _ruleSetCount; i++)
            {
                // Example: with start 200 and group offset 16, the group's count is read at 216
                // and its entries follow from 218.
                long _position = reasonSet.Seek(_dataStartPosition + _ruleSetOffsets[i], SeekOrigin.Begin);

                ushort _ruleCount = OtfTable.SortAspect(reasonSet, ref _record.isValid);

                _record.sessionList[i] = new MemoryQueue[_ruleCount];

                for (int j = 0; j < _ruleCount; j++)
                {
                    // Passing true means every entry begins with its own ushort.
                    _record.sessionList[i][j] = MemoryQueue.EnableConfig(reasonSet, true, _record.urlAvailable, _record.childValues);
                }
            }

            // A zero offset leaves reasonInstance null.
            if (_subTableCount > 0)
            {
                long _position = reasonSet.Seek(_dataStartPosition + _subTableCount, SeekOrigin.Begin);
                _record.reasonInstance = StreamProvider.EnableConfig(reasonSet);
            }

            return _record;
        }
        #endregion ReducePackage
        #endregion Internal Static Methods

        #region Public Instance Methods
        #region override ToString()
        public override string ToString()
        {
            return ProcessAttribute.JoinLine(163930);
        }
        #endregion override ToString()
        #endregion Public Instance Methods
    }
}
