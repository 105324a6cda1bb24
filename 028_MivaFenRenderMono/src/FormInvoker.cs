/*
 * Maps character codes to decoded content streams taken from a dictionary. DeploySolution resolves
 * each non-null lastHandler entry and stores its stream under that entry's index, and ToggleClient
 * later hands the stream back by code. The glyph-outline and name lookups inherited from
 * MemoryService are stubbed to return null and -1, and the bounds default to the box 0,0 to 1,1.
 */
namespace MivaFen.Render.Mono
{
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    internal class FormInvoker : MemoryService
    {
        private Dictionary<int, PdfStream> charProcs;
        private PdfMatrix fontMatrix;
        private double[] fontBounds;
        private OtfEncodingRecordTable[] encodingTables;

        internal FormInvoker()
        {
            this.handlerInitialized = BuilderService.syncObjectEnabled;
            this.fontMatrix = new PdfMatrix();
            this.fontBounds = new double[4]
            {
                0, 
                0, 
                1, 
                1
            };
            this.charProcs = new Dictionary<int, PdfStream>();
            // A one-element array whose only entry is null, which PrintTeltanex returns as is.
            this.encodingTables = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix ResolveEmulator
        {
            get
            {
                return this.fontMatrix;
            }

            set
            {
                this.fontMatrix = value;
            }
        }

        internal double[] ExtractClient
        {
            get
            {
                return this.fontBounds;
            }

            set
            {
                this.fontBounds = value;
            }
        }

        internal override OtfEncodingRecordTable[] PrintTeltanex
        {
            get
            {
                return this.encodingTables;
            }
        }

        /// <summary>
        /// Returns null for a code with no stream, which is every code until DeploySolution has
        /// run.
        /// </summary>
        internal PdfStream ToggleClient(int charCode)
        {
            PdfStream stream = null;
            if (this.charProcs.ContainsKey(charCode))
            {
                stream = this.charProcs[charCode];
            }

            return stream;
        }

        /// <summary>
        /// Maps the code 61440 to 0 and returns every other code unchanged.
        /// </summary>
        internal override int DisposeForm(int code)
        {
            if (code == 61440)
            {
                code = 0;
            }

            return code;
        }

        protected override GlyphDefinition ShowPackage(
            int glyphIndex, 
            double size, 
            ExtensibleGraphicPath path)
        {
            return null;
        }

        internal override int EnableStore(string glyphName)
        {
            return -1;
        }

        /// <summary>
        /// The lastHandler index becomes the character-code key, so lastHandler must be filled
        /// before this call. An entry resolving to anything but a PdfCosStream is skipped, and a
        /// repeated call overwrites keys it finds again.
        /// </summary>
        internal void DeploySolution(PdfCosDictionary charProcsDictionary)
        {
            for (int index = 0; index < this.lastHandler.Length; index++)
            {
                if (this.lastHandler[index] != null)
                {
                    PdfCosStream stream = charProcsDictionary[FormContext.CleanServer(41059) + this.lastHandler[index]] as PdfCosStream;
                    if (stream != null)
                    {
                        this.charProcs[index] = stream.DecodedStream;
                    }
                }
            }
        }
    }
}
