using System;

namespace MivaFen.Inspector
{
    internal class WindowEventArgs : TemplateCollection
    {
        internal WindowEventArgs(BitmapStream bitmap)
            : base(bitmap)
        {
            // Length is packed rows at one bit per pixel, each rounded up to whole bytes; 10
            // pixels wide by 4 high gives 2 * 4 = 8 bytes.
            this.activeMessage = ((bitmap.SelectIcon + 8 - 1) / 8 * bitmap.SaveDevice);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (this.activeMessage == 0L || this.lastPropStore == this.activeMessage)
            {
                return 0;
            }

            int n = (int)Math.Min(this.activeMessage - this.lastPropStore, count);
            var src = this.managerInitialized as BitmapStream;
            // TestOutline is treated as one flat array here, so the position indexes it directly.
            Array.Copy(src.TestOutline, (int)this.lastPropStore, buffer, offset, n);
            this.lastPropStore += n;
            return n;
        }
    }


    internal class ComponentCollection : TemplateCollection
    {
        private int rowLength;
        internal ComponentCollection(StreamType matrix)
            : base(matrix)
        {
            // Stream length is one bit per pixel, each row rounded up to whole bytes.
            // CloneMenuItem must be set to that row length before Read.
            this.activeMessage = ((matrix.SelectIcon + 8 - 1) / 8 * matrix.SaveDevice);
        }

        internal int CloneMenuItem
        {
            get
            {
                return this.rowLength;
            }
            set
            {
                this.rowLength = value;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (this.activeMessage == 0L || this.lastPropStore == this.activeMessage)
            {
                return 0;
            }

            int len = (int)Math.Min(this.activeMessage - this.lastPropStore, count);
            var src = this.managerInitialized as StreamType;
            var matrix = src.TestOutline;
            // Splits the flat position into a row index and an offset inside that row.
            int i = (int)(this.lastPropStore / this.rowLength), o = (int)(this.lastPropStore % this.rowLength);
            this.lastPropStore += len;
            int r = len;
            while (r > 0)
            {
                int x = Math.Min(r, this.rowLength - o);
                Array.Copy(matrix[i], o, buffer, offset, x);
                // After the first row the offset is zero, so later steps subtract a full row
                // length; the loop ends once the remainder drops to zero or below.
                r -= this.rowLength - o;
                ++i;
                o = 0;
                offset += x;
            }

            return len;
        }
    }
}
