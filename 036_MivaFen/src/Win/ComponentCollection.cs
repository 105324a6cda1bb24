/*
 * Reads format 2 of FileTree: two signed header values, then a run of PageSerializer entries, then
 * an optional StreamProvider reached by offset. FileTree.EnableConfig rewinds over the format
 * value before calling JoinDeployment, so the first value read here is that same value and is
 * stored in lastSyncObject. The entries sit back to back after the header, so only the
 * StreamProvider needs a seek.
 */
using System.IO;

using MivaFen.GenericTypes;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class ComponentCollection : FileTree
    {
        #region Private Instance Fields
        private PageSerializer[] firstData;
        #endregion Private Instance Fields

        #region Constructors
        internal ComponentCollection()
        {
        }
        #endregion Constructors

        #region Internal Instance Properties
        internal PageSerializer[] SplitMemory
        {
            get { return this.firstData; }
        }
        #endregion Internal Instance Properties

        #region Internal Static Methods
        #region JoinDeployment
        internal static ComponentCollection JoinDeployment(Stream reasonSet)
        {
            long _dataStartPosition = reasonSet.Position;

            ComponentCollection _lookup = new ComponentCollection();
            
            // The format value that FileTree.EnableConfig peeked at is read again here because of
            // its rewind.
            _lookup.lastSyncObject = OtfTable.BatchBuildAction(reasonSet, ref _lookup.isValid);

            ushort _subTableCount = OtfTable.SortAspect(reasonSet, ref _lookup.isValid);

            // idInitialized is passed to every PageSerializer.ConnectFunction call, so it has to
            // be read before the loop.
            _lookup.idInitialized = OtfTable.BatchBuildAction(reasonSet, ref _lookup.isValid);

            ushort _subTableCount2 = OtfTable.SortAspect(reasonSet, ref _lookup.isValid);
            
            _lookup.firstData = new PageSerializer[_subTableCount2];

            // Each call advances the stream, so entry i starts where entry i-1 ended.
            for (int i = 0; i < _subTableCount2; i++)
            {
                _lookup.firstData[i] = PageSerializer.ConnectFunction(reasonSet, _lookup.idInitialized);
            }

            // The second header value serves as an offset from the start, and zero leaves
            // reasonInstance null; the seek comes after the loop because the entries are read from
            // the current position.
            if (_subTableCount > 0)
            {
                long _position = reasonSet.Seek(_dataStartPosition + _subTableCount, SeekOrigin.Begin);
                _lookup.reasonInstance = StreamProvider.EnableConfig(reasonSet);
            }

            return _lookup;
        }
        #endregion JoinDeployment
        #endregion Internal Static Methods

        #region Public Instance Methods
        #region override ToString()
        public override string ToString()
        {
            return ProcessAttribute.JoinLine(164135);
        }
        #endregion override ToString()
        #endregion Public Instance Methods
    }
}
