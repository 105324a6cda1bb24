/*
 * Moves bytes between a caller's arrays and a wrapped stream through a DockingPaneSettings
 * workspace, with a lazily allocated buffer on the stream side. Find pulls data: it refills the
 * buffer from the stream as workspace input, and the workspace fills the caller's array.
 * SelectMenu pushes data: the caller's array is the input, and each chunk produced into the buffer
 * is written to the stream. CopyEmulator drains what is left with a final flush mode, and
 * PrintAssistant ends the workspace and drops it. The mode field picks ProcessView (mode 0) or
 * JoinSelection for every step.
 */
using System;
using System.Xml.Serialization;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    /// <summary>
    /// Only allocates four fixed-length arrays: three of 17 entries and one of 256.
    /// </summary>
    internal class Directory
    {
        internal int[] rootManager = new int[17];
	internal short[] fontHeader = new short[17];
        internal short[] fontList = new short[17];
        internal int[] lastHandler = new int[256];
	}

    internal class WindowOptions
    {
        /// <summary>
        /// Result codes from ProcessView and JoinSelection; any code other than Ok or StreamEnd
        /// makes Find and SelectMenu return 0 and makes CopyEmulator return at once.
        /// </summary>
        private const int Ok = 0;
        private const int StreamEnd = 1;
        private const int BufferError = -5;

        private DockingPaneSettings workspace;
        private Boolean endOfInput;
        private ActivatorSettings flushMode;
        private FileEventArgs mode;
        private DeviceConverter level;
        private byte[] buffer;
        private int bufferSize = 16384;

        private System.IO.Stream baseStream;
        private ProcessSet strategy;

        // Construction
        internal WindowOptions(System.IO.Stream stream, FileEventArgs mode, DeviceConverter level)
        {
            this.level = level;    
            this.flushMode = ActivatorSettings.rootManager;
            this.mode = mode;
            this.baseStream = stream;

            // Reading Workspace here creates the workspace during construction, and setting the
            // available input to zero makes the first Find call read from the stream.
            Workspace.fontList = 0;
        }

        /// <summary>
        /// Gets the workspace, creating it on first use.
        /// </summary>
        private DockingPaneSettings Workspace
        {
            get
            {
                if (workspace == null)
                {
                    workspace = new DockingPaneSettings();

                    // Mode fontHeader sets up the workspace through ReduceAspect; every other mode
                    // passes the strategy and the level through SortPartition.
                    if (mode == FileEventArgs.fontHeader)
                    {
                        workspace.ReduceAspect(true);
                    }
                    else
                    {    
                        workspace.keywordsDisposed = strategy;
                        int n = workspace.SortPartition(level, true);
                    }
                }

                return workspace;
            }
        }

        /// <summary>
	    /// Gets the internal buffer.
	    /// </summary>
	    private byte[] Buffer
	    {
            get
            {
                if (buffer == null)
                {
                    buffer = new byte[bufferSize];
                }

                return buffer;
            }
	    }

        internal int Find(byte[] data, int offset, int count)
        {
            int result = 0;

            if (count == 0)
                return 0;

            if (this.endOfInput && mode == 0)
                return 0;

            if (data == null)
                throw new System.ArgumentNullException(OutlineManager.ExitXmlFile(72711));

            if (count < 0)
                throw new System.ArgumentOutOfRangeException(OutlineManager.ExitXmlFile(506133));

            if (offset < data.GetLowerBound(0)) 
                throw new System.ArgumentOutOfRangeException(OutlineManager.ExitXmlFile(84534));
            
            if (offset + count > data.GetLength(0))    
                throw new System.ArgumentOutOfRangeException(OutlineManager.ExitXmlFile(506133));


            // The caller's array is the output target: activeTimer is the write position and
            // dataCollection is the space left, which the workspace lowers as it produces bytes.
            this.workspace.colorSet = data;   // buffer
            this.workspace.activeTimer = offset;     // BufferOffset
            this.workspace.dataCollection = count;    // count

            this.workspace.rootManager = Buffer;  // The input buffer
            
            do
            {
                // Refill only after the previous chunk is fully consumed; a read of zero bytes
                // marks the stream as exhausted.
                if (this.workspace.fontList == 0 && endOfInput == false)
                {
                    this.workspace.fontHeader = 0;
                    this.workspace.fontList = baseStream.Read(buffer, 0, buffer.Length);
                    if (this.workspace.fontList == 0)
                        endOfInput = true;
                }

                result = mode == 0 ? this.workspace.ProcessView(this.flushMode) : this.workspace.JoinSelection(this.flushMode);

                // At end of input, a buffer error is reported as zero bytes read rather than as a
                // failure.
                if (endOfInput && result == BufferError)
                    return 0;

                if (result != Ok && result != StreamEnd)
                    return 0;

                // Stop when this call produced nothing and no more input can come, so the loop
                // cannot spin on an exhausted stream.
                if ((endOfInput || result == StreamEnd) && this.workspace.dataCollection == count)
                     break;

            } while (this.workspace.dataCollection > 0 && (!endOfInput && result == Ok));

            if (this.workspace.dataCollection > 0)
            {
                // In mode 0, once the stream is exhausted and output room is left, one last call
                // with the colorSet flush mode lets the workspace emit what remains.
                if (endOfInput && mode == 0)
                {
                    result = this.workspace.ProcessView(ActivatorSettings.colorSet);
                    if (result != Ok && result != StreamEnd)
                        return 0;
                }
            }

            // Bytes produced are the requested count minus the space left; for example, count 100
            // with 40 left returns 60.
            result = count - this.workspace.dataCollection;

            return result;
        }

        internal int SelectMenu(byte[] data, int offset, int count) 
        {
            int result = 0;
       
	        // Check if any data given.
            if (count == 0)
                return 0;


            // The roles are swapped here: the caller's bytes are the input, and the internal
            // buffer is the output, reset to full size on each pass.
            Workspace.rootManager = data;
            this.workspace.fontHeader = offset;
            this.workspace.fontList = count;
            Boolean done = false;

            do
            {
                this.workspace.colorSet = Buffer;
                this.workspace.activeTimer = 0;
                this.workspace.dataCollection = buffer.Length;

                result = mode == 0 ? this.workspace.ProcessView(this.flushMode) : this.workspace.JoinSelection(this.flushMode);
                if (result != Ok && result != StreamEnd)
                    return 0;

                baseStream.Write(buffer, 0, buffer.Length - this.workspace.dataCollection);

                // Stop when all input is consumed and the last pass did not fill the buffer, or
                // when a pass produced nothing.
                done = this.workspace.fontList == 0 && this.workspace.dataCollection != 0 || buffer.Length - this.workspace.dataCollection == 0;
            }
            while (!done);

            return this.workspace.fontList;
        }

        /// <summary>
        /// Repeats full-buffer passes with the colorSet flush mode, writing each produced chunk,
        /// until a pass leaves buffer space or produces nothing.
        /// </summary>
        internal void CopyEmulator()
        {
            // Check against a null object
            if (workspace == null) 
                return;
            
            Boolean done = false;

            do
            {
                workspace.colorSet = Buffer;
                workspace.activeTimer = 0;
                workspace.dataCollection = buffer.Length;

                int result = mode == 0 ? workspace.ProcessView(ActivatorSettings.colorSet)
                                    : workspace.JoinSelection(ActivatorSettings.colorSet);

                if (result != StreamEnd && result != Ok)
                    return;

                result = buffer.Length - workspace.dataCollection;

                if (result > 0)
                {
                    baseStream.Write(buffer, 0, result);
                }
   
                done = workspace.fontList == 0 && workspace.dataCollection != 0 || buffer.Length - workspace.dataCollection == 0;
            }
            while (!done);
        }

        internal void PrintAssistant()
        {
            if (Workspace == null)
                return;


            // End the workspace and release it
            if (mode == 0)
            {
                int result = workspace.AddClient();
            }
            else
            {
                workspace.ToggleDomain();
            }

            // Clearing the field makes a later CopyEmulator call return immediately.
            workspace = null;
        }
    }
}
