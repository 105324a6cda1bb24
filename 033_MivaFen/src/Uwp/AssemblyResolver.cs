/*
 * Runs a MemoryService in chunks between callers and a stream, and mode picks which of two step
 * calls is used. The MemoryService fields act as source buffer, offset and count (versionID,
 * lastData, colorInitialized) and as destination buffer, offset and room (currentData,
 * pathInstance, firstOptions). Read fills a 16 KiB work buffer from the stream and steps output
 * into the caller's array. Write steps the caller's bytes into the work buffer and copies the
 * result to the stream. Finish drains what remains, and Close ends the MemoryService.
 */
using System.IO;
using System;

namespace MivaFen.Uwp
{
    internal class AssemblyResolver
    {
        private MemoryService workStream;
        private bool end;
        /// <summary>
        /// Used for every step in Read and Write; Finish and the end of Read pass
        /// SelectionToken.currentData instead.
        /// </summary>
        private SelectionToken flushMode;
        private IconEditor mode;
        private SolutionList level;
        private byte[] workBuffer;
        private Stream outputStream;
        private PluginConverter converter;
        private int bufferSize = 16384;

        internal AssemblyResolver(Stream output, IconEditor mode, SolutionList level)
        {
            this.flushMode = SelectionToken.versionID;
            this.outputStream = output;
            this.mode = mode;
            this.level = level;
            // Reading WorkStream here creates the MemoryService at once, so later methods can use
            // the field directly; the zero means no source bytes are held yet.
            WorkStream.colorInitialized = 0;
        }

        private MemoryService WorkStream
        {
            get
            {
                if (workStream == null)
                {
                    workStream = new MemoryService();
                    // The new instance is set up in one of two ways depending on mode, and level
                    // is used only in the second.
                    if (mode == IconEditor.lastData)
                    {
                        int result = workStream.SortImage(true);
                    }
                    else
                    {
                        workStream.wrapperToken = converter;
                        workStream.CleanServer(level, true);
                    }
                }
                return workStream;
            }
        }

        private byte[] WorkBuffer
        {
            get
            {
                if (workBuffer == null)
                {
                    workBuffer = new byte[bufferSize];
                }
                return workBuffer;
            }
        }

        internal int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                return 0;
            }
            // Count 0, or an exhausted stream in default mode, returns 0 before the arguments are
            // checked.
            if (end && mode == default(IconEditor))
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
            if (offset < buffer.GetLowerBound(dimension: 0))
            {
                throw new ArgumentOutOfRangeException("offset");
            }
            if (offset + count > buffer.GetLength(dimension: 0))
            {
                throw new ArgumentOutOfRangeException("count");
            }
            int returnCode = 0;
            // The caller's array is the destination, and firstOptions counts down the room still
            // left.
            workStream.currentData = buffer;
            workStream.pathInstance = offset;
            workStream.firstOptions = count;
            workStream.versionID = WorkBuffer;
            do
            {
                // Refills from the stream only when every held source byte is used; a read of 0
                // marks the end.
                if (workStream.colorInitialized == 0 && !end)
                {
                    workStream.lastData = 0;
                    workStream.colorInitialized = outputStream.Read(workBuffer, 0, workBuffer.Length);
                    if (workStream.colorInitialized == 0)
                    {
                        end = true;
                    }
                }
                returnCode = ((mode == default(IconEditor)) ? workStream.GenerateServer(flushMode) : workStream.UncheckAssembly(flushMode));
                // At the end, result -5 gives 0; any result other than 0 or 1 also returns 0 and
                // raises no error.
                if (end && returnCode == -5)
                {
                    return 0;
                }
                if (returnCode != 0 && returnCode != 1)
                {
                    return 0;
                }
                // Stops with nothing produced when the stream has ended or the step returned 1.
                if ((end || returnCode == 1) && workStream.firstOptions == count)
                {
                    break;
                }
            }
            while (workStream.firstOptions > 0 && !end && returnCode == 0);
            // If room is left after the stream ended in default mode, one last step with
            // SelectionToken.currentData takes out what remains.
            if (workStream.firstOptions > 0)
            {
                if (end && mode == default(IconEditor))
                {
                    returnCode = workStream.GenerateServer(SelectionToken.currentData);
                    if (returnCode != 0 && returnCode != 1)
                    {
                        return 0;
                    }
                }
            }
            // Returns the bytes produced: with count 100 and 40 bytes of room left, the result is
            // 60.
            returnCode = count - workStream.firstOptions;
            return returnCode;
        }

        internal int Write(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                return 0;
            }
            WorkStream.versionID = buffer;
            this.workStream.lastData = offset;
            this.workStream.colorInitialized = count;
            bool done = false;
            do
            {
                this.workStream.currentData = WorkBuffer;
                this.workStream.pathInstance = 0;
                this.workStream.firstOptions = this.workBuffer.Length;
                int returnCode = ((mode == default(IconEditor)) ? this.workStream.GenerateServer(flushMode) : this.workStream.UncheckAssembly(flushMode));
                if (returnCode != 0 && returnCode != 1)
                {
                    return 0;
                }
                // Copies only the part of the work buffer filled on this pass.
                this.outputStream.Write(this.workBuffer, 0, this.workBuffer.Length - this.workStream.firstOptions);
                // The loop is done when the source is used up and the output did not fill the
                // buffer, or when a pass produced nothing.
                done = this.workStream.colorInitialized == 0 && this.workStream.firstOptions != 0;
                done = (workBuffer.Length - this.workStream.firstOptions == 0) || done;
            }
            while (!done);
            // Returns the source count still unconsumed, which is 0 when everything was taken.
            return this.workStream.colorInitialized;
        }

        internal void Finish()
        {
            if (workStream == null)
            {
                return;
            }
            bool done = false;
            do
            {
                this.workStream.currentData = WorkBuffer;
                this.workStream.pathInstance = 0;
                this.workStream.firstOptions = this.workBuffer.Length;
                // Runs the same loop as Write but with no new input; any result other than 0 or 1
                // ends it silently.
                int returnCode = ((mode == default(IconEditor)) ? this.workStream.GenerateServer(SelectionToken.currentData) : this.workStream.UncheckAssembly(SelectionToken.currentData));
                if (returnCode != 1 && returnCode != 0)
                {
                    return;
                }
                if (this.workBuffer.Length - this.workStream.firstOptions > 0)
                {
                    this.outputStream.Write(this.workBuffer, 0, this.workBuffer.Length - this.workStream.firstOptions);
                }
                done = this.workStream.colorInitialized == 0 && this.workStream.firstOptions != 0;
                done = (workBuffer.Length - this.workStream.firstOptions == 0) || done;
            }
            while (!done);
        }

        internal void Close()
        {
            if (WorkStream == null)
            {
                return;
            }
            // Ends the MemoryService with the call that matches the mode and then drops it; a
            // later WorkStream access creates a fresh one.
            if (mode == default(IconEditor))
            {
                int returnCode = workStream.EnableXmlFile();
            }
            else
            {
                workStream.RebuildAssembly();
            }
            workStream = null;
        }
    }
}
