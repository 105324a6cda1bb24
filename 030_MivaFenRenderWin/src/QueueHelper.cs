/*
 * Keeps per-font state for a FormDesigner subclass: a transform matrix, a four-number array that
 * starts as {0, 0, 1, 1}, a one-slot record table array exposed through EditView, and a map from
 * index to decoded stream. ResolveServer fills that map from a PdfCosDictionary using the names in
 * the inherited rootHandler array. TestBitmap reads the map back, so it returns null for every
 * index until ResolveServer has run.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System;
using System.Collections.Generic;
 
namespace MivaFen.Render.Win
{
    internal class QueueHelper : FormDesigner
    {
        /// <summary>
        /// Keyed by position in rootHandler. Only ResolveServer writes it and TestBitmap reads it.
        /// </summary>
        Dictionary<int, PdfStream> handlerHandle;

        PdfMatrix firstValues;
        double[] colorSet;

        OtfEncodingRecordTable[] currentOutput;

        internal QueueHelper()
        {
            this.parentUri = WindowResolver.activeFont;

            this.firstValues = new PdfMatrix();
            colorSet = new double[] { 0, 0, 1, 1 };

            this.handlerHandle = new Dictionary<int, PdfStream>();
            this.currentOutput = new OtfEncodingRecordTable[1];
        }
 
        internal PdfMatrix RemoveAssembly
        {
            get
            {
                return this.firstValues;
            }
            set
            {
                this.firstValues = value;
            }
        }

        internal double[] EditFile
        {
            get
            {
                return this.colorSet;
            }
            set
            {
                this.colorSet = value;
            }
        }
        internal override OtfEncodingRecordTable[] EditView
        {
            get
            {
                return this.currentOutput;
            }
        }
        internal PdfStream TestBitmap(Int32 localPath)
        {
            PdfStream previousWindow = null;

            if (this.handlerHandle.ContainsKey(localPath))
            {
                previousWindow = this.handlerHandle[localPath];
            }

            return previousWindow;
        }
 
        internal override Int32 InsertConnection(Int32 firstInstance)
        {
            // The value 61440 becomes 0; every other value is returned unchanged.
            if (firstInstance == 61440)
            {
                firstInstance = 0;
            }

            return firstInstance;
        }
 
        /// <summary>
        /// Ignores its arguments and always yields null.
        /// </summary>
        protected override GlyphDefinition ToggleReference(Int32 globalPath, Double categoryToken, ExtensibleGraphicPath parentUri)
        {
            return null;
        }

        /// <summary>
        /// Always gives -1, whatever name is passed.
        /// </summary>
        internal override Int32 UncheckStream(String categoryToken)
        {
            return -1;
        }
        internal void ResolveServer(PdfCosDictionary firstId)
        {
            // Null names are skipped. A name whose looked-up entry is missing or is not a
            // PdfCosStream leaves its index absent, so TestBitmap returns null for it. Calling
            // this again overwrites indices that already hold a stream.
            for (int releaseSettings = 0; releaseSettings < this.rootHandler.Length; releaseSettings++)
            {
                if (this.rootHandler[releaseSettings] != null)
                {
                    PdfCosStream memoryMap = firstId[MenuLayout.AllocateConnection(42022) + this.rootHandler[releaseSettings]] as PdfCosStream;

                    if (memoryMap != null)
                    {
                        this.handlerHandle[releaseSettings] = memoryMap.DecodedStream;
                    }
                }
            }
        }
    }
}
