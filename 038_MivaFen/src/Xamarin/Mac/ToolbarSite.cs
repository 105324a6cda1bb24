using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Adapts a stream to a codec that consumes input and produces output in 16384-byte chunks
    /// through a lazily allocated buffer.
    /// </summary>
    internal class ToolbarSite
    {
        /// <summary>
        /// Status returned when the operation succeeded.
        /// </summary>
        private const Int32 StatusOk = 0;

        /// <summary>
        /// Status returned when the end of the stream has been reached.
        /// </summary>
        private const Int32 StatusStreamEnd = 1;

        /// <summary>
        /// Status returned when no progress was possible.
        /// </summary>
        private const Int32 StatusBufferError = -5;

        /// <summary>
        /// Initializes a new instance of the ToolbarSite class.
        /// </summary>
        /// <param name="stream">Stream.</param>
        /// <param name="mode">ToolbarSite mode.</param>
        /// <param name="compressionLevel">Compression level.</param>
        internal ToolbarSite(Stream stream, DomainOptions mode, ConditionInfo compressionLevel)
        {
            // The flush mode is fixed here. Only the final flush in DisableComponent and
            // PrintXmlFile passes a different mode.
            _flushMode = PluginLayout.activeOptions;

            _stream = stream;
            _mode = mode;

            _compressionLevel = compressionLevel;
            // Touching Compressor creates and configures the codec, so _codec is non-null from
            // here on. Zero pending input means the first read fills the buffer before the codec
            // runs.
            Compressor.messageCount = 0;
        }

        /// <summary> 
        /// Gets a zip compression stream.
        /// </summary>
        private BookmarkQueue Compressor
        {
            get
            {
                if (_codec == null)
                {
                    _codec = new BookmarkQueue();

                    // The codec is set up one way for DomainOptions.parentFilter and another way
                    // for every other mode, so any new mode falls into the second branch.
                    if (_mode == DomainOptions.parentFilter)
                    {
                        _codec.CheckDomain(true);
                    }
                    else
                    {
                        _codec.variableHandle = _zlibInstance;
                        _codec.DetachQueue(_compressionLevel, true);
                    }
                }

                return _codec;
            }
        }

        /// <summary>
        /// Gets a compression output.
        /// </summary>
        private byte[] Buffer
        {
            get
            {
                if (_buffer == null)
                {
                    _buffer = new byte[_bufferSize];
                }

                return _buffer;
            }
        }

        /// <summary>
        /// Reads data from the underlying stream and compresses or decompresses it into the buffer.
        /// </summary>
        /// <param name="buffer">The buffer that receives the processed data.</param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin storing bytes.</param>
        /// <param name="count">The maximum number of bytes to store.</param>
        /// <returns>
        /// The number of bytes stored in the buffer.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">The buffer is null.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">The offset is outside of the buffer.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">The count is negative.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">The sum of offset and count is larger than the buffer length.</exception>
        internal Int32 DisableComponent(Byte[] buffer, Int32 offset, Int32 count)
        {
            if (count == 0)
            {
                return 0;
            }

            // In the default mode, once input is exhausted every later read returns 0 without
            // touching the codec again.
            if (_endOfInput && _mode == default(DomainOptions))
            {
                return 0;
            }

            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            // Checks only the lower bound. Offsets past the end are caught by the offset + count
            // check below.
            if (offset < buffer.GetLowerBound(0))
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            if ((offset + count) > buffer.GetLength(0))
            {
                throw new ArgumentOutOfRangeException("count");
            }

            int compressionStatus = 0;

            // The caller's array becomes the codec output, and the internal buffer becomes its
            // input. This is the reverse of the roles used in InsertXmlFile.
            _codec.versionPosition = buffer;
            _codec.pathSet = offset;
            _codec.namesInstance = count;
            _codec.activeOptions = Buffer;

            do
            {
                // The buffer is refilled only when the codec has consumed all pending input, so no
                // unread bytes are overwritten.
                if ((_codec.messageCount == 0) && !_endOfInput)
                {
                    _codec.parentFilter = 0;

                    _codec.messageCount = _stream.Read(_buffer, 0, _buffer.Length);

                    // A zero-byte read is the only signal of end of input.
                    if (_codec.messageCount == 0)
                    {
                        _endOfInput = true;
                    }
                }

                if (_mode == default(DomainOptions))
                {
                    compressionStatus = _codec.ReduceSymbol(_flushMode);
                }
                else
                {
                    compressionStatus = _codec.ClearMenu(_flushMode);
                }

                // A buffer error after input runs out means no more output can be produced, so it
                // reads as end of data rather than a failure.
                if (_endOfInput && (compressionStatus == StatusBufferError))
                {
                    return 0;
                }

                // Any other status ends the read and reports the bytes already written to the
                // caller's buffer.
                if ((compressionStatus != StatusOk) && (compressionStatus != StatusStreamEnd))
                {
                    return count - _codec.namesInstance;
                }

                // Stop once input is finished or the stream has ended and nothing was produced, so
                // the call does not loop forever on an empty result.
                if ((_endOfInput || (compressionStatus == StatusStreamEnd)) 
                    && (_codec.namesInstance == count))
                {
                    break;
                }
            }
            while ((_codec.namesInstance > 0) && (!_endOfInput && (compressionStatus == StatusOk)));

            // If there is still room in the caller's buffer after input ends, a final flush in the
            // default mode drains what the codec still holds.
            if (_codec.namesInstance > 0)
            {
                if (_endOfInput && (_mode == default(DomainOptions)))
                {
                    compressionStatus = _codec.ReduceSymbol(PluginLayout.versionPosition);

                    if ((compressionStatus != StatusOk) && (compressionStatus != StatusStreamEnd))
                    {
                        return 0;
                    }
                }
            }

            // For example, count 4096 with 1000 bytes of space left gives 3096 bytes returned.
            Int32 bytesProcessed = count - _codec.namesInstance;

            return bytesProcessed;
        }

        /// <summary>
        /// Writes processed data to the underlying stream.
        /// </summary>
        /// <param name="buffer">The buffer containing the data to process.</param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin processing bytes.</param>
        /// <param name="count">The number of bytes to be processed.</param>
        /// <returns>The number of input bytes left unprocessed.</returns>
        internal Int32 InsertXmlFile(Byte[] buffer, Int32 offset, Int32 count)
        {
            if (count == 0)
            {
                return 0;
            }

            // Here the caller's data is the codec input and the internal buffer is its output.
            Compressor.activeOptions = buffer;
            _codec.parentFilter = offset;
            _codec.messageCount = count;

            Boolean loop = false;

            do
            {
                // The whole output buffer is reset on every pass, so each chunk is written out
                // before the next pass overwrites it.
                _codec.versionPosition = Buffer;
                _codec.pathSet = 0;
                _codec.namesInstance = _buffer.Length;

                Int32 compressionStatus;

                if (_mode == default(DomainOptions))
                {
                    compressionStatus = _codec.ReduceSymbol(_flushMode);
                }
                else
                {
                    compressionStatus = _codec.ClearMenu(_flushMode);
                }

                if ((compressionStatus != StatusOk) && (compressionStatus != StatusStreamEnd))
                {
                    return 0;
                }

                _stream.Write(_buffer, 0, _buffer.Length - _codec.namesInstance);

                // Stop when all input is consumed and the codec left space in the output, or when
                // a pass produced nothing. A completely full buffer means more output may still be
                // pending.
                loop = (_codec.messageCount == 0) && (_codec.namesInstance != 0) || ((_buffer.Length - _codec.namesInstance) == 0);
            }
            while (!loop);

            // Any nonzero value means input was left unconsumed when the loop stopped.
            return _codec.messageCount;
        }

        /// <summary>
        /// Finishes and writes processed data to the underlying stream.
        /// </summary>
        internal void PrintXmlFile()
        {
            // If no read or write ever created the codec, there is nothing to flush.
            if (_codec == null)
            {
                return;
            }

            Boolean loop = false;

            do
            {
                _codec.versionPosition = Buffer;
                _codec.pathSet = 0;
                _codec.namesInstance = _buffer.Length;

                Int32 compressionStatus;

                if (_mode == default(DomainOptions))
                {
                    // The final flush mode makes the codec emit everything it still holds.
                    compressionStatus = _codec.ReduceSymbol(PluginLayout.versionPosition);
                }
                else
                {
                    compressionStatus = _codec.ClearMenu(PluginLayout.versionPosition);
                }

                if ((compressionStatus != StatusStreamEnd) && (compressionStatus != StatusOk))
                {
                    return;
                }

                Int32 num = _buffer.Length - _codec.namesInstance;

                if (num > 0)
                {
                    _stream.Write(_buffer, 0, _buffer.Length - _codec.namesInstance);
                }

                loop = (_codec.messageCount == 0) && (_codec.namesInstance != 0) || ((_buffer.Length - _codec.namesInstance) == 0);
            }
            while (!loop);
        }

        /// <summary>
        /// Releases the resources used by the current ToolbarSite class.
        /// </summary>
        internal void ClearBookmark()
        {
            // The Compressor getter creates the codec if it is missing, so this check never
            // returns early. Releasing an unused instance allocates a codec first.
            if (Compressor == null)
            {
                return;
            }

            if (_mode == default(DomainOptions))
            {
                _codec.UnregisterAddin();
            }
            else
            {
                _codec.AddStub();
            }

            // Clearing the field means a later access through Compressor builds a fresh codec,
            // while PrintXmlFile becomes a no-op.
            _codec = null;
        }

        /// <summary>
        /// Compression codec.
        /// </summary>
        private BookmarkQueue _codec;

        /// <summary>
        /// Gets or sets a value indicating whether the underlying stream has no more input.
        /// </summary>
        private Boolean _endOfInput;

        /// <summary>
        /// Gets or sets a flush mode.
        /// </summary>
        private PluginLayout _flushMode;

        /// <summary>
        /// Stream mode.
        /// </summary>
        private DomainOptions _mode;

        /// <summary>
        /// Gets or sets a compression level.
        /// </summary>
        private ConditionInfo _compressionLevel;

        /// <summary>
        /// Gets or sets a output buffer.
        /// </summary>
        private byte[] _buffer;

        /// <summary>
        /// Gets or sets a reference to underlying stream.
        /// </summary>
        private Stream _stream;

        /// <summary>
        /// Gets or sets a reference to current zlib unit.
        /// </summary>
        private NodeService _zlibInstance;

        /// <summary>
        /// Compression buffer size.
        /// </summary>
        private Int32 _bufferSize = 16384;
    }
}
