/*
 * Connects a stream to a chunked compression or decompression engine that is created on first use.
 * DisconnectPartition pulls stream bytes into a 16384-byte working buffer and lets the engine
 * produce output into the caller's array. CloseMenuItem gives the caller's bytes to the engine and
 * writes what it produces to the stream. BuildFile drives the engine with Finish until it stops
 * producing, and UpdateGroup releases it. In both directions nodeInitialized, nextData and childId
 * describe the engine's source, and containerSet, syncObjectSet and userDataHeader its
 * destination.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    internal class TreeNodeScope
    {
        internal TreeNodeScope(Stream stream, ConnectionSite compressionType, TreeNodeHelper compressionLevel)
        {
            _flushType = SymbolEditor.None;
            _stream = stream;
            _compressionType = compressionType;
            _compressionLevel = compressionLevel;
            // Reading _engine creates and initializes the engine here, before any data call.
            _engine.childId = 0;
        }

        internal int DisconnectPartition(byte[] inputBuffer, int inputIndex, int count)
        {
            // A zero count returns before the argument checks, so even a null buffer is accepted
            // then; once the input has ended, compressing reads return 0.
            if (count == 0)
                return 0;

            if (_inputStreamIsEnded && _compressionType == ConnectionSite.Compress)
                return 0;

            if (inputBuffer == null)
                throw new ArgumentNullException(SelectionResolver.NavigateProcess(73528));

            if (count < 0)
                throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(507064));

            if (inputIndex < inputBuffer.GetLowerBound(0))
                throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(85565));

            if ((inputIndex + count) > inputBuffer.GetLength(0))
                throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(507064));

            int result = 0;

            _workingEngine.containerSet = inputBuffer;
            _workingEngine.syncObjectSet = inputIndex;
            _workingEngine.userDataHeader = count;
            // Reading _buffer allocates _workingBuffer, which the refill below uses directly.
            _workingEngine.nodeInitialized = _buffer;

            do
            {
                // The source is refilled from the stream only after the engine has consumed all of
                // it; a zero-byte read marks the end of input.
                if (_workingEngine.childId == 0 && !_inputStreamIsEnded)
                {
                    _workingEngine.nextData = 0;
                    _workingEngine.childId = _stream.Read(_workingBuffer, 0, _workingBuffer.Length);

                    if (_workingEngine.childId == 0)
                    {
                        _inputStreamIsEnded = true;
                    }
                }

                result = _compressionType == ConnectionSite.Compress ? _workingEngine.ViewTreeNode(_flushType) : _workingEngine.ChangeResource(_flushType);

                // Any result other than 0 or 1 ends the read with 0, including -5 after the input
                // has ended.
                if (_inputStreamIsEnded && result == -5)
                    return 0;

                if (result != 0 && result != 1)
                    return 0;

                // Leave when input has ended or the engine reported 1 without producing anything.
                if ((_inputStreamIsEnded || result == 1) && _workingEngine.userDataHeader == count)
                    break;
            } while (_workingEngine.userDataHeader > 0 && !_inputStreamIsEnded && result == 0);

            // In compress mode, room left after the input ended is filled by a Finish pass.
            if (_workingEngine.userDataHeader > 0)
            {
                if (_inputStreamIsEnded && _compressionType == ConnectionSite.Compress)
                {
                    result = _workingEngine.ViewTreeNode(SymbolEditor.Finish);
                    if (result != 0 && result != 1)
                        return 0;
                }
            }

            // Bytes produced; e.g. count 100 with 40 left in userDataHeader returns 60.
            result = count - _workingEngine.userDataHeader;
            return result;
        }

        /// <summary>
        /// Passes count caller bytes from offset through the engine and writes each pass's output
        /// to the stream. The loop stops once the engine has consumed all input while space
        /// remained, or a pass produced nothing. The return value is the engine's unconsumed input
        /// count.
        /// </summary>
        internal int CloseMenuItem(byte[] outputBuffer, int offset, int count)
        {
            if (count == 0)
                return 0;

            // Goes through _engine so the engine exists before _workingEngine is used.
            _engine.nodeInitialized = outputBuffer;
            _workingEngine.nextData = offset;
            _workingEngine.childId = count;

            bool needsInput = false;

            do
            {
                // Each pass resets the destination to the whole working buffer.
                _workingEngine.containerSet = _buffer;
                _workingEngine.syncObjectSet = 0;
                _workingEngine.userDataHeader = _workingBuffer.Length;

                int result = _compressionType == ConnectionSite.Compress ? _workingEngine.ViewTreeNode(_flushType) : _workingEngine.ChangeResource(_flushType);

                if (result != 0 && result != 1)
                    return 0;

                // Writes only what this pass produced: buffer length minus space left.
                _stream.Write(_workingBuffer, 0, _workingBuffer.Length - _workingEngine.userDataHeader);

                needsInput = (_workingEngine.childId == 0 && _workingEngine.userDataHeader != 0) || (_workingBuffer.Length - _workingEngine.userDataHeader == 0);

            } while (!needsInput);

            return _workingEngine.childId;
        }

        /// <summary>
        /// Flushes remaining output by calling the engine with Finish until it stops filling the
        /// buffer; does nothing if no engine is held.
        /// </summary>
        internal void BuildFile()
        {
            if (_workingEngine == null)
                return;

            bool needsInput = false;

            do
            {
                _workingEngine.containerSet = _buffer;
                _workingEngine.syncObjectSet = 0;
                _workingEngine.userDataHeader = _workingBuffer.Length;

                int result = _compressionType == ConnectionSite.Compress ? _workingEngine.ViewTreeNode(SymbolEditor.Finish) : _workingEngine.ChangeResource(SymbolEditor.Finish);

                if (result != 1 && result != 0)
                    return;

                if ((_workingBuffer.Length - _workingEngine.userDataHeader) > 0)
                {
                    _stream.Write(_workingBuffer, 0, _workingBuffer.Length - _workingEngine.userDataHeader);
                }

                needsInput = (_workingEngine.childId == 0 && _workingEngine.userDataHeader != 0) || (_workingBuffer.Length - _workingEngine.userDataHeader == 0);
            } while (!needsInput);
        }

        /// <summary>
        /// Releases the engine in the way that matches its mode and drops it, so a later _engine
        /// access builds a new one.
        /// </summary>
        internal void UpdateGroup()
        {
            if (_engine == null)
                return;

            if (_compressionType == ConnectionSite.Compress)
            {
                _workingEngine.CopyPartition();
            }
            else
            {
                _workingEngine.FreeAddin();
            }

            _workingEngine = null;
        }

        #region Private properties

        /// <summary>
        /// Creates the engine on first access: decompression calls OrderForm(true), while
        /// compression stores _strategy and calls NavigateForm with the level.
        /// </summary>
        private MethodFactory _engine
        {
            get
            {
                if (_workingEngine == null)
                {
                    _workingEngine = new MethodFactory();

                    if (_compressionType == ConnectionSite.Decompress)
                    {
                        _workingEngine.OrderForm(true);
                    }
                    else
                    {
                        _workingEngine.logID = _strategy;
                        _workingEngine.NavigateForm(_compressionLevel, true);
                    }
                }

                return _workingEngine;
            }
        }

        /// <summary>
        /// Allocates the working buffer of _bufferSize bytes on first access.
        /// </summary>
        private byte[] _buffer
        {
            get
            {
                if (_workingBuffer == null)
                {
                    _workingBuffer = new byte[_bufferSize];
                }

                return _workingBuffer;
            }
        }

        #endregion

        #region Private Fields

        private MethodFactory _workingEngine;
        private bool _inputStreamIsEnded;
        private SymbolEditor _flushType;
        private ConnectionSite _compressionType;
        private TreeNodeHelper _compressionLevel;
        private byte[] _workingBuffer;
        private Stream _stream;
        private DiskInfo _strategy;
        private int _bufferSize = 16384;

        #endregion
    }
}
