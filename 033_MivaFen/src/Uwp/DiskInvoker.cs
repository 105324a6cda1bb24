/*
 * Reads one OpenType table entry from a stream: a kind, a 16-bit offset, and then the subtable
 * that offset points to. Afterwards the stream is left just after the two header values, so the
 * caller can keep reading from there.
 */
namespace MivaFen.Uwp
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class DiskInvoker : OtfTable
    {
        private ActivatorProvider kind;

        private ushort offset;

        private NodeManager subtable;

        internal DiskInvoker()
        {
        }

        internal ActivatorProvider IncreaseToolbar
        {
            get
            {
                return this.kind;
            }

            set
            {
                this.kind = value;
            }
        }

        internal ushort AddDialog
        {
            get
            {
                return this.offset;
            }

            set
            {
                this.offset = value;
            }
        }

        internal NodeManager SearchAddin
        {
            get
            {
                return this.subtable;
            }

            set
            {
                this.subtable = value;
            }
        }

        /**
         * @param stream
         * @param length
         * @param fileEnd
         * 
         * @return
         */
        internal static DiskInvoker SplitPackage(Stream stream, int length, long fileEnd)
        {
            DiskInvoker ret = new DiskInvoker();

            if (length > 0)
            {
                // Validity is computed here only when a length is given; with zero or a negative
                // length this step is skipped before the kind and offset are read.
                ret.IsValid = ((stream.Position + length) <= stream.Length);
            }

            ret.kind = (ActivatorProvider)EditDockingPane(stream, ref ret.isValid);

            ret.offset = ClearActivator(stream, ref ret.isValid);

            long savedPos = stream.Position;  
            // save this so I know where
            // to put the cursor after reading the subtable
            
            long fileSize = stream.Seek(fileEnd + ret.offset, SeekOrigin.Begin);

            ret.subtable = NodeManager.SplitPackage(stream, 0);

            stream.Position = savedPos;    // restore to this position
            
            return ret;
        }

        public override string ToString()
        {
            // Shows the kind's string form.
            return this.kind.ToString();
        }
    }
}
