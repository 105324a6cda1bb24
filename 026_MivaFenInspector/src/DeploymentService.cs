/*
 * A write-only Stream that passes every byte written to it through a ServerContext codec and
 * forwards the codec's output to a wrapped stream. Write gives the caller's data to the codec as
 * input. It then repeatedly points the codec at outputBuffer, runs one codec step and writes
 * whatever that step produced. The step is previousContainer or currentNode, chosen by
 * queryHeader. Close drains the remaining output with userDataDisposed, ends the codec with
 * currentNode and closes the wrapped stream. It then sets codec and addressMap to null, so Write
 * and Flush belong before Close. Read, Seek and the length and position members only return fixed
 * values.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.IO;
    
    
    internal class DeploymentService : System.IO.Stream
    {
        
        /// <summary>
        /// Codec state shared by Write and the drain loop. Its input fields (nameSet, outputLength,
        /// colorMap) and output fields (colorSet, queryMap, lastTimer) are set again on every call
        /// before a step runs.
        /// </summary>
        protected internal ServerContext codec;
        
        /// <summary>
        /// Capacity of outputBuffer. The number of bytes produced by a step is worked out as
        /// bufferSize minus the codec's remaining space in lastTimer.
        /// </summary>
        protected internal int bufferSize;
        
        /// <summary>
        /// Mode passed to every codec step inside Write; it can be read and changed through Join.
        /// </summary>
        protected internal int flushMode;
        
        protected internal byte[] outputBuffer;
        
        /// <summary>
        /// One-element scratch array that lets activeAddress send a single byte through the
        /// ordinary Write path.
        /// </summary>
        protected internal byte[] addressSet;
        
        /// <summary>
        /// Chooses the codec method pair used throughout: previousContainer and generatorCache when
        /// set, currentNode and addressSet otherwise.
        /// </summary>
        protected internal bool queryHeader;
        
        private System.IO.Stream addressMap;
        
        /// <summary>
        /// bufferSize is assigned before firstContainer() runs because that method sizes
        /// outputBuffer from it; calling them in the other order would allocate an empty buffer.
        /// The codec is then started with its default setup.
        /// </summary>
        public DeploymentService(System.IO.Stream output)
        {
            this.codec = new ServerContext();
            this.bufferSize = PaneScopeAspectDesigner.HideSolution(2691822);
            this.addressSet = new byte[PaneScopeAspectDesigner.HideSolution(2691826)];
            this.firstContainer();
            this.addressMap = output;
            this.codec.firstContainer();
            this.queryHeader = (PaneScopeAspectDesigner.HideSolution(2691830) != 0);
        }
        
        /// <summary>
        /// Same setup as the other constructor, except that the codec is started through
        /// timer(level) so the caller picks the level.
        /// </summary>
        public DeploymentService(System.IO.Stream output, int level)
        {
            this.codec = new ServerContext();
            this.bufferSize = PaneScopeAspectDesigner.HideSolution(2691834);
            this.addressSet = new byte[PaneScopeAspectDesigner.HideSolution(2691838)];
            this.firstContainer();
            this.addressMap = output;
            this.codec.timer(level);
            this.queryHeader = (PaneScopeAspectDesigner.HideSolution(2691842) != 0);
        }
        
        /// <summary>
        /// Resets flushMode and allocates a fresh outputBuffer of bufferSize bytes, so bufferSize
        /// must already be set.
        /// </summary>
        private void firstContainer()
        {
            this.flushMode = PaneScopeAspectDesigner.HideSolution(2691726);
            this.outputBuffer = new byte[this.bufferSize];
        }
        
        public virtual int Join
        {
            get
            {
                return this.flushMode;
            }
            set
            {
                this.flushMode = value;
            }
        }
        
        public virtual long ToggleResource
        {
            get
            {
                return this.codec.parentFont;
            }
        }
        
        public virtual long ReplaceConnection
        {
            get
            {
                return this.codec.versionToken;
            }
        }
        
        /// <summary>
        /// Puts the value into the scratch array and sends it through Write. The byte cast keeps
        /// only the low 8 bits, so 0x1FF arrives as 0xFF.
        /// </summary>
        public void activeAddress(int value)
        {
            this.addressSet[PaneScopeAspectDesigner.HideSolution(2691730)] = ((byte)(value));
            this.Write(this.addressSet, PaneScopeAspectDesigner.HideSolution(2691734), PaneScopeAspectDesigner.HideSolution(2691738));
        }
        
        public override void WriteByte(byte value)
        {
            this.activeAddress(value);
        }
        
        /// <summary>
        /// A count of zero returns before the codec is touched. The whole source array is copied,
        /// not just the slice, so offset and count still index correctly into the copy the codec
        /// receives.
        /// </summary>
        public override void Write(byte[] source, int offset, int count)
        {
            if ((count == 0))
            {
                return;
            }
            byte[] copy = new byte[source.Length];
            System.Buffer.BlockCopy(source, PaneScopeAspectDesigner.HideSolution(2691742), copy, PaneScopeAspectDesigner.HideSolution(2691746), source.Length);
            this.codec.nameSet = copy;
            this.codec.outputLength = offset;
            this.codec.colorMap = count;
            // Each pass gives the codec the full outputBuffer again. Then bufferSize - lastTimer
            // bytes are forwarded; for example, with a 16-byte buffer and 6 bytes of space left,
            // 10 bytes are written. Looping continues while input remains in colorMap above the
            // threshold, or while the buffer came back completely full (lastTimer == 0), since
            // more output may be waiting.
            do
            {
                this.codec.colorSet = this.outputBuffer;
                this.codec.queryMap = PaneScopeAspectDesigner.HideSolution(2691750);
                this.codec.lastTimer = this.bufferSize;
                int status;
                if (this.queryHeader)
                {
                    status = this.codec.previousContainer(this.flushMode);
                }
                else
                {
                    status = this.codec.currentNode(this.flushMode);
                }
                // Accepts status 0 and one other status value. Any other status throws ViewTree,
                // whose message names the step and appends the codec's reasonInstance text.
                if (((status != 0) && (status != PaneScopeAspectDesigner.HideSolution(2691754))))
                {
                    throw new ViewTree(((this.queryHeader ? ImageOptionsAspectDesigner.BuildDomain(708609) : ImageOptionsAspectDesigner.BuildDomain(104894)) + ImageOptionsAspectDesigner.BuildDomain(708614) + this.codec.reasonInstance));
                }
                this.addressMap.Write(this.outputBuffer, PaneScopeAspectDesigner.HideSolution(2691758), (this.bufferSize - this.codec.lastTimer));
            }
            while (((this.codec.colorMap > PaneScopeAspectDesigner.HideSolution(2691762)) || (this.codec.lastTimer == 0)));
        }
        
        /// <summary>
        /// Drains the codec at the end of the stream. It runs steps with a fixed mode from
        /// HideSolution instead of flushMode, and forwards a pass's output only when the produced
        /// count is above the threshold. The same loop rule and status check as Write apply.
        /// </summary>
        public virtual void userDataDisposed()
        {
            do
            {
                this.codec.colorSet = this.outputBuffer;
                this.codec.queryMap = PaneScopeAspectDesigner.HideSolution(2691766);
                this.codec.lastTimer = this.bufferSize;
                int status;
                if (this.queryHeader)
                {
                    status = this.codec.previousContainer(PaneScopeAspectDesigner.HideSolution(2691770));
                }
                else
                {
                    status = this.codec.currentNode(PaneScopeAspectDesigner.HideSolution(2691774));
                }
                if (((status != PaneScopeAspectDesigner.HideSolution(2691778)) && (status != 0)))
                {
                    throw new ViewTree(((this.queryHeader ? ImageOptionsAspectDesigner.BuildDomain(708609) : ImageOptionsAspectDesigner.BuildDomain(104894)) + ImageOptionsAspectDesigner.BuildDomain(708614) + this.codec.reasonInstance));
                }
                if (((this.bufferSize - this.codec.lastTimer) > PaneScopeAspectDesigner.HideSolution(2691782)))
                {
                    this.addressMap.Write(this.outputBuffer, PaneScopeAspectDesigner.HideSolution(2691786), (this.bufferSize - this.codec.lastTimer));
                }
            }
            while (((this.codec.colorMap > PaneScopeAspectDesigner.HideSolution(2691790)) || (this.codec.lastTimer == 0)));
            // Flushes the wrapped stream after the drain; any exception from Flush is swallowed so
            // the drain still counts as finished.
            try
            {
                this.Flush();
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Ends the codec with the method that matches queryHeader, then calls managerLength and
        /// drops the codec reference, so this must run once and last.
        /// </summary>
        public virtual void currentNode()
        {
            if (this.queryHeader)
            {
                this.codec.generatorCache();
            }
            else
            {
                this.codec.addressSet();
            }
            this.codec.managerLength();
            this.codec = null;
        }
        
        /// <summary>
        /// A null addressMap marks the stream as already closed, so repeated Close calls return at
        /// once. Errors from the drain are swallowed, and the finally block still ends the codec
        /// and closes the wrapped stream.
        /// </summary>
        public override void Close()
        {
            if ((this.addressMap == null))
            {
                return;
            }
            try
            {
                this.userDataDisposed();
            }
            catch
            {
            }
            finally
            {
                this.currentNode();
                this.addressMap.Close();
                this.addressMap = null;
            }
        }
        
        /// <summary>
        /// Only flushes the wrapped stream. It runs no codec step, so output the codec still holds
        /// is not pushed out here.
        /// </summary>
        public override void Flush()
        {
            this.addressMap.Flush();
        }
        
        /// <summary>
        /// Returns a fixed value and leaves buffer unchanged.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            return PaneScopeAspectDesigner.HideSolution(2691794);
        }
        
        public override void SetLength(long value)
        {
        }
        
        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            return PaneScopeAspectDesigner.HideSolution(2691798);
        }
        
        public override bool CanRead
        {
            get
            {
                return (PaneScopeAspectDesigner.HideSolution(2691802) != 0);
            }
        }
        
        public override bool CanSeek
        {
            get
            {
                return (PaneScopeAspectDesigner.HideSolution(2691806) != 0);
            }
        }
        
        public override bool CanWrite
        {
            get
            {
                return (PaneScopeAspectDesigner.HideSolution(2691810) != 0);
            }
        }
        
        public override long Length
        {
            get
            {
                return PaneScopeAspectDesigner.HideSolution(2691814);
            }
        }
        
        public override long Position
        {
            get
            {
                return PaneScopeAspectDesigner.HideSolution(2691818);
            }
            set
            {
            }
        }
    }
}
