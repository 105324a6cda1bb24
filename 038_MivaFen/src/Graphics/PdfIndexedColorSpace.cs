/*
 * Models a PDF indexed colour space, the array [/Indexed base hival lookup], on top of a
 * PdfCosArray that stays the storage: the properties read and write its elements 1 to 3 directly.
 * A colour here is a single index into the lookup table. Init expands that table once into two
 * caches: an RGB byte table used by ConvertToRgb, and a table of doubles in the base space (or its
 * alternate space) used by AllocateReference. CreateFromCosColorSpace builds an instance from a
 * parsed array and resolves the base space through a shared cache. The base space must be set
 * before any table property is read.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Graphics
{
    public class PdfIndexedColorSpace : PdfColorSpace
    {
        #region Internal Constructors

        /// <summary>
        /// Leaves m_baseColorSpace and type unset; CreateFromCosColorSpace passes null here and
        /// then fills in the array, the base space and the type itself.
        /// </summary>
        internal PdfIndexedColorSpace(PdfCosArray cosColorSpace)
            : base(cosColorSpace)
        {
        }

        #endregion

        #region Public Constructors

        public PdfIndexedColorSpace()
            : base(new PdfCosArray())
        {
            // Elements are added in the order the array layout needs: name, base space, hival,
            // lookup table. The starting values give one colour (hival 0) in RGB, whose 3-byte
            // table is all zero.
            COSColorSpace.Add(PdfNames.Indexed);
            m_baseColorSpace = PdfRgbColorSpace.Instance;
            COSColorSpace.Add(m_baseColorSpace.COSColorSpaceObject);
            COSColorSpace.Add(new PdfCosNumber(0));
            PdfCosStream colorTable = new PdfCosStream();
            colorTable.Stream = new byte[3];
            COSColorSpace.Add(colorTable);
            type = PdfColorSpaceType.Indexed;
        }

        #endregion

        #region Internal Properties

        internal PdfCosArray COSColorSpace
        {
            // Null if the underlying object is not an array.
            get { return COSColorSpaceObject as PdfCosArray; }
        }

        #endregion

        #region Public Properties

        public PdfColorSpace BaseColorSpace 
        {
            get { return m_baseColorSpace; }
            set 
            {
                if (value == null)
                {
                    throw new ArgumentNullException(LocalizationManager.GetString("ERROR_NOTSET"), LocalizationManager.GetString("ERROR_NOTSET_MESSAGE"));
                }

                // Only element 1 is replaced. Hival and the lookup bytes stay as they are, so the
                // table length can stop matching ColorCount times the new component count; the
                // ColorTable getter pads a short table.
                m_baseColorSpace = value;
                COSColorSpace[1] = m_baseColorSpace.COSColorSpaceObject;
            }
        }

        public int ColorCount
        {
            get
            {
                // hival is limited to the range 0..255 by the PDF specification
                int hival = COSColorSpace.GetInt32(2);
                // Out-of-range stored values are clamped rather than rejected: a hival of -3 gives
                // 1 colour, and 300 gives 256.
                if (hival < 0)
                {
                    hival = 0;
                }
                else if (hival > 255)
                {
                    hival = 255;
                }
                return hival + 1;
            }
            set 
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(LocalizationManager.GetString("ERROR_OUTSIDERANGE"), LocalizationManager.GetString("ERROR_OUTSIDERANGE_MESSAGE"));
                }
                // Stored as hival = value - 1, so 256 colours are written as 255. Values above 256
                // are written unchanged and read back clamped to 256.
                COSColorSpace[2] = new PdfCosNumber(value - 1); 
            }
        }

        public byte[] ColorTable
        {
            get
            {
                // The lookup table may be a stream, which is decoded before use, or a string; any
                // other element yields no table.
                byte[] tbl = null;
                PdfCosStream stream = COSColorSpace[3] as PdfCosStream;
                if (stream != null)
                {
                    tbl = (stream.DecodedStream as PdfBlockStream).ToArray();
                }
                else
                {
                    // A string table is obtained through RemoveElement(3) and its binary value is
                    // used.
                    PdfCosString str = COSColorSpace.RemoveElement(3) as PdfCosString;
                    if (str != null)
                    {
                        tbl = str.BinaryValue;
                    }
                }

                // Expected size is one byte per component per colour. Example: an RGB base with
                // hival 1 gives 2 × 3 = 6 bytes.
                int fullLength = ColorCount * m_baseColorSpace.ColorComponentCount;

                // A shorter or missing table is padded to that size with 255 bytes, so every index
                // up to hival can be read; a longer table is returned unchanged. Example: 4 bytes
                // present and 6 expected gives bytes 4 and 5 set to 255.
                if (tbl == null || tbl.Length < fullLength)
                {
                    byte[] tmp = new byte[fullLength];

                    if (tbl == null)
                    {
                        for (int i = 0; i < tmp.Length; i++)
                        {
                            tmp[i] = Byte.MaxValue;
                        }
                    }
                    else
                    {
                        Buffer.BlockCopy(tbl, 0, tmp, 0, tbl.Length);
                        for (int i = tbl.Length; i < tmp.Length; i++)
                        {
                            tmp[i] = Byte.MaxValue;
                        }
                    }
                     
                    tbl = tmp;
                }

                return tbl;
            }
            set 
            {
                if (value == null)
                {
                    throw new ArgumentNullException(LocalizationManager.GetString("ERROR_NULLVALUE"), LocalizationManager.GetString("ERROR_NULLVALUE_MESSAGE")); 
                }
            
                PdfCosStream stream = COSColorSpace[3] as PdfCosStream;
                if (stream != null)
                {
                    // The Filter entry is cleared because the bytes written next are not encoded;
                    // a filter left in place would be applied to plain data.
                    stream[PdfNames.Filter] = null;
                    stream.Stream = value;
                }
                else
                {
                    // If element 3 is neither a stream nor a string, the value is dropped without
                    // error. The length is not checked against ColorCount here.
                    PdfCosString str = COSColorSpace[3] as PdfCosString;
                    if (str != null)
                    {
                        str.BinaryValue = value;
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] RgbColorTable
        {
            // Null until Init runs; after that it holds three bytes per colour.
            get { return m_rgbColorTable; }
        }

        public override int ColorComponentCount
        {
            // A colour in this space has one component, the index.
            get { return 1; }
        }

        #endregion

        #region Internal Properties

        internal double[] DevColorTable
        {
            // Null until Init runs; after that it holds base-space or alternate-space values
            // scaled to 0..1.
            get { return m_devColorTable; }
        }

        internal override PdfColorSpaceType AllocateResource
        {
            // Delegates to the base space.
            get { return m_baseColorSpace.AllocateResource; }
        }

        #endregion
        
        #region Public Methods

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Init()
        {
            // Each cache is built only while it is null, so both reflect the colour table and base
            // space as they stood at the first call. Later changes through ColorTable or
            // BaseColorSpace are not picked up.
            if (m_rgbColorTable == null)
            {
                switch (m_baseColorSpace.Type)
                {
                    // RGB bases use the lookup bytes directly as RGB triples.
                    case PdfColorSpaceType.Rgb:
                    case PdfColorSpaceType.CalRgb:
                        {
                            m_rgbColorTable = this.ColorTable;
                        }
                        break;
                    // Gray bases copy each byte into all three channels: byte 0x40 becomes 0x40,
                    // 0x40, 0x40.
                    case PdfColorSpaceType.Gray:
                    case PdfColorSpaceType.CalGray:
                        {
                            byte[] tbl = this.ColorTable;
                            m_rgbColorTable = new byte[3 * tbl.Length];

                            for (int i = 0; i < tbl.Length; i++)
                            {
                                m_rgbColorTable[3 * i] = tbl[i];
                                m_rgbColorTable[3 * i + 1] = tbl[i];
                                m_rgbColorTable[3 * i + 2] = tbl[i];
                            }
                        }
                        break;
                    default:
                        {
                            // Other bases scale each colour's component bytes to 0..1 (byte 255
                            // gives 1.0) and let the base space convert them to RGB at slot i × 3.
                            int count = this.ColorCount;
                            m_rgbColorTable = new byte[3 * count];
                            byte[] indxTbl = this.ColorTable;
                            int compCount = m_baseColorSpace.ColorComponentCount;
                            double[] colors = new double[compCount];

                            for (int i = 0; i < count; i++)
                            {
                                for (int j = 0; j < compCount; j++)
                                {
                                    colors[j] = (double)indxTbl[i * compCount + j] / 255;
                                }

                                m_baseColorSpace.ConvertToRgb(colors, 0, m_rgbColorTable, i * 3);                                
                            }                            
                        }
                        break;
                }
            }

            if (m_devColorTable == null)
            {
                switch (m_baseColorSpace.Type)
                {
                    case PdfColorSpaceType.Rgb:
                    case PdfColorSpaceType.CalRgb:
                        {
                            // Sets m_rgbColorTable to the same lookup bytes that the first switch
                            // uses for RGB bases, then scales each byte to 0..1.
                            m_rgbColorTable = this.ColorTable;
                            m_devColorTable = new double[m_rgbColorTable.Length];
                            for (int i = 0; i < m_rgbColorTable.Length; i++)
                            {
                                m_devColorTable[i] = (double)m_rgbColorTable[i] / 255;
                            }
                        }
                        break;
                    case PdfColorSpaceType.Gray:
                    case PdfColorSpaceType.CalGray:
                        {
                            // Gray bases give one double per colour.
                            byte[] indxTbl = this.ColorTable;
                            m_devColorTable = new double[indxTbl.Length];

                            for (int i = 0; i < indxTbl.Length; i++)
                            {
                                m_devColorTable[i] = (double)indxTbl[i] / 255;
                            }
                        }
                        break;
                    case PdfColorSpaceType.DeviceN:
                        {
                            // DeviceN converts each colour through AllocateReference into its
                            // alternate space, so each slot has the alternate's component count.
                            // Example: 2 inks with a CMYK alternate and 4 colours give 4 × 4 = 16
                            // doubles, reading 2 bytes per colour.
                            int count = this.ColorCount;
                            byte[] indxTbl = this.ColorTable;
                            int compCount = (m_baseColorSpace as PdfDeviceNColorSpace).AlternateColorSpace.ColorComponentCount;
                            int cmpCount = m_baseColorSpace.ColorComponentCount;
                            double[] colors = new double[cmpCount];
                            
                            m_devColorTable = new double[compCount * count];

                            for (int i = 0; i < count; i++)
                            {
                                for (int j = 0; j < cmpCount; j++)
                                {
                                    colors[j] = (double)indxTbl[i * cmpCount + j] / 255;
                                }

                                m_baseColorSpace.AllocateReference(colors, 0, m_devColorTable, i * compCount);
                            }
                        }
                        break;
                    case PdfColorSpaceType.Cmyk:
                    default:
                        {
                            // Other bases, Separation included, work the same way. A Separation
                            // base reads one byte per colour but writes its alternate's component
                            // count; every other base writes as many values as it reads.
                            int count = this.ColorCount;
                            byte[] indxTbl = this.ColorTable;
                            int cmpCount = m_baseColorSpace.ColorComponentCount;
                            double[] colors = new double[cmpCount];
                            int compCount = cmpCount;

                            PdfSeparationColorSpace separation = m_baseColorSpace as PdfSeparationColorSpace;
                            if (separation != null)
                            {
                                compCount = separation.AlternateColorSpace.ColorComponentCount;
                            }

                            m_devColorTable = new double[compCount * count];

                            for (int i = 0; i < count; i++)
                            {
                                for (int j = 0; j < cmpCount; j++)
                                {
                                    colors[j] = (double)indxTbl[i * cmpCount + j] / 255;
                                }

                                m_baseColorSpace.AllocateReference(colors, 0, m_devColorTable, i * compCount);
                            }
                        }
                        break;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
            if (m_rgbColorTable == null)
            {
                // Init also fills m_devColorTable if that is still null.
                Init();
            }

            // The index is truncated to an integer and scaled to a byte offset. The range test
            // requires a full triple: with 4 colours the table has 12 bytes, so index 3 gives
            // offset 9 (accepted) and index 4 gives 12 (rejected). A rejected index leaves rgb
            // unchanged.
            int index = 3 * (int)color[colorOffset];

            if (index >= 0 && index < m_rgbColorTable.Length - 2)
            {
                rgb[rgbOffset] = m_rgbColorTable[index];
                rgb[rgbOffset + 1] = m_rgbColorTable[index + 1];
                rgb[rgbOffset + 2] = m_rgbColorTable[index + 2];
            }
        }

        #endregion

        #region Internal Methods

        internal override void AllocateReference(double[] colors, int offset, double[] clrs, int off)
        {
            // Reads from m_devColorTable, which Init fills, using the base space's component count
            // as the stride. Example: with an RGB base, index 2 copies doubles 6, 7 and 8.
            int colorIndex = (int)colors[offset];
            int count = m_baseColorSpace.ColorComponentCount;

            for (int i = 0; i < count; i++)
            {
                clrs[off + i] = m_devColorTable[count * colorIndex + i];
            }
        }

        internal override PdfColor CreateColor(double[] colors)
        {
            PdfIndexedColor clr = new PdfIndexedColor(this);
            // The index is truncated from the first value, so 3.9 gives 3.
            clr.ColorIndex = (int)colors[0];
            return clr;
        }

        internal static PdfIndexedColorSpace CreateFromCosColorSpace(PdfCosArray cosObj, int level, Dictionary<PdfCosObject, PdfColorSpace> chache)
        {
            // The instance goes into the cache before its base is resolved, so a base that refers
            // back to this array finds this instance instead of being built again.
            PdfIndexedColorSpace colSpace = new PdfIndexedColorSpace(null);
            colSpace.COSColorSpaceObject = cosObj;
            chache[cosObj] = colSpace;
            // Element 1 holds the base space. A cached instance is reused; otherwise the base is
            // built with the same level and cache.
            PdfCosObject tmp = colSpace.COSColorSpace.RemoveElement(1);
            if (chache.ContainsKey(tmp))
            {
                colSpace.m_baseColorSpace = chache[tmp];
            }
            else
            {
                colSpace.m_baseColorSpace = PdfColorSpace.CreateFromCosColorSpaceRecursive(tmp, level, chache);
            }
            
            // An ICC base is replaced by the matching device singleton when its alternate is Gray,
            // RGB or CMYK; any other alternate keeps the ICC space.
            PdfIccColorSpace iccColorSpace = colSpace.m_baseColorSpace as PdfIccColorSpace;
            if (iccColorSpace != null)
            {
                switch (iccColorSpace.AlternateColorSpace.Type)
                {
                    case PdfColorSpaceType.Gray:
                        colSpace.m_baseColorSpace = PdfGrayColorSpace.Instance;
                        break;
                    case PdfColorSpaceType.Rgb:
                        colSpace.m_baseColorSpace = PdfRgbColorSpace.Instance;
                        break;
                    case PdfColorSpaceType.Cmyk:
                        colSpace.m_baseColorSpace = PdfCmykColorSpace.Instance;
                        break;
                }
            }

            colSpace.type = PdfColorSpaceType.Indexed;
            return colSpace;
        }
        #endregion

        #region Private Fields

        /// <summary>
        /// Set by the public constructor or by CreateFromCosColorSpace; Init and every table
        /// property depend on it.
        /// </summary>
        private PdfColorSpace m_baseColorSpace;
        /// <summary>
        /// Built lazily by Init and then kept.
        /// </summary>
        private byte[] m_rgbColorTable;
        private double[] m_devColorTable = null;

        #endregion
    }
}
