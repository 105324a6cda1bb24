/*
 * Holds per-item state for reading. A number, source stream, security handler and flag are fixed
 * at construction, while a formatter, an offsets table and a position are set by callers later.
 * Nothing here reads the stream; the class only carries these values between other code.
 */
using System;
using System.IO;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Standards;

namespace MivaFen.Xamarin.iOS
{
    internal class MemoryInvoker
    {
        internal MemoryInvoker(int number, Stream stream, Core.Security.PdfSecurityHandler securityHandler, bool flag)
        {
            this.number = number;
            this.stream = stream;
            this.flag = flag;
            this.securityHandler = securityHandler;
        }

        internal PdfStandardFormatter LoadDialog
        {
            get { return this.formatter; }
            set { this.formatter = value; }
        }


        internal int FindClient
        {
            get { return this.number; }
        }


        internal Stream OpenAddin
        {
            get { return this.stream; }
        }


        internal Core.Security.PdfSecurityHandler EnableForm
        {
            get { return this.securityHandler; }
            set { this.securityHandler = value; }
        }


        /// <summary>
        /// Null until it is assigned or until NavigateEditor first runs.
        /// </summary>
        internal long[] NavigateNode
        {
            get { return this.offsets; }
            set { this.offsets = value; }
        }


        internal long CheckActivator
        {
            get { return this.position; }
            set { this.position = value; }
        }


        internal bool ReduceMenu
        {
            get { return this.flag; }
        }

        /// <summary>
        /// Grows or shrinks the offsets table to lastIndex + 1 entries and keeps the existing
        /// values that fit. A null table becomes a new zeroed array, so lastIndex 4 gives five
        /// slots.
        /// </summary>
        internal void NavigateEditor(long lastIndex)
        {
            Array.Resize(ref this.offsets, (int)(lastIndex + 1));
        }


        private PdfStandardFormatter formatter;


        private int number;
        private Stream stream;
        private Core.Security.PdfSecurityHandler securityHandler;
        private bool flag;


        private long[] offsets;


        private long position;
    }
}
