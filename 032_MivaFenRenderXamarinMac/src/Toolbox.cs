/*
 * Keeps a table of decoded PDF streams keyed by integer slot. AllocateResource fills the table
 * from a PDF dictionary and DisconnectView reads it back. The class also exposes a matrix and a
 * four-value array as properties.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class Toolbox : NodeTable
    {
        Dictionary<int, PdfStream> firstManager;
        private Graphics.PdfMatrix uriSet;
        private double[] keywordsMap;

        private OtfEncodingRecordTable[] lockAvailable;

        internal Toolbox()
            : base()
        {
            activeOptions = DiskCollection.messageEnabled;
            uriSet = new MivaFen.Graphics.PdfMatrix();
            keywordsMap = new double[] { 0, 0, 1, 1 };
            this.firstManager = new Dictionary<int, PdfStream>();
            // Starts as one null entry, which is what ToggleOutline returns.
            lockAvailable = new OtfEncodingRecordTable[1];
        }

        internal Graphics.PdfMatrix FormatProject
        {
            get { return uriSet; }
            set { uriSet = value; }
        }

        internal double[] BatchBuildTreeNode
        {
            get { return keywordsMap; }
            set { keywordsMap = value; }
        }

        internal override OtfEncodingRecordTable[] ToggleOutline
        {
            get { return lockAvailable; }
        }

        /// <summary>
        /// Returns the stream stored for the slot, or null when AllocateResource stored none for
        /// it.
        /// </summary>
        internal PdfStream DisconnectView(int activeWindow)
        {
            PdfStream stream = null;
            if (this.firstManager.ContainsKey(activeWindow))
            {
                stream = this.firstManager[activeWindow];
            }
            return stream;
        }

        internal override int DeployTemplate(int activeWindow)
        {
            // Only this one value is remapped to 0; every other code passes through unchanged.
            if (activeWindow == 61440)
                activeWindow = 0;
            return activeWindow;
        }

        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition CloneTeltanex(int activeWindow, double optionsAvailable)
        {
            return null;
        }

        /// <summary>
        /// Reports -1 for any name.
        /// </summary>
        internal override int EditDevice(string activeWindow)
        {
            return -1;
        }

        internal void AllocateResource(PdfCosDictionary activeWindow)
        {
            // Each non-null name in messageLength is looked up under the prefix from
            // PageConverter.PublishPlugin(1). Only stream values are kept, stored under the name's
            // index. A new stream overwrites any earlier stream in that slot, and other slots stay
            // as they were.
            for (int i = 0; i < this.messageLength.Length; i++)
            {
                if (this.messageLength[i] != null)
                {
                    PdfCosStream stream = activeWindow[PageConverter.PublishPlugin(1) + this.messageLength[i]] as PdfCosStream;
                    if (stream != null)
                    {
                        this.firstManager[i] = stream.DecodedStream;
                    }
                }
            }
        }
    }
}
