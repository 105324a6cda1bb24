using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Core.Cos;

using PdfNames = MivaFen.Core.PdfNames;
using MivaFen.Core;
using MivaFen.Imaging.Tiff;
using MivaFen.Core.Filters;

namespace MivaFen.NetCore
{
    internal class TemplateResolver
    {
        private bool syncObjectToken;
        private TiffCompressionCode optionsList;
        private PhotometricInterpretation lockToken;
        private int timerSet;
        private BinaryStreamReader wrapperToken;
        private Dictionary<TiffTag, TiffDirectoryEntry> windowToken;
        private uint[] sessionCollection;
        private uint[] nodeToken;
        private List<byte[]> previousColor;
        private List<byte[]> valuesInstance;
        private byte[] childMessage;
        private uint[] activeGenerator;
        private uint[] filterCollection;
        // Set once any strip has an alpha value below 255; the soft mask is kept only then.
        private bool alphaZero;

        /// <summary>
        /// Constructor - creates a new TIFF frame instance.
        /// </summary>
        internal TemplateResolver(BinaryStreamReader tiffDocument, bool forceIccCmyk)
        {
            this.wrapperToken = tiffDocument;
            this.syncObjectToken = forceIccCmyk;
            this.windowToken = new Dictionary<TiffTag, TiffDirectoryEntry>();
            this.previousColor = new List<byte[]>();
            this.valuesInstance = new List<byte[]>();
        }

        internal Dictionary<TiffTag, TiffDirectoryEntry> ConnectTemplate
        {
            get
            {
                return this.windowToken;
            }
        }

        internal List<byte[]> DetachCommand
        {
            get
            {
                return this.previousColor;
            }
        }

        internal List<byte[]> DisposeView
        {
            get
            {
                return this.valuesInstance;
            }
        }

        internal byte[] ExitTreeNode
        {
            get
            {
                return this.childMessage;
            }
            set
            {
                this.childMessage = value;
            }
        }

        internal uint[] BatchBuildMemory
        {
            get
            {
                return this.activeGenerator;
            }
            set
            {
                this.activeGenerator = value;
            }
        }

        internal uint[] ConnectQueue
        {
            get
            {
                return this.filterCollection;
            }
            set
            {
                this.filterCollection = value;
            }
        }

        internal int DisposeGroup
        {
            get
            {
                int result = -1;
                if (this.windowToken.ContainsKey(TiffTag.ImageWidth))
                {
                    result = (int)this.windowToken[TiffTag.ImageWidth].Value;
                }
                return result;
            }
        }

        internal int OrderDockingPane
        {
            get
            {
                int result = -1;
                if (this.windowToken.ContainsKey(TiffTag.ImageLength))
                {
                    result = (int)this.windowToken[TiffTag.ImageLength].Value;
                }
                return result;
            }
        }

        internal double ExtractSymbol
        {
            get
            {
                double result = 0;
                if (this.windowToken.ContainsKey(TiffTag.XResolution))
                {
                    result = (int)this.windowToken[TiffTag.XResolution].RationalValue;
                }
                return result;
            }
        }

        internal double EnableForm
        {
            get
            {
                double result = 0;
                if (this.windowToken.ContainsKey(TiffTag.YResolution))
                {
                    result = (int)this.windowToken[TiffTag.YResolution].RationalValue;
                }
                return result;
            }
        }

        internal int BuildCondition
        {
            get
            {
                int result = -1;
                if (this.windowToken.ContainsKey(TiffTag.TileWidth))
                {
                    result = (int)this.windowToken[TiffTag.TileWidth].Value;
                }
                return result;
            }
        }

        internal int SortMethod
        {
            get
            {
                int result = -1;
                if (this.windowToken.ContainsKey(TiffTag.TileLength))
                {
                    result = (int)this.windowToken[TiffTag.TileLength].Value;
                }
                return result;
            }
        }

        internal void FindDirectory()
        {
            if ((this.windowToken.ContainsKey(TiffTag.TileOffsets))
            && (this.windowToken.ContainsKey(TiffTag.TileByteCounts)))
            {
                this.GenerateStore();
                return;
            }
            if ((this.windowToken.ContainsKey(TiffTag.StripOffsets))
            && (this.windowToken.ContainsKey(TiffTag.StripByteCounts)))
            {
                this.ListLine();
                return;
            }
        }

        internal void GenerateStore()
        {

            if ((this.windowToken.ContainsKey(TiffTag.TileOffsets))
            && (this.windowToken.ContainsKey(TiffTag.TileByteCounts)))
            {
                TiffDirectoryEntry offsetArrayCountProperty = this.windowToken[TiffTag.TileOffsets];
                uint[] offsetsArray = new uint[offsetArrayCountProperty.Count];

                if (offsetsArray.Length == 1)
                {
                    offsetsArray[0] = offsetArrayCountProperty.Value;
                }
                else
                {
                    long position = this.wrapperToken.BaseStream.Seek(offsetArrayCountProperty.Value, SeekOrigin.Begin);

                    for (int i = 0; i < offsetsArray.Length; i++)
                    {
                        if (offsetArrayCountProperty.Type == DockingPaneEventArgs.lockToken)
                        {
                            offsetsArray[i] = this.wrapperToken.ReadUInt32();
                        }
                        else
                        {
                            offsetsArray[i] = this.wrapperToken.ReadUInt16();
                        }
                    }
                }

                TiffDirectoryEntry offsetArrayByteCounsProperty = this.windowToken[TiffTag.TileByteCounts];
                uint[] bytesCountsArray = new uint[offsetArrayByteCounsProperty.Count];

                if (bytesCountsArray.Length == 1)
                {
                    bytesCountsArray[0] = offsetArrayByteCounsProperty.Value;
                }
                else
                {
                    long position = this.wrapperToken.BaseStream.Seek(offsetArrayByteCounsProperty.Value, SeekOrigin.Begin);

                    for (int i = 0; i < bytesCountsArray.Length; i++)
                    {
                        if (offsetArrayByteCounsProperty.Type == DockingPaneEventArgs.lockToken)
                        {
                            bytesCountsArray[i] = this.wrapperToken.ReadUInt32();
                        }
                        else
                        {
                            bytesCountsArray[i] = this.wrapperToken.ReadUInt16();
                        }
                    }
                }

                if (bytesCountsArray.Length != offsetsArray.Length)
                {
                    return;
                }

                for (int i = 0; i < offsetsArray.Length; i++)
                {
                    long position = this.wrapperToken.BaseStream.Seek(offsetsArray[i], SeekOrigin.Begin);
                    if (bytesCountsArray[i] > int.MaxValue || bytesCountsArray[i] > this.wrapperToken.BaseStream.Length - position)
                    {
                        return;
                    }
                    byte[] rawdata = new byte[(int)bytesCountsArray[i]];
                    if (this.wrapperToken.BaseStream.Read(rawdata, 0, rawdata.Length) != rawdata.Length)
                    {
                        return;
                    }
                    this.valuesInstance.Add(rawdata);
                }
            }
        }

        private void UnregisterNode()
        {
            if ((this.windowToken.ContainsKey(TiffTag.StripOffsets))
            && (this.windowToken.ContainsKey(TiffTag.StripByteCounts)))
            {
                TiffDirectoryEntry offsetArrayCountProperty = this.windowToken[TiffTag.StripOffsets];
                this.sessionCollection = new uint[offsetArrayCountProperty.Count];

                if (this.sessionCollection.Length == 1)
                {
                    this.sessionCollection[0] = offsetArrayCountProperty.Value;
                }
                else if (!this.ReadInlineShorts(offsetArrayCountProperty, this.sessionCollection))
                {
                    long position = this.wrapperToken.BaseStream.Seek(offsetArrayCountProperty.Value, SeekOrigin.Begin);
                    for (int i = 0; i < this.sessionCollection.Length; i++)
                    {
                        if (offsetArrayCountProperty.Type == DockingPaneEventArgs.lockToken)
                        {
                            this.sessionCollection[i] = this.wrapperToken.ReadUInt32();
                        }
                        else
                        {
                            this.sessionCollection[i] = this.wrapperToken.ReadUInt16();
                        }
                    }
                }

                TiffDirectoryEntry offsetArrayByteCounsProperty = this.windowToken[TiffTag.StripByteCounts];
                this.nodeToken = new uint[offsetArrayByteCounsProperty.Count];
                if (this.nodeToken.Length == 1)
                {
                    this.nodeToken[0] = offsetArrayByteCounsProperty.Value;
                }
                else if (!this.ReadInlineShorts(offsetArrayByteCounsProperty, this.nodeToken))
                {
                    long position = this.wrapperToken.BaseStream.Seek(offsetArrayByteCounsProperty.Value, SeekOrigin.Begin);
                    for (int i = 0; i < this.nodeToken.Length; i++)
                    {
                        if (offsetArrayByteCounsProperty.Type == DockingPaneEventArgs.lockToken)
                        {
                            this.nodeToken[i] = this.wrapperToken.ReadUInt32();
                        }
                        else
                        {
                            this.nodeToken[i] = this.wrapperToken.ReadUInt16();
                        }
                    }
                }

                if (this.nodeToken.Length != this.sessionCollection.Length)
                {
                    this.sessionCollection = null;
                }
            }
        }

        /// <summary>
        /// Two SHORT values fit in the entry itself, so the value field holds them rather than an
        /// offset; they are unpacked in the file's byte order.
        /// </summary>
        private bool ReadInlineShorts(TiffDirectoryEntry entry, uint[] values)
        {
            if (values.Length != 2 || entry.Type != DockingPaneEventArgs.optionsList)
            {
                return false;
            }

            bool littleEndian = this.wrapperToken is LittleEndianStreamReader;
            values[0] = littleEndian ? (entry.Value & 0xFFFF) : (entry.Value >> 16);
            values[1] = littleEndian ? (entry.Value >> 16) : (entry.Value & 0xFFFF);
            return true;
        }

        private void ListLine()
        {
            this.UnregisterNode();
            if (this.sessionCollection != null)
            {
                for (int i = 0; i < this.sessionCollection.Length; i++)
                {
                    long position = this.wrapperToken.BaseStream.Seek(this.sessionCollection[i], SeekOrigin.Begin);
                    if (this.nodeToken[i] > int.MaxValue || this.nodeToken[i] > this.wrapperToken.BaseStream.Length - position)
                    {
                        return;
                    }
                    byte[] rawdata = new byte[(int)this.nodeToken[i]];

                    if (this.wrapperToken.BaseStream.Read(rawdata, 0, rawdata.Length) != rawdata.Length)
                    {
                        return;
                    }
                    this.previousColor.Add(rawdata);
                }
            }
        }

        internal void PublishPackage()
        {
            if (this.windowToken.ContainsKey(TiffTag.ColorMap))
            {
                TiffDirectoryEntry offsetArrayByteCounsProperty = this.windowToken[TiffTag.ColorMap];
                this.childMessage = new byte[offsetArrayByteCounsProperty.Count];
                int count = offsetArrayByteCounsProperty.Count / 3;
                long position = this.wrapperToken.BaseStream.Seek(offsetArrayByteCounsProperty.Value, SeekOrigin.Begin);

                byte[] red = new byte[2];

                for (int i = 0; i < count; i++)
                {
                    var length = this.wrapperToken.BaseStream.Read(red, 0, red.Length);
                    int value = this.wrapperToken is LittleEndianStreamReader ? red[0] + red[1] * 256 : red[0] * 256 + red[1];
                    this.childMessage[3 * i] = (value > 255 ? (byte)(((double)value) / 65535 * 255 + 0.5) : (byte)value);
                }

                for (int i = 0; i < count; i++)
                {
                    var length = this.wrapperToken.BaseStream.Read(red, 0, red.Length);
                    int value = this.wrapperToken is LittleEndianStreamReader ? red[0] + red[1] * 256 : red[0] * 256 + red[1];
                    this.childMessage[3 * i + 1] = (value > 255 ? (byte)(((double)value) / 65535 * 255 + 0.5) : (byte)value);
                }

                for (int i = 0; i < count; i++)
                {
                    var length = this.wrapperToken.BaseStream.Read(red, 0, red.Length);
                    int value = this.wrapperToken is LittleEndianStreamReader ? red[0] + red[1] * 256 : red[0] * 256 + red[1];
                    this.childMessage[3 * i + 2] = (value > 255 ? (byte)(((double)value) / 65535 * 255 + 0.5) : (byte)value);
                }
            }
        }

        internal void UpdateTreeNode()
        {
            if (this.windowToken.ContainsKey(TiffTag.BitsPerSample))
            {
                TiffDirectoryEntry offsetsArrayCountProperty = this.windowToken[TiffTag.BitsPerSample];

                if (offsetsArrayCountProperty.Count == 1)
                {
                    this.activeGenerator = new uint[1];
                    this.activeGenerator[0] = offsetsArrayCountProperty.Value;
                }
                else
                {
                    this.wrapperToken.BaseStream.Seek(offsetsArrayCountProperty.Value, SeekOrigin.Begin);
                    this.activeGenerator = new uint[offsetsArrayCountProperty.Count];

                    for (int i = 0; i < offsetsArrayCountProperty.Count; i++)
                    {
                        if (offsetsArrayCountProperty.Type == DockingPaneEventArgs.optionsList)
                        {
                            this.activeGenerator[i] = this.wrapperToken.ReadUInt16();
                        }
                        else
                        {
                            this.activeGenerator[i] = this.wrapperToken.ReadUInt32();
                        }
                    }
                }
            }
        }

        internal void CopyOutline()
        {
            if (this.windowToken.ContainsKey(TiffTag.ExtraSamples))
            {
                TiffDirectoryEntry offsetsArrayCountProperty = this.windowToken[TiffTag.ExtraSamples];

                if (offsetsArrayCountProperty.Count == 1)
                {
                    this.filterCollection = new uint[1];
                    this.filterCollection[0] = offsetsArrayCountProperty.Value;
                }
                else
                {
                    this.wrapperToken.BaseStream.Seek(offsetsArrayCountProperty.Value, SeekOrigin.Begin);
                    this.filterCollection = new uint[offsetsArrayCountProperty.Count];

                    for (int i = 0; i < offsetsArrayCountProperty.Count; i++)
                    {
                        if (offsetsArrayCountProperty.Type == DockingPaneEventArgs.optionsList)
                        {
                            this.filterCollection[i] = this.wrapperToken.ReadUInt16();
                        }
                        else
                        {
                            this.filterCollection[i] = this.wrapperToken.ReadUInt32();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts TIFF image to PDF image
        /// </summary>
        internal PdfCosStream UncheckToolbar(bool forceIccCmyk)
        {
            TiffDirectoryEntry tiffImageWidth = null;
            this.lockToken = PhotometricInterpretation.WhiteIsZero;

            if (this.windowToken.ContainsKey(TiffTag.PhotometricInterpretation))
            {
                tiffImageWidth = this.windowToken[TiffTag.PhotometricInterpretation];
                this.lockToken = (PhotometricInterpretation)tiffImageWidth.Value;
            }
            else
            {
                throw new TiffDecodeException("Invalid TIFF frame, unknown colorspace.");
            }

            this.optionsList = TiffCompressionCode.None;

            if (this.windowToken.ContainsKey(TiffTag.Compression))
            {
                TiffDirectoryEntry compressionType = this.windowToken[TiffTag.Compression];
                this.optionsList = (TiffCompressionCode)compressionType.Value;
            }

            this.timerSet = 1;

            if (this.windowToken.ContainsKey(TiffTag.Predictor))
            {
                TiffDirectoryEntry bitsPerSample = this.windowToken[TiffTag.Predictor];
                this.timerSet = (int)bitsPerSample.Value;
            }

            PdfCosStream pdfImageObject = this.IncreaseIcon(this.optionsList, this.timerSet, this.lockToken, forceIccCmyk);

            switch (this.lockToken)
            {
                case PhotometricInterpretation.WhiteIsZero:
                case PhotometricInterpretation.BlackIsZero:
                    pdfImageObject[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case PhotometricInterpretation.Rgb:
                    pdfImageObject[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;

                case PhotometricInterpretation.Palette:

                    if (this.childMessage != null)
                    {
                        PdfCosStream lookupTableObject = new PdfCosStream();
                        lookupTableObject[PdfNames.Filter] = PdfNames.FlateDecode;
                        lookupTableObject.InternalStream = StreamFilters.FlateEncode(new MemoryStream(this.childMessage));

                        PdfCosArray array = new PdfCosArray();
                        array.Add(PdfNames.Indexed);
                        array.Add(PdfNames.DeviceRGB);
                        array.Add(new PdfCosNumber(this.childMessage.Length / 3 - 1));
                        array.Add(lookupTableObject);
                        pdfImageObject[PdfNames.ColorSpace] = array;
                    }
                    else
                    {
                        pdfImageObject[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    }

                    break;

                case PhotometricInterpretation.Separated:
                    pdfImageObject[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
                    break;
            }

            return pdfImageObject;
        }

        /// <summary>
        /// Converts TIFF image to PDF image
        /// </summary>
        /// <returns>PDF image as PdfCosStream</returns>
        private PdfCosStream IncreaseIcon(TiffCompressionCode tiffCompression, int tiffPredictor, PhotometricInterpretation tiffColorSpace, bool forceIccCmyk)
        {
            PdfCosStream pdfImage = null;

            if (!this.syncObjectToken)
            {
                pdfImage = new PdfCosStream();
            }
            else
            {
                PdfCosStreamView expandableStream = new PdfCosStreamView(this.wrapperToken.BaseStream, ((this.filterCollection != null) ? false : forceIccCmyk));
                expandableStream.writeContent += new ReferenceAttribute(this.DisposeStore);
                pdfImage = expandableStream;
            }

            pdfImage[PdfNames.Subtype] = PdfNames.Image;
            pdfImage[PdfNames.Width] = new PdfCosNumber(this.DisposeGroup);
            pdfImage[PdfNames.Height] = new PdfCosNumber(this.OrderDockingPane);

            if (this.activeGenerator != null)
            {
                pdfImage[PdfNames.BitsPerComponent] = new PdfCosNumber(this.activeGenerator[0]);
            }
            else
            {
                switch (tiffCompression)
                {
                    case TiffCompressionCode.CcittRle:
                    case TiffCompressionCode.CcittFax3:
                    case TiffCompressionCode.CcittFax4:
                        pdfImage[PdfNames.BitsPerComponent] = new PdfCosNumber(1);
                        break;

                    default:
                        throw new TiffDecodeException("BitsPerComponent cannot be determined for TIFF image.");
                }
            }

            PdfBlockStream smaskStream = null;

            if (this.filterCollection != null)
            {
                smaskStream = new PdfBlockStream();
            }

            PdfBlockStream expander = new PdfBlockStream();

            switch (tiffCompression)
            {
                case TiffCompressionCode.None:

                    if (!this.syncObjectToken)
                    {
                        if (this.filterCollection != null)
                        {
                            for (int i = 0; i < this.previousColor.Count; i++)
                            {
                                this.SplitPane(new MemoryStream(this.previousColor[i]), tiffColorSpace, smaskStream).WriteTo(expander);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < this.previousColor.Count; i++)
                            {
                                expander.Write(this.previousColor[i], 0, this.previousColor[i].Length);
                            }
                        }

                        expander.Position = 0;
                        pdfImage.InternalStream = StreamFilters.FlateEncode(expander);
                    }

                    pdfImage[PdfNames.Filter] = PdfNames.FlateDecode;

                    break;

                case TiffCompressionCode.AdobeDeflate:
                case TiffCompressionCode.Deflate:

                    if (!this.syncObjectToken)
                    {
                        for (int i = 0; i < this.previousColor.Count; i++)
                        {
                            PdfBlockStream streamWriter = StreamFilters.FlateDecode(new MemoryStream(this.previousColor[i]));

                            if (this.filterCollection != null)
                            {
                                streamWriter = this.SplitPane(streamWriter, tiffColorSpace, smaskStream);
                            }

                            streamWriter.WriteTo(expander);
                        }

                        expander.Position = 0;
                        pdfImage.InternalStream = StreamFilters.FlateEncode(expander);
                    }

                    pdfImage[PdfNames.Filter] = PdfNames.FlateDecode;

                    break;

                case TiffCompressionCode.Lzw:
                    pdfImage[PdfNames.Filter] = PdfNames.FlateDecode;

                    if (!this.syncObjectToken)
                    {
                        PdfCosDictionary decodeParms = new PdfCosDictionary();
                        decodeParms[PdfNames.Colors] = new PdfCosNumber(this.activeGenerator.Length);
                        decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber(this.activeGenerator[0]);
                        decodeParms[PdfNames.Columns] = pdfImage[PdfNames.Width];
                        decodeParms[PdfNames.Predictor] = new PdfCosNumber(2);
                        LzwFilter decodeDelta = new LzwFilter(null);

                        for (int i = 0; i < this.previousColor.Count; i++)
                        {
                            decodeDelta.ViewAddin(null, false);
                            PdfBlockStream tempStm = decodeDelta.ConnectTemplate(new MemoryStream(this.previousColor[i]));

                            if (tiffPredictor == 2)
                            {
                                PdfBlockStream temp2Stm = new PdfBlockStream();
                                StreamFilters.DecodePredictor(tempStm, decodeParms, temp2Stm);
                                tempStm = temp2Stm;
                            }

                            if (this.filterCollection != null)
                            {
                                tempStm = this.SplitPane(tempStm, tiffColorSpace, smaskStream);
                            }

                            tempStm.WriteTo(expander);
                        }

                        expander.Position = 0;

                        if (this.activeGenerator[0] == 1)
                        {
                            CcittEncoder encoder = new CcittEncoder(this.DisposeGroup, this.OrderDockingPane, expander, tiffColorSpace == PhotometricInterpretation.WhiteIsZero);

                            pdfImage.InternalStream = encoder.Encode();
                            PdfCosDictionary decodeParams = new PdfCosDictionary();
                            decodeParams[PdfNames.Columns] = new PdfCosNumber(this.DisposeGroup);
                            decodeParams[PdfNames.K] = new PdfCosNumber(-1);
                            decodeParams[PdfNames.BlackIs1] = new PdfCosBoolean(false);

                            pdfImage[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                            pdfImage[PdfNames.DecodeParms] = decodeParams;
                        }
                        else
                        {
                            pdfImage.InternalStream = StreamFilters.FlateEncode(expander);
                        }
                    }
                    break;

                case TiffCompressionCode.CcittRle:
                case TiffCompressionCode.CcittFax3:
                case TiffCompressionCode.CcittFax4:
                    {
                        PdfCosDictionary param = new PdfCosDictionary();
                        param[PdfNames.Columns] = new PdfCosNumber(this.DisposeGroup);

                        int k = tiffCompression == TiffCompressionCode.CcittFax3
                            ? 0
                            : tiffCompression == TiffCompressionCode.CcittRle ? 1 : -1;

                        param[PdfNames.K] = new PdfCosNumber(k);

                        if (tiffColorSpace == PhotometricInterpretation.WhiteIsZero)
                        {
                            param[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                        }
                        else
                        {
                            param[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                        }

                        if (!this.syncObjectToken)
                        {
                            if (tiffCompression == TiffCompressionCode.CcittFax4 || tiffCompression == TiffCompressionCode.CcittRle)
                            {
                                int filler = 0;
                                int rounding = 1;

                                if (this.windowToken.ContainsKey(TiffTag.RowsPerStrip))
                                {
                                    filler = (int)this.windowToken[TiffTag.RowsPerStrip].Value;
                                }

                                if (this.windowToken.ContainsKey(TiffTag.FillOrder))
                                {
                                    rounding = (int)this.windowToken[TiffTag.FillOrder].Value;
                                }

                                StreamAttribute rearranger = new StreamAttribute(tiffCompression, this.DisposeGroup, this.OrderDockingPane, filler, this.previousColor, rounding);
                                expander = rearranger.ResolveTextFile();
                            }
                            else
                            {
                                if (this.windowToken.ContainsKey(TiffTag.RowsPerStrip))
                                {
                                    param[PdfNames.Rows] = new PdfCosNumber(this.windowToken[TiffTag.RowsPerStrip].Value);
                                }

                                CcittDecoder ccittDecoder = new CcittDecoder(param);

                                for (int i = 0; i < this.previousColor.Count; i++)
                                {
                                    PdfBlockStream tmp = new PdfBlockStream();
                                    ccittDecoder.Decode(new PdfMemoryStream(this.previousColor[i]), tmp);
                                    tmp.WriteTo(expander);
                                    ccittDecoder.Reset();
                                }

                                param[PdfNames.Rows] = null;
                            }

                            expander.Position = 0;
                            CcittEncoder encoder = new CcittEncoder(this.DisposeGroup, this.OrderDockingPane, expander, false);
                            pdfImage.InternalStream = encoder.Encode();
                        }

                        pdfImage[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                        param[PdfNames.K] = new PdfCosNumber(-1);
                        pdfImage[PdfNames.DecodeParms] = param;
                    }
                    break;

                case TiffCompressionCode.OJpeg:
                    break;

                case TiffCompressionCode.Jpeg:
                    break;
            }

            if ((smaskStream != null && this.alphaZero) || (this.syncObjectToken && this.filterCollection != null))
            {
                PdfCosStream smaskImage = null;

                if (this.syncObjectToken)
                {
                    PdfCosStreamView expandableSmaskStream = new PdfCosStreamView(this.wrapperToken.BaseStream, forceIccCmyk);
                    expandableSmaskStream.writeContent += new ReferenceAttribute(this.SearchSolution);
                    smaskImage = expandableSmaskStream;
                }
                else
                {
                    smaskImage = new PdfCosStream();
                }

                smaskImage[PdfNames.Width] = new PdfCosNumber(this.DisposeGroup);
                smaskImage[PdfNames.Height] = new PdfCosNumber(this.OrderDockingPane);
                smaskImage[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                smaskImage[PdfNames.Subtype] = PdfNames.Image;
                smaskImage[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                smaskImage[PdfNames.Filter] = PdfNames.FlateDecode;

                if (!this.syncObjectToken)
                {
                    smaskImage.InternalStream = StreamFilters.FlateEncode(smaskStream);
                }

                pdfImage[PdfNames.SMask] = smaskImage;
            }

            return pdfImage;
        }

        /// <summary>
        /// Splits image content into RGB and alpha stream
        /// </summary>
        private PdfBlockStream SplitPane(Stream sourceStream, PhotometricInterpretation tiffColorSpace, Stream alphaStream)
        {
            PdfBlockStream targetStream = new PdfBlockStream();

            int width = this.DisposeGroup;
            // The alpha sample follows the colour samples: three for RGB, four for CMYK, one for grey.
            int colors = tiffColorSpace == PhotometricInterpretation.Rgb ? 3 : tiffColorSpace == PhotometricInterpretation.Separated ? 4 : 1;

            int bytesLength = activeGenerator.Length * width;
            int rgbLength = colors * width;

            byte[] inbytes = new byte[bytesLength];
            byte[] outbytes = new byte[rgbLength];

            while (sourceStream.Read(inbytes, 0, inbytes.Length) > 0)
            {
                for (int i = 0; i < width; i++)
                {
                    Array.Copy(inbytes, i * activeGenerator.Length, outbytes, colors * i, colors);
                }

                if (alphaStream != null)
                {
                    for (int i = 0; i < width; i++)
                    {
                        alphaStream.WriteByte(inbytes[activeGenerator.Length * i + colors]);
                        if (inbytes[activeGenerator.Length * i + colors] != 255)
                        {
                            alphaZero = true;
                        }
                    }
                }

                targetStream.Write(outbytes, 0, outbytes.Length);
            }

            return targetStream;
        }

        private void DisposeStore(Stream syncObjectToken, SaveContext optionsList, long lockToken)
        {
            this.UnregisterNode();

            if (this.sessionCollection == null)
            {
                return;
            }

            byte[] buffer = new byte[1048576];
            byte[] outbuffer = new byte[1048576];
            byte[] outbuffer2 = new byte[1048576 * 5];

            MemoryStream outstm = new MemoryStream(outbuffer2);
            ZlibBaseStream encoder = new ZlibBaseStream(outstm, CompressionMode.Compress, CompressionLevel.Default);

            int outcount = 0;
            int count = 0;
            int i = 0;

            switch (this.optionsList)
            {
                case TiffCompressionCode.None:

                    optionsList.SecurityHandler.InitEncrypt((int)lockToken, 0);

                    for (i = 0; i < this.sessionCollection.Length; i++)
                    {
                        var pos = syncObjectToken.Seek(this.sessionCollection[i], SeekOrigin.Begin);
                        DialogTable rle = new DialogTable(syncObjectToken, nodeToken[i]);

                        count = rle.Read(buffer, 0, buffer.Length);

                        while (count > 0)
                        {
                            if (this.filterCollection != null)
                            {
                                outcount = 0;
                                for (int j = 0; j < count; j += 4)
                                {
                                    outbuffer[outcount++] = buffer[j];
                                    outbuffer[outcount++] = buffer[j + 1];
                                    outbuffer[outcount++] = buffer[j + 2];
                                }

                                outstm.Position = 0;
                                var len = encoder.Write(outbuffer, 0, outcount);
                                optionsList.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, optionsList.Stream);
                            }
                            else
                            {
                                outstm.Position = 0;
                                var len = encoder.Write(buffer, 0, (int)count);
                                optionsList.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, optionsList.Stream);
                            }

                            count = rle.Read(buffer, 0, buffer.Length);
                        }
                    }

                    outstm.Position = 0;
                    encoder.Finish();
                    encoder.End();
                    optionsList.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, optionsList.Stream);
                    optionsList.SecurityHandler.FinishEncrypt(optionsList.Stream);

                    break;

                case TiffCompressionCode.AdobeDeflate:
                case TiffCompressionCode.Deflate:

                    byte[] outbytes = null;
                    long decodedCount = 0;

                    PdfMemoryStream tempStm = new PdfMemoryStream(8 * 1024 * 1024);
                    ZlibBaseStream decoder = new ZlibBaseStream(tempStm, CompressionMode.Decompress, CompressionLevel.Default);

                    optionsList.SecurityHandler.InitEncrypt((int)lockToken, 0);

                    for (i = 0; i < this.sessionCollection.Length; i++)
                    {
                        syncObjectToken.Seek(this.sessionCollection[i], SeekOrigin.Begin);
                        DialogTable rle = new DialogTable(syncObjectToken, nodeToken[i]);

                        count = rle.Read(buffer, 0, buffer.Length);

                        while (count > 0)
                        {
                            tempStm.Position = 0;
                            var len = decoder.Write(buffer, 0, count);
                            outbytes = tempStm.Buffer;
                            decodedCount = tempStm.Position;

                            if (this.filterCollection != null)
                            {
                                if (outbuffer.Length < decodedCount)
                                {
                                    outbuffer = new byte[decodedCount];
                                }

                                outcount = 0;

                                for (int j = 0; j < decodedCount; j += 4)
                                {
                                    outbuffer[outcount++] = outbytes[j];

                                    if (j + 1 < decodedCount)
                                    {
                                        outbuffer[outcount++] = outbytes[j + 1];
                                    }

                                    if (j + 2 < decodedCount)
                                    {
                                        outbuffer[outcount++] = outbytes[j + 2];
                                    }
                                }

                                outstm.Position = 0;
                                len = encoder.Write(outbuffer, 0, outcount);
                                optionsList.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, optionsList.Stream);
                            }
                            else
                            {
                                outstm.Position = 0;
                                int lenx = encoder.Write(outbytes, 0, (int)decodedCount);
                                optionsList.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, optionsList.Stream);
                            }

                            count = rle.Read(buffer, 0, buffer.Length);
                        }

                        tempStm.Position = 0;
                        decoder.Finish();
                        decoder.End();

                        outbytes = tempStm.Buffer;
                        decodedCount = tempStm.Position;

                        if (decodedCount > 0)
                        {
                            if (this.filterCollection != null)
                            {
                                outcount = 0;

                                for (int j = 0; j < decodedCount; j += 4)
                                {
                                    outbuffer[outcount++] = outbytes[j];

                                    if (j + 1 < decodedCount)
                                    {
                                        outbuffer[outcount++] = outbytes[j + 1];
                                    }

                                    if (j + 2 < decodedCount)
                                    {
                                        outbuffer[outcount++] = outbytes[j + 2];
                                    }
                                }

                                outstm.Position = 0;
                                var len = encoder.Write(outbuffer, 0, outcount);
                                optionsList.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, optionsList.Stream);
                            }
                            else
                            {
                                outstm.Position = 0;
                                var lenx = encoder.Write(outbytes, 0, (int)decodedCount);
                                optionsList.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, optionsList.Stream);
                            }
                        }
                    }

                    outstm.Position = 0;
                    encoder.Finish();
                    encoder.End();
                    optionsList.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, optionsList.Stream);
                    optionsList.SecurityHandler.FinishEncrypt(optionsList.Stream);

                    break;

                case TiffCompressionCode.Lzw:

                    MemoryStream inputStream = new MemoryStream(buffer);
                    PdfMemoryStream outputStream = new PdfMemoryStream(8 * 1024 * 1024);
                    LzwFilter tcpDeltaPredictor = new LzwFilter(null, true);

                    int[] buf = new int[5];
                    int k = 0;
                    int @byte = 0;
                    int d = 0;

                    switch (this.lockToken)
                    {
                        case PhotometricInterpretation.Rgb:
                            d = 3;
                            break;
                        case PhotometricInterpretation.Separated:
                            d = 4;
                            break;
                        default:
                            d = 1;
                            break;
                    }

                    if (this.filterCollection != null)
                    {
                        d++;
                    }

                    int tiffImageWidth = this.DisposeGroup;

                    optionsList.SecurityHandler.InitEncrypt((int)lockToken, 0);

                    for (i = 0; i < this.sessionCollection.Length; i++)
                    {
                        buf[0] = buf[1] = buf[2] = buf[3] = buf[4] = 0;
                        k = 0;
                        @byte = 0;

                        tcpDeltaPredictor.ViewAddin(null, true);
                        tcpDeltaPredictor.UpdateFile();

                        var pos = syncObjectToken.Seek(this.sessionCollection[i], SeekOrigin.Begin);
                        DialogTable rle = new DialogTable(syncObjectToken, nodeToken[i]);

                        count = rle.Read(buffer, 0, buffer.Length);

                        while (count > 0)
                        {
                            inputStream.Position = 0;
                            outputStream.Position = 0;
                            tcpDeltaPredictor.InsertRegistry();
                            tcpDeltaPredictor.ConnectTemplate(inputStream, outputStream);
                            outbytes = outputStream.Buffer;
                            decodedCount = outputStream.Position;

                            if (this.timerSet == 2) // tiff predictor
                            {
                                for (int m = 0; m < decodedCount; m++)
                                {
                                    @byte = m % d;

                                    outbytes[m] = (byte)((outbytes[m] + buf[@byte]) % 256);
                                    buf[@byte] = outbytes[m];

                                    k++;
                                    k %= tiffImageWidth * d;

                                    if (k == 0)
                                    {
                                        buf[0] = buf[1] = buf[2] = buf[3] = buf[4] = 0;
                                        k = 0;
                                        @byte = 0;
                                    }
                                }
                            }

                            if (this.filterCollection != null)
                            {
                                if (outbuffer.Length < decodedCount)
                                {
                                    outbuffer = new byte[decodedCount];
                                }

                                outcount = 0;
                                for (int j = 0; j < decodedCount; j += 4)
                                {
                                    outbuffer[outcount++] = outbytes[j];

                                    if (j + 1 < decodedCount)
                                    {
                                        outbuffer[outcount++] = outbytes[j + 1];
                                    }

                                    if (j + 2 < decodedCount)
                                    {
                                        outbuffer[outcount++] = outbytes[j + 2];
                                    }
                                }

                                outstm.Position = 0;
                                encoder.Write(outbuffer, 0, outcount);
                                optionsList.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, optionsList.Stream);
                            }
                            else
                            {

                                outstm.Position = 0;
                                encoder.Write(outbytes, 0, (int)decodedCount);
                                optionsList.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, optionsList.Stream);
                            }

                            count = rle.Read(buffer, 0, buffer.Length);
                        }
                    }

                    outstm.Position = 0;
                    encoder.Finish();
                    encoder.End();
                    optionsList.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, optionsList.Stream);
                    optionsList.SecurityHandler.FinishEncrypt(optionsList.Stream);
                    break;

                case TiffCompressionCode.CcittRle:
                case TiffCompressionCode.CcittFax3:
                case TiffCompressionCode.CcittFax4:

                    PdfCosDictionary param = new PdfCosDictionary();

                    param[PdfNames.Columns] = new PdfCosNumber(this.DisposeGroup);

                    int kvalue = this.optionsList == TiffCompressionCode.CcittRle
                        ? 1
                        : this.optionsList == TiffCompressionCode.CcittFax3 ? 0 : -1;

                    param[PdfNames.K] = new PdfCosNumber(kvalue);
                    param[PdfNames.BlackIs1] = new PdfCosBoolean(false);

                    PdfBlockStream inputStreamx = new PdfBlockStream();
                    PdfBlockStream outputStreamx = new PdfBlockStream();

                    CcittDecoder ccittDecoder = new CcittDecoder(param);

                    for (i = 0; i < this.sessionCollection.Length; i++)
                    {
                        var pos = syncObjectToken.Seek(this.sessionCollection[i], SeekOrigin.Begin);
                        DialogTable rle = new DialogTable(syncObjectToken, nodeToken[i]);

                        ccittDecoder.Decode(rle).WriteTo(inputStreamx);
                    }

                    inputStreamx.Position = 0;

                    CcittEncoder codedStream = new CcittEncoder(this.DisposeGroup, this.OrderDockingPane, inputStreamx, this.lockToken == PhotometricInterpretation.WhiteIsZero);
                    inputStreamx = (PdfBlockStream)codedStream.Encode();
                    inputStreamx = (PdfBlockStream)optionsList.SecurityHandler.EncryptData(inputStreamx, (int)lockToken, 0);
                    inputStreamx.WriteTo(optionsList.Stream);

                    break;

                case TiffCompressionCode.OJpeg:
                    break;

                case TiffCompressionCode.Jpeg:
                    break;
                default:
                    break;
            }
        }

        private void SearchSolution(Stream syncObjectToken, SaveContext optionsList, long lockToken)
        {
            if (this.sessionCollection == null)
            {
                this.UnregisterNode();
            }

            if (this.sessionCollection == null)
            {
                return;
            }

            byte[] buffer = new byte[1048576];
            byte[] outbuffer = new byte[1048576];
            int outcount = 0;
            byte[] outbuffer2 = new byte[1048576];

            MemoryStream outstm = new MemoryStream(outbuffer2);
            ZlibBaseStream encoder = new ZlibBaseStream(outstm, CompressionMode.Compress, CompressionLevel.Default);

            int count = 0;
            int i = 0;

            switch (this.optionsList)
            {
                case TiffCompressionCode.None:

                    optionsList.SecurityHandler.InitEncrypt((int)lockToken, 0);

                    for (i = 0; i < this.sessionCollection.Length; i++)
                    {
                        var pos = syncObjectToken.Seek(this.sessionCollection[i], SeekOrigin.Begin);
                        DialogTable rle = new DialogTable(syncObjectToken, nodeToken[i]);

                        count = rle.Read(buffer, 0, buffer.Length);

                        while (count > 0)
                        {
                            outcount = 0;

                            for (int j = 0; j < count; j += 4)
                            {
                                outbuffer[outcount++] = buffer[j + 3];
                            }

                            outstm.Position = 0;
                            var len = encoder.Write(outbuffer, 0, outcount);
                            optionsList.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, optionsList.Stream);

                            count = rle.Read(buffer, 0, buffer.Length);
                        }
                    }

                    outstm.Position = 0;
                    encoder.Finish();
                    encoder.End();
                    optionsList.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, optionsList.Stream);
                    optionsList.SecurityHandler.FinishEncrypt(optionsList.Stream);

                    break;

                case TiffCompressionCode.AdobeDeflate:
                case TiffCompressionCode.Deflate:

                    byte[] outbytes = null;
                    long decodedCount = 0;

                    PdfMemoryStream tempStm = new PdfMemoryStream(8 * 1024 * 1024);
                    ZlibBaseStream decoder = new ZlibBaseStream(tempStm, CompressionMode.Decompress, CompressionLevel.Default);

                    optionsList.SecurityHandler.InitEncrypt((int)lockToken, 0);

                    for (i = 0; i < this.sessionCollection.Length; i++)
                    {
                        var pos = syncObjectToken.Seek(this.sessionCollection[i], SeekOrigin.Begin);
                        DialogTable rle = new DialogTable(syncObjectToken, nodeToken[i]);

                        count = rle.Read(buffer, 0, buffer.Length);

                        while (count > 0)
                        {
                            tempStm.Position = 0;
                            var len = decoder.Write(buffer, 0, count);
                            outbytes = tempStm.Buffer;
                            decodedCount = tempStm.Position;

                            outcount = 0;

                            for (int j = 0; j < decodedCount; j += 4)
                            {
                                if (j + 3 < decodedCount)
                                {
                                    outbuffer[outcount++] = outbytes[j + 3];
                                }
                            }

                            outstm.Position = 0;
                            len = encoder.Write(outbuffer, 0, outcount);
                            optionsList.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, optionsList.Stream);

                            count = rle.Read(buffer, 0, buffer.Length);
                        }

                        tempStm.Position = 0;
                        decoder.Finish();
                        decoder.End();

                        outbytes = tempStm.Buffer;
                        decodedCount = tempStm.Position;

                        if (decodedCount > 0)
                        {
                            outcount = 0;

                            for (int j = 0; j < decodedCount; j += 4)
                            {
                                if (j + 3 < decodedCount)
                                {
                                    outbuffer[outcount++] = outbytes[j + 3];
                                }
                            }

                            outstm.Position = 0;
                            var len = encoder.Write(outbuffer, 0, outcount);
                            optionsList.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, optionsList.Stream);
                        }
                    }

                    outstm.Position = 0;
                    encoder.Finish();
                    encoder.End();
                    optionsList.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, optionsList.Stream);
                    optionsList.SecurityHandler.FinishEncrypt(optionsList.Stream);

                    break;

                case TiffCompressionCode.Lzw:

                    MemoryStream inputStream = new MemoryStream(buffer);
                    PdfMemoryStream outputStream = new PdfMemoryStream(8 * 1024 * 1024);
                    LzwFilter tcpDeltaPredictor = new LzwFilter(null, true);

                    int[] bufx = new int[4];
                    int k = 0;
                    int @byte = 0;
                    int d = 3;

                    if (this.filterCollection != null)
                    {
                        d = 4;
                    }

                    int tiffImageWidth = this.DisposeGroup;

                    optionsList.SecurityHandler.InitEncrypt((int)lockToken, 0);

                    for (i = 0; i < this.sessionCollection.Length; i++)
                    {
                        bufx[0] = bufx[1] = bufx[2] = bufx[3] = 0;
                        k = 0;
                        @byte = 0;

                        tcpDeltaPredictor.ViewAddin(null, true);
                        tcpDeltaPredictor.UpdateFile();

                        var pos = syncObjectToken.Seek(this.sessionCollection[i], SeekOrigin.Begin);
                        DialogTable rle = new DialogTable(syncObjectToken, nodeToken[i]);

                        count = rle.Read(buffer, 0, buffer.Length);

                        while (count > 0)
                        {
                            inputStream.Position = 0;
                            outputStream.Position = 0;
                            tcpDeltaPredictor.ConnectTemplate(inputStream, outputStream);
                            outbytes = outputStream.Buffer;
                            decodedCount = outputStream.Position;

                            if (this.timerSet == 2) // tiff predictor
                            {
                                for (int m = 0; m < decodedCount; m++)
                                {
                                    @byte = m % d;

                                    outbytes[m] = (byte)((outbytes[m] + bufx[@byte]) % 256);
                                    bufx[@byte] = outbytes[m];

                                    k++;
                                    k %= tiffImageWidth * d;

                                    if (k == 0)
                                    {
                                        bufx[0] = bufx[1] = bufx[2] = bufx[3] = 0;
                                        k = 0;
                                        @byte = 0;
                                    }
                                }
                            }

                            outcount = 0;
                            for (int j = 0; j < decodedCount; j += 4)
                            {
                                if (j + 3 < decodedCount)
                                {
                                    outbuffer[outcount++] = outbytes[j + 3];
                                }
                            }

                            outstm.Position = 0;
                            encoder.Write(outbuffer, 0, outcount);
                            optionsList.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, optionsList.Stream);

                            count = rle.Read(buffer, 0, buffer.Length);
                        }
                    }

                    outstm.Position = 0;
                    encoder.Finish();
                    encoder.End();
                    optionsList.SecurityHandler.EncryptPart(outbuffer2, 0, (int)outstm.Position, optionsList.Stream);
                    optionsList.SecurityHandler.FinishEncrypt(optionsList.Stream);

                    break;

                case TiffCompressionCode.CcittRle:
                case TiffCompressionCode.CcittFax3:
                case TiffCompressionCode.CcittFax4:

                    break;

                case TiffCompressionCode.OJpeg:
                    break;

                case TiffCompressionCode.Jpeg:
                    break;
                default:
                    break;
            }
        }
    }
}
