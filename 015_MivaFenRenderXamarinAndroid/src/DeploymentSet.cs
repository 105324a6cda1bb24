/*
 * Keeps per-font resources for a QueueCollection subclass: a matrix and a four-value array exposed
 * as settable properties, a one-slot encoding table array, and a map from slot index to decoded
 * PDF stream. CopyActivator can only return a stream after ExitDeployment has filled the map from
 * the names in the inherited versionSet array. The glyph, name-lookup and code-mapping overrides
 * return fixed or pass-through values.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Information;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Text;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DeploymentSet : QueueCollection
    {
        private Dictionary<int, PdfStream> rootHandler;
        private PdfMatrix windowSet;
        private double[] sessionSet;
        private OtfEncodingRecordTable[] nextManager;

        internal DeploymentSet()
        {
            nameDisposed = ClientResolver.containerDisposed;
            windowSet = new PdfMatrix();
            // Starts as 0, 0, 1, 1; the setter below swaps the whole array reference rather than
            // copying values into it.
            sessionSet = new double[] { 0, 0, 1, 1 };
            rootHandler = new Dictionary<int, PdfStream>();
            nextManager = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix JoinStore
        {
            get
            {
                return windowSet;
            }

            set
            {
                windowSet = value;
            }
        }

        internal double[] DisableBuilder
        {
            get
            {
                return sessionSet;
            }

            set
            {
                sessionSet = value;
            }
        }

        internal override OtfEncodingRecordTable[] UncheckPartition
        {
            get
            {
                return nextManager;
            }
        }

        /// <summary>
        /// Checks the key first so an index that ExitDeployment never stored yields null instead of
        /// a KeyNotFoundException.
        /// </summary>
        internal PdfStream CopyActivator(int lockHeader)
        {
            PdfStream type1FontFile = null;
            if (rootHandler.ContainsKey(lockHeader))
            {
                type1FontFile = rootHandler[lockHeader];
            }

            return type1FontFile;
        }

        /// <summary>
        /// Only 0xf000 is remapped, to 0; any other code, such as 0xf041, is returned unchanged.
        /// </summary>
        internal override int QuoteOptions(int lockHeader)
        {
            if (lockHeader == 0xf000)
            {
                lockHeader = 0x0000;
            }

            return lockHeader;
        }

        protected override GlyphDefinition SelectPage(int lockHeader, double lastVariable, ExtensibleGraphicPath activeSession)
        {
            return null;
        }

        internal override int DisposeBuilder(string lockHeader)
        {
            int result = -1;

            return result;
        }

        /// <summary>
        /// Each position i in versionSet becomes the map key; null names, and lookups that are
        /// absent or not a PdfCosStream, leave that index unset, while repeated calls overwrite
        /// existing entries.
        /// </summary>
        internal void ExitDeployment(PdfCosDictionary lockHeader)
        {
            for (var i = 0; i < versionSet.Length; i++)
            {
                if (versionSet[i] != null)
                {
                    var fontFile = lockHeader[ClientSettings.UnregisterIcon(1) + versionSet[i]] as PdfCosStream;
                    if (fontFile != null)
                    {
                        rootHandler[i] = fontFile.DecodedStream;
                    }
                }
            }
        }
    }
}
