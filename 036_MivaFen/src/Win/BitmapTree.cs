/*
 * Runs data through a RegistryInvoker codec over an underlying Stream, using a 16 KiB work buffer
 * that is reused. BatchBuildDatabase is the read side: it refills the work buffer from the stream
 * and runs the codec into the caller's buffer. OpenRegistry is the write side: it runs the codec
 * over the caller's bytes and writes each block produced to the stream. DisconnectFile flushes
 * what is left with the handlerHandle mode, and AllocatePartition ends the codec. In the codec,
 * lastFont, lastPath and wrapperCount are the input array, offset and bytes available;
 * handlerHandle, wrapperMap and rootUrl are the output array, offset and space left.
 */
using System;
using System.IO;

namespace MivaFen.Win
{
    internal class BitmapTree
    {
        private RegistryInvoker codec;
        private bool endOfInput;
        private ServerSettings flushMode;
        private TreeNodeService mode;
        private RegistryToken level;

        private byte[] workBuffer;
        private int bufferSize = 16384;

        private Stream stream;
        private LineStack strategy;

        internal BitmapTree(Stream stream, TreeNodeService mode, RegistryToken level)
        {
            this.flushMode = ServerSettings.lastFont;
            this.stream = stream;
            this.mode = mode;
            this.level = level;
            // Reading Codec here creates and sets up the codec at construction with no pending
            // input. BatchBuildDatabase depends on this because it uses the field directly.
            this.Codec.wrapperCount = 0;
        }

        private RegistryInvoker Codec
        {
            get
            {
                if (this.codec == null)
                {
                    this.codec = new RegistryInvoker();
                    // lastPath mode calls IncreaseSelection(true). Other modes pass the strategy
                    // field and the level to DisposeSymbol.
                    if (this.mode == TreeNodeService.lastPath)
                    {
                        int res = codec.IncreaseSelection(true);
                    }
                    else
                    {
                        codec.userDataCollection = strategy;
                        codec.DisposeSymbol(level, true);
                    }
                }

                return this.codec;
            }
        }

        private byte[] WorkBuffer
        {
            get
            {
                if (this.workBuffer == null)
                {
                    this.workBuffer = new byte[bufferSize];
                }
                return this.workBuffer;
            }
        }

        internal int BatchBuildDatabase(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                return 0;
            }

            // Once input has run out in mode 0, later reads return 0 at once.
            if (this.endOfInput && this.mode == 0)
            { return 0; }

            if (buffer == null)
            {
                throw new ArgumentNullException(ActivatorEditor.ConnectActivity(76667));
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(541222));
            }

            if (offset < buffer.GetLowerBound(0))
            {
                throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(85234));
            }

            if (offset + count > buffer.GetLength(0))
            {
                throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(541222));
            }

            var res = 0;

            // Output goes straight into the caller's buffer. The count produced is count minus the
            // space left in rootUrl.
            this.codec.handlerHandle = buffer;
            this.codec.wrapperMap = offset;
            this.codec.rootUrl = count;
            this.codec.lastFont = this.WorkBuffer;

            do
            {
                // The work buffer is refilled only after the codec has consumed all its input. A
                // read of 0 marks the end of the stream.
                if (this.codec.wrapperCount == 0 && !this.endOfInput)
                {
                    this.codec.lastPath = 0;
                    this.codec.wrapperCount = stream.Read(workBuffer, 0, workBuffer.Length);
                    if (this.codec.wrapperCount == 0)
                    {
                        this.endOfInput = true;
                    }
                }

                // Mode 0 runs FindSolution and other modes run ConnectMemory, both with flushMode.
                res = this.mode == 0 ? this.codec.FindSolution(this.flushMode) : this.codec.ConnectMemory(this.flushMode);

                // A -5 result after the stream has ended finishes the read with 0 bytes.
                if (this.endOfInput && res == -5)
                {
                    return 0;
                }

                // Only the lastPath and propStoreHeader results let reading go on; any other
                // result returns 0.
                if (res != (int)RegistryReorderService.lastPath && res != (int)RegistryReorderService.propStoreHeader)
                {
                    return 0;
                }

                // Reading stops when nothing has been produced after input ended, or when the
                // propStoreHeader result comes back.
                if ((this.endOfInput || res == (int)RegistryReorderService.propStoreHeader) && this.codec.rootUrl == count)
                {
                    break;
                }
            } while (this.codec.rootUrl > 0 && !this.endOfInput && res == (int)RegistryReorderService.lastPath);

            // If space is still left after input ended in mode 0, the codec gets one final call
            // with the handlerHandle mode.
            if (this.codec.rootUrl > 0)
            {
                if (this.endOfInput && this.mode == 0)
                {
                    res = this.codec.FindSolution(ServerSettings.handlerHandle);
                    if (res != (int)RegistryReorderService.lastPath && res != (int)RegistryReorderService.propStoreHeader)
                    {
                        return 0;
                    }
                }
            }

            res = count - this.codec.rootUrl;

            return res;
        }

        internal int OpenRegistry(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                return 0;
            }

            // The Codec getter is used here, so a codec is created if AllocatePartition has
            // released the old one.
            this.Codec.lastFont = buffer;
            this.codec.lastPath = offset;
            this.codec.wrapperCount = count;

            bool drain = false;

            do
            {
                // Each round gives the codec the whole work buffer as output space.
                this.codec.handlerHandle = this.WorkBuffer;
                this.codec.wrapperMap = 0;
                this.codec.rootUrl = this.workBuffer.Length;

                int res = this.mode == 0 ? this.codec.FindSolution(this.flushMode) : this.codec.ConnectMemory(this.flushMode);

                if (res != (int)RegistryReorderService.lastPath && res != (int)RegistryReorderService.propStoreHeader)
                {
                    return 0;
                }
                stream.Write(this.workBuffer, 0, this.workBuffer.Length - this.codec.rootUrl);

                // The loop stops when all input is taken and the last round left space, or when a
                // round produced nothing. The return value is the input left unconsumed.
                drain =
                    (this.codec.wrapperCount == 0 && this.codec.rootUrl != 0) |
                    (this.workBuffer.Length - this.codec.rootUrl == 0);
            }
            while (!drain);

            return this.codec.wrapperCount;
        }

        internal void DisconnectFile()
        {
            // There is nothing to flush when no codec exists.
            if (this.codec == null)
            {
                return;
            }

            bool drain = false;

            do
            {
                this.codec.handlerHandle = this.WorkBuffer;
                this.codec.wrapperMap = 0;
                this.codec.rootUrl = this.workBuffer.Length;

                int res = this.mode == 0 ? this.codec.FindSolution(ServerSettings.handlerHandle) : this.codec.ConnectMemory(ServerSettings.handlerHandle);

                if (res != (int)RegistryReorderService.propStoreHeader && res != (int)RegistryReorderService.lastPath)
                {
                    return;
                }

                // Only non-empty output is written.
                if (this.workBuffer.Length - this.codec.rootUrl > 0)
                {
                    stream.Write(this.workBuffer, 0, this.workBuffer.Length - this.codec.rootUrl);
                }

                drain =
                    (this.codec.wrapperCount == 0 && this.codec.rootUrl != 0) |
                    (this.workBuffer.Length - this.codec.rootUrl == 0);
            } while (!drain);
        }

        internal void AllocatePartition()
        {
            // Reading Codec creates a codec if none exists. After the end call the field is
            // cleared, so the next access to Codec starts a new one.
            if (this.Codec == null)
            {
                return;
            }

            if (this.mode == 0)
            {
                codec.RemoveAssistant();
            }
            else
            {
                codec.ChangePlugin();
            }
            this.codec = null;
        }
    }
}
