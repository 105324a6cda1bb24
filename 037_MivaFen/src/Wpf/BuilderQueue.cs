/*
 * Presents two byte ranges of a seekable source stream as one read-only, forward-only stream, with
 * the second range following the first. The constructor and SortImage place the source at the
 * first range. Read then copies from the current range and moves on to the next when it runs out,
 * returning 0 after both. FindVector reads into one array at once and moves the source position,
 * so SortImage is needed before Read is used again.
 */
using System;
using System.IO;


namespace MivaFen.Wpf
{
    internal class BuilderQueue : Stream
    {
        internal BuilderQueue(Stream sourceStream, long[] sourceMap)
        {
            if (sourceMap == null)
                throw new ArgumentNullException("sourceMap");

            // The map holds the start and length of the first range in entries 0 and 1, and the
            // start and length of the second range in entries 2 and 3.
            if (sourceMap.Length != 4)
                throw new ArgumentOutOfRangeException("sourceMap");

            _sourceStream = sourceStream;
            _sourceMap = sourceMap;

            _currentSubStream = 0;

            sourceStream.Position = sourceMap[_currentSubStream];
        }

        internal void SortImage()
        {
            _currentSubStream = 0;
            _sourceStream.Position = _sourceMap[_currentSubStream];
        }

        public override long Length
        {
            get { return _sourceMap[1] + _sourceMap[3]; }
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override long Position
        {
            // No position is kept here: the getter gives 0 and the setter ignores its value,
            // because progress lives in the source stream's own position.
            get { return 0; }
            set {}
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (_currentSubStream >= _sourceMap.Length / 2)
                return 0;

            // Takes whichever is smaller, what is left of the current range or count; with map
            // {0,100,200,50}, the source at 90 and count 20, this gives min(100-90, 20) = 10.
            int writeCount = (int)Math.Min(_sourceMap[2 * _currentSubStream] + _sourceMap[2 * _currentSubStream + 1] - _sourceStream.Position, count);
            _sourceStream.Read(buffer, offset, writeCount);
            offset += writeCount;

            int totalRead = writeCount;

            // A short first read moves to the next range and fills the rest from its start. In the
            // example this is position 200 and min(50, 10) = 10 more bytes, 20 in all. Only one
            // boundary is crossed per call.
            if (writeCount < count)
            {
                _currentSubStream++;

                if (_currentSubStream < _sourceMap.Length / 2)
                {
                    _sourceStream.Position = _sourceMap[2 * _currentSubStream];
                    writeCount = (int)Math.Min(_sourceMap[2 * _currentSubStream] + _sourceMap[2 * _currentSubStream + 1] - _sourceStream.Position, count - writeCount);
                    int check = _sourceStream.Read(buffer, offset, writeCount);
                    totalRead += writeCount;
                }

            }

            return totalRead;
        }

        internal byte[] FindVector()
        {
            byte[] pdfBytes = new byte[_sourceMap[1] + _sourceMap[3]];

            // Reads entry 1's length of bytes starting from offset 0 of the source, then entry 3's
            // length from entry 2's start, packed back to back.
            long pos = _sourceStream.Seek(0, SeekOrigin.Begin);

            int hnbl = _sourceStream.Read(pdfBytes, 0, (int)_sourceMap[1]);
            _sourceStream.Seek(_sourceMap[2], SeekOrigin.Begin);
            int vvvv = _sourceStream.Read(pdfBytes, (int)_sourceMap[1], (int)_sourceMap[3]);

            return pdfBytes;
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return -1;
        }

        public override void SetLength(long value)
        {
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
        }

        private Stream _sourceStream;

        private long[] _sourceMap;

        private int _currentSubStream;
	}
}
