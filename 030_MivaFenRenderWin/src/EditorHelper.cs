/*
 * Keeps per-font rendering state for the Windows renderer: a font matrix, a bounding box that
 * starts as 0,0,1,1, a one-slot encoding-record array and a cache of decoded streams keyed by
 * index. RemoveBitmap fills the cache from a COS dictionary. CopyProject reads it back and returns
 * null for indices never filled. Name lookup always returns -1, and FreeOptions builds no glyph.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Win
{
    internal class EditorHelper : TreeNodeContext
    {
        /// <summary>
        /// Decoded streams keyed by userData index; only RemoveBitmap writes entries.
        /// </summary>
        Dictionary<int, PdfStream> _Cache;
        PdfMatrix _FontMatrix;
        double[] _BoundingBox;
        OtfEncodingRecordTable[] _EncodingRecords;

        internal EditorHelper()
        {
            currentReason = VectorStack.handlerHandle;
            _FontMatrix = new PdfMatrix();
            _BoundingBox = new double[] { 0, 0, 1, 1 };
            _Cache = new Dictionary<int, PdfStream>();
            // UnregisterOutline returns this one-element array itself.
            _EncodingRecords = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix ListServer
        {
            get { return _FontMatrix; }
            set { _FontMatrix = value; }
        }

        internal double[] RemoveDisk
        {
            get { return _BoundingBox; }
            set { _BoundingBox = value; }
        }

        internal override OtfEncodingRecordTable[] UnregisterOutline
        {
            get { return _EncodingRecords; }
        }

        internal PdfStream CopyProject(int index)
        {
            PdfStream gsubrsCopy = null;
            if (_Cache.ContainsKey(index))
            {
                gsubrsCopy = _Cache[index];
            }

            return gsubrsCopy;
        }

        /// <summary>
        /// Maps glyph id 0xf000 to 0 and returns every other id unchanged.
        /// </summary>
        internal override int ExitAction(int gid)
        {
            if (gid == 0xf000)
                gid = 0;
            return gid;
        }

        protected override GlyphDefinition FreeOptions(int gid, double xoffset, ExtensibleGraphicPath path)
        {
            return null;
        }

        internal override int JoinFile(string name)
        {
            return -1;
        }

        /// <summary>
        /// For each non-null userData entry, the key is a decoded prefix followed by that entry. A
        /// matching PdfCosStream has its DecodedStream cached at the same index, replacing any
        /// earlier entry. Entries with no such stream leave the cache as it was.
        /// </summary>
        internal void RemoveBitmap(PdfCosDictionary dict)
        {
            for (int i = 0; i < userData.Length; i++)
            {
                if (userData[i] != null)
                {
                    PdfCosStream stream = dict[ProjectEventArgs.ConnectActivity(42022) + userData[i]] as PdfCosStream;
                    if (stream != null)
                    {
                        _Cache[i] = stream.DecodedStream;
                    }
                }
            }
        }
    }
}
