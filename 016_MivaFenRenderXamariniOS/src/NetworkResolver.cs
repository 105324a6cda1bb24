/*
 * Keeps decoded streams gathered from a COS dictionary, indexed by slot, along with a matrix and a
 * four-number vector that callers may read or replace. CopyTreeNode fills the map using the
 * inherited timerHeader names, and CopyPartition reads it back, so lookups give null until
 * CopyTreeNode has run. Name lookup and glyph building return fixed answers, and the encoding
 * table array has one slot that stays null.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    class NetworkResolver : PaneService
    {

        /// <summary>
        /// Keyed by timerHeader index rather than by name; later CopyTreeNode calls overwrite an
        /// index but never remove one.
        /// </summary>
        Dictionary<int, PdfStream> userDataInitialized;
        PdfMatrix nextLock;
        double[] logAvailable;
        OtfEncodingRecordTable[] versionInstance;

        internal NetworkResolver()
        {
            this.urlEnabled = StubList.managerPosition;
            this.nextLock = new PdfMatrix();
            this.logAvailable = new double[] { 0, 0, 1, 1 };
            this.userDataInitialized = new Dictionary<int, PdfStream>();
            this.versionInstance = new OtfEncodingRecordTable[1];

        }

        internal PdfMatrix JoinBuilder
        {
            get
            {
                return this.nextLock;
            }
            set
            {
                this.nextLock = value;
            }
        }

        internal Double[] ReplaceVector
        {
            get
            {
                return this.logAvailable;
            }
            set
            {
                this.logAvailable = value;
            }
        }

        internal override OtfEncodingRecordTable[] SelectComponent
        {
            get
            {
                return versionInstance;
            }
        }

        internal PdfStream CopyPartition(int wrapperMap)
        {
            PdfStream result = null;

            if (this.userDataInitialized.ContainsKey(wrapperMap))
            {
                result = userDataInitialized[wrapperMap];
            }

            return result;
        }


        internal override int SavePane(int wrapperMap)
        {
            // 0xF000 (61440) becomes 0; 0xF001 and every other value are returned unchanged.
            if (wrapperMap == 0xF000)
            {
                wrapperMap = 0;
            }

            return wrapperMap;
        }

        internal override int NavigateConnection(string wrapperMap)
        {
            return -1;
        }

        internal void CopyTreeNode(PdfCosDictionary wrapperMap)
        {
            // Null names are skipped, and an entry that is not a PdfCosStream leaves its index
            // unchanged.
            for (int i = 0; i < this.timerHeader.Length; i++)
            {
                if (this.timerHeader[i] != null)
                {
                    // The key is a fixed prefix followed by the slot's name.
                    var tmpWrapper = wrapperMap[SymbolLoader.DisableDevice(1) + this.timerHeader[i]] as PdfCosStream;

                    if (tmpWrapper != null)
                    {
                        this.userDataInitialized[i] = tmpWrapper.DecodedStream;
                    }
                }
            }
        }

        protected override GlyphDefinition DisconnectForm(int wrapperMap, double rootLog, ExtensibleGraphicPath nextPath)
        {
            return null;
        }
    }
}
