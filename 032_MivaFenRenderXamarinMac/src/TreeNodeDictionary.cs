/*
 * Holds the font-level data for one font object: a matrix, a bounding rectangle, a one-slot cmap
 * table array, and a map from index to decoded streams. OrderPage fills that map from a COS
 * dictionary by looking up the inherited versionDisposed names. ClearTextFile reads it back. The
 * overrides give fixed answers: no glyph, no name lookup, and a single code mapping.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class TreeNodeDictionary : TextFileEditor

    {
        private PdfMatrix _matrix;
        private double[] _rectangle;
        private OtfEncodingRecordTable[] _tablesCMap;
        private Dictionary<int, Core.PdfStream> _type2Functions;

        internal TreeNodeDictionary()
        {
            sessionPosition = ClientSet.lockHeader;
            _matrix = new PdfMatrix();
            // Defaults to the unit square until a caller sets SearchPage.
            _rectangle = new double[] {0.0, 0.0, 1.0, 1.0};
            _type2Functions = new Dictionary<int, Core.PdfStream>();
            // One slot whose entry stays null unless set elsewhere.
            _tablesCMap = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix ExitVector
        {
            get { return _matrix; }
            set { _matrix = value; }
        }

        internal double[] SearchPage
        {
            get { return _rectangle; }
            set { _rectangle = value; }
        }

        internal override OtfEncodingRecordTable[] TestFunction
        {
            get { return _tablesCMap; }
        }

        /// <summary>
        /// Returns null for an index that OrderPage did not store.
        /// </summary>
        internal Core.PdfStream ClearTextFile(int index)
        {
            Core.PdfStream result = null;

            if (_type2Functions.ContainsKey(index))
            {
                result = _type2Functions[index];
            }

            return result;
        }

        /// <summary>
        /// Maps the code 0xF000 to 0; every other value is returned unchanged.
        /// </summary>
        internal override int PublishDrive(int value)
        {
            if (value == 0xF000)
            {
                value = 0;
            }

            return value;
        }

        protected override GlyphDefinition CheckAddin(int index, double width, ExtensibleGraphicPath graphics)
        {
            return null;
        }

        internal override int CheckActivator(string name)
        {
            return -1;
        }

        /// <summary>
        /// For each non-null name, looks up the key formed by the DetachQueue(1) prefix and the
        /// name. It stores the decoded stream under the same index only when the entry is a stream.
        /// Missing or non-stream entries leave that index unset.
        /// </summary>
        internal void OrderPage(PdfCosDictionary cosDictionary)
        {
            for (var i = 0; i < versionDisposed.Length; i++)
            {
                if (versionDisposed[i] != null)
                {
                    if (cosDictionary[Assistant.DetachQueue(1) + versionDisposed[i]] is PdfCosStream cosStream)
                    {
                        _type2Functions[i] = cosStream.DecodedStream;
                    }
                }
            }
        }
    }
}
