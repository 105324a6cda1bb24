/*
 * Holds per-instance state: a matrix, a four-number array, a one-slot encoding-record array, and a
 * map from slot index to decoded PDF stream. CleanTemplate fills that map from a PDF dictionary,
 * so ToggleReference returns null for an index until CleanTemplate has run and found a stream for
 * it.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ToolbarContext : EditorHelper
    {
        internal ToolbarContext()
        {
            this.managerList = ActivatorType.lastCategory;
            this.nodeHeader = new PdfMatrix();
            // Starts as 0, 0, 1, 1. The LoadCondition setter replaces the array reference, not its
            // contents.
            this.messageCount = new double[] { 0.000, 0.000, 1.000, 1.000 };
            this.querySet = new Dictionary<int, MivaFen.Core.PdfStream>();
            // One slot, left null by this constructor. NavigateEmulator hands out this same array.
            this.manager = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
        }
        internal PdfMatrix ClearActivity
        {
            get
            {
                return this.nodeHeader;
            }
            set
            {
                this.nodeHeader = value;
            }
        }
        internal double[] LoadCondition
        {
            get
            {
                return this.messageCount;
            }
            set
            {
                this.messageCount = value;
            }
        }
        internal override OtfEncodingRecordTable[] NavigateEmulator
        {
            get
            {
                return this.manager;
            }
        }
        private Dictionary<int, MivaFen.Core.PdfStream> querySet;
        private PdfMatrix nodeHeader;
        private double[] messageCount;
        private OtfEncodingRecordTable[] manager;
        /// <summary>
        /// Returns null when no stream was stored under this index, instead of throwing for a
        /// missing key.
        /// </summary>
        internal MivaFen.Core.PdfStream ToggleReference(Int32 userDataAvailable)
        {
            MivaFen.Core.PdfStream stream = null;
            if (this.querySet.ContainsKey(userDataAvailable))
            {
                stream = this.querySet[userDataAvailable];
            }
            return stream;
        }
        /// <summary>
        /// Code 0xF000 is mapped to 0, and every other value passes through unchanged.
        /// </summary>
        internal override Int32 ExitTextFile(Int32 userDataAvailable)
        {
            if (userDataAvailable == 0xF000)
            {
                userDataAvailable = 0;
            }
            return userDataAvailable;
        }
        protected override GlyphDefinition PrintProject(Int32 userDataAvailable, Double childUrl)
        {
            return null;
        }
        /// <summary>
        /// Returns -1 for any name, including null.
        /// </summary>
        internal override Int32 AttachMethod(string userDataAvailable)
        {
            return -1;
        }
        /// <summary>
        /// Each non-null entry of lastWindow is looked up under a key built from
        /// StubStream.ResolveQueue(1) plus that entry. Only values that are PdfCosStream are
        /// stored, keyed by array position, overwriting any earlier stream there. Entries stored
        /// earlier are kept when a later call finds nothing.
        /// </summary>
        internal void CleanTemplate(PdfCosDictionary userDataAvailable)
        {
            for (var index = 0; index < this.lastWindow.Length; index++)
            {
                if (this.lastWindow[index] != null)
                {
                    var cosStream = userDataAvailable[StubStream.ResolveQueue(1) + lastWindow[index]] as PdfCosStream;
                    if (cosStream != null)
                    {
                        this.querySet[index] = cosStream.DecodedStream;
                    }
                }
            }
        }
    }
}
