/*
 * Collects a TIFF's tag entries, strip bytes, palette and per-sample data, then builds a PDF image
 * XObject stream from them in Detach. Detach reads the colour kind, the compression kind and the
 * predictor from the tag map. It calls UnregisterCondition to fill the stream's size, bit depth
 * and pixel data, and then sets the colour space. UnregisterCondition converts each strip
 * according to the compression kind. When extra samples are listed, it routes rows through
 * DisableToolbar, which splits RGB from the extra sample into a mask buffer. The shared flag
 * maskHasAlpha is reset by UnregisterCondition and set by DisableToolbar, and decides whether an
 * SMask is attached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Imaging.Tiff;
using MivaFen.Core.Filters;

namespace MivaFen.Win
{
    internal class OptionsAttributeAddinService
    {
        /// <summary>
        /// Tag map keyed by tag identity. Each entry's FormatConfig holds the value that the
        /// properties and Detach read.
        /// </summary>
        Dictionary<AddinAttributeAddinService, AddinCollectionAddinService> uriHeader;
        /// <summary>
        /// Raw strip bytes in image order. Every conversion path walks them from first to last and
        /// concatenates the results.
        /// </summary>
        List<byte[]> keywordsCollection;
        /// <summary>
        /// Palette bytes in RGB triples, used only for the indexed colour kind. The highest index
        /// is Length / 3 - 1.
        /// </summary>
        byte[] versionToken;
        /// <summary>
        /// Per-sample bit depths: element 0 becomes BitsPerComponent, and Length serves as the
        /// samples per pixel and the row stride in DisableToolbar.
        /// </summary>
        int[] dataHeader;
        /// <summary>
        /// Extra-sample list. Only whether it is null matters here: a non-null value turns on mask
        /// extraction in every strip path except CCITT.
        /// </summary>
        int[] currentCaption;
        /// <summary>
        /// Set when any strip's extra sample holds a value other than 255.
        /// </summary>
        bool maskHasAlpha;

        internal OptionsAttributeAddinService()
        {
            this.uriHeader = new Dictionary<AddinAttributeAddinService, AddinCollectionAddinService>();
            this.keywordsCollection = new List<byte[]>();
        }
        /// <summary>
        /// Callers fill the tags here before calling Detach. The map instance itself is never
        /// replaced.
        /// </summary>
        internal Dictionary<AddinAttributeAddinService, AddinCollectionAddinService> ConnectPane
        {
            get
            {
                return this.uriHeader;
            }
        }
        /// <summary>
        /// Callers add strips here in image order before calling Detach.
        /// </summary>
        internal List<byte[]> FormatConfig
        {
            get
            {
                return this.keywordsCollection;
            }
        }
        internal byte[] EditNetwork
        {
            get
            {
                return this.versionToken;
            }
            set
            {
                this.versionToken = value;
            }
        }
        internal int[] ChangeIcon
        {
            get
            {
                return this.dataHeader;
            }
            set
            {
                this.dataHeader = value;
            }
        }
        internal int[] Unregister
        {
            get
            {
                return this.currentCaption;
            }
            set
            {
                this.currentCaption = value;
            }
        }
        /// <summary>
        /// Image width from its tag, or -1 when the tag is absent. Width and the CCITT column count
        /// both use it.
        /// </summary>
        internal int ExitImage
        {
            get
            {
                int uriHeader = -1;
                if(this.uriHeader.ContainsKey(AddinAttributeAddinService.versionToken))
                {
                    AddinCollectionAddinService keywordsCollection = this.uriHeader[AddinAttributeAddinService.versionToken];
                    uriHeader = keywordsCollection.FormatConfig;
                }
                return uriHeader;
            }
        }
        /// <summary>
        /// Image height from its tag, or -1 when the tag is absent.
        /// </summary>
        internal int ExtractDrive
        {
            get
            {
                int uriHeader = -1;
                if(this.uriHeader.ContainsKey(AddinAttributeAddinService.dataHeader))
                {
                    AddinCollectionAddinService keywordsCollection = this.uriHeader[AddinAttributeAddinService.dataHeader];
                    uriHeader = keywordsCollection.FormatConfig;
                }
                return uriHeader;
            }
        }

        /// <summary>
        /// Throws TiffDecodeException when the colour-kind tag is missing. When their tags are
        /// absent, the compression kind defaults to the uriHeader case (strips written as stored)
        /// and the predictor defaults to 1.
        /// </summary>
        internal PdfCosStream Detach()
        {
            AddinCollectionAddinService uriHeader = null;
            DomainAttributeAddinService keywordsCollection = DomainAttributeAddinService.uriHeader;
            if(!this.uriHeader.ContainsKey(AddinAttributeAddinService.currentName))
            {
                throw new TiffDecodeException(VectorSiteAddinService.EditPlugin(265471));
            }
            uriHeader = this.uriHeader[AddinAttributeAddinService.currentName];
            keywordsCollection = (DomainAttributeAddinService)uriHeader.FormatConfig;
            TemplateSettingsAddinService versionToken = TemplateSettingsAddinService.uriHeader;
            if(this.uriHeader.ContainsKey(AddinAttributeAddinService.namesInstance))
            {
                AddinCollectionAddinService dataHeader = this.uriHeader[AddinAttributeAddinService.namesInstance];
                versionToken = (TemplateSettingsAddinService)dataHeader.FormatConfig;
            }
            int currentCaption = 1;
            if(this.uriHeader.ContainsKey(AddinAttributeAddinService.containerToken))
            {
                AddinCollectionAddinService menuItem = this.uriHeader[AddinAttributeAddinService.containerToken];
                currentCaption = (int)menuItem.FormatConfig;
            }
            // The colour space is set after the stream is built. A colour kind that matches no
            // case leaves ColorSpace unset.
            PdfCosStream endAction = this.UnregisterCondition(versionToken, currentCaption, keywordsCollection);
            switch(keywordsCollection)
            {
                case DomainAttributeAddinService.uriHeader:
                case DomainAttributeAddinService.keywordsCollection:
                    endAction[PdfNames.ColorSpace] =
                        PdfNames.DeviceGray;
                    break;
                case DomainAttributeAddinService.versionToken:
                    endAction[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                // Without a palette the image falls back to DeviceGray. Example: a 768-byte
                // palette gives a highest index of 255, so the array is [Indexed DeviceRGB 255
                // stream], with the palette in a FlateDecode stream.
                case DomainAttributeAddinService.dataHeader:
                    if(this.versionToken != null)
                    {
                        PdfCosStream stream = new PdfCosStream();
                        stream[PdfNames.Filter] = PdfNames.FlateDecode;
                        stream.InternalStream = TextFileStackAddinService.EditNetwork(
                            new MemoryStream(this.versionToken));
                        PdfCosArray colorSpacesArray = new PdfCosArray();
                        colorSpacesArray.Add(PdfNames.Indexed);
                        colorSpacesArray.Add(PdfNames.DeviceRGB);
                        colorSpacesArray.Add(new PdfCosNumber((double)(this.versionToken.Length / 3 - 1)));
                        colorSpacesArray.Add(stream);
                        endAction[PdfNames.ColorSpace] = colorSpacesArray;
                    }
                    else
                    {
                        endAction[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    }
                    break;
                case DomainAttributeAddinService.namesInstance:
                    endAction[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
                    break;
            }
            return endAction;
        }

        /// <summary>
        /// The parameters are the compression kind, the predictor value and the colour kind. Every
        /// branch except namesInstance fills InternalStream; namesInstance leaves the stream with
        /// no data and no filter.
        /// </summary>
        private PdfCosStream UnregisterCondition(TemplateSettingsAddinService uriHeader, int keywordsCollection, DomainAttributeAddinService versionToken)
        {
            PdfCosStream endAction = new PdfCosStream();

            endAction[PdfNames.Subtype] = PdfNames.Image;
            endAction[PdfNames.Width] = new PdfCosNumber((double)this.ExitImage);
            endAction[PdfNames.Height] = new PdfCosNumber((double)this.ExtractDrive);
            // dataHeader must hold at least one element, or this index throws.
            endAction[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this.dataHeader[0]);

            // The mask buffer exists only when an extra sample is present; it is filled by
            // DisableToolbar and dropped at the end if empty or fully opaque.
            TreeNodeLoaderAddinService maskData = null;
            // Reset on each call, because DisableToolbar only ever sets the flag and never clears
            // it.
            this.maskHasAlpha = false;
            if(this.currentCaption != null)
            {
                maskData = new TreeNodeLoaderAddinService();
            }

            TreeNodeLoaderAddinService imageData = new TreeNodeLoaderAddinService();
            switch(uriHeader)
            {
                case TemplateSettingsAddinService.uriHeader:
                    // Strips here are read straight from their byte arrays. Without extra samples
                    // they are copied byte for byte.
                    if(this.currentCaption != null)
                    {
                        for(int currentName = 0; currentName < this.keywordsCollection.Count; currentName++)
                        {
                            // Only the stripped RGB rows are written; the extra sample goes to the
                            // mask.
                            TreeNodeLoaderAddinService parentOutput = this.DisableToolbar(new MemoryStream(this.keywordsCollection[currentName]), versionToken, maskData);
                            parentOutput.WriteTo(imageData);
                        }
                    }
                    else
                    {
                        for(int currentName = 0; currentName < this.keywordsCollection.Count; currentName++)
                        {
                            imageData.Write(this.keywordsCollection[currentName],
                                0, this.keywordsCollection[currentName].Length);
                        }
                    }
                    imageData.Position = 0;
                    // The result is paired with FlateDecode, as in the other non-CCITT branches.
                    endAction.InternalStream = TextFileStackAddinService.EditNetwork(imageData);

                    endAction[PdfNames.Filter] = PdfNames.FlateDecode;
                    break;
                case TemplateSettingsAddinService.currentName:
                case TemplateSettingsAddinService.parentOutput:
                    // Each strip is decoded on its own by TextFileStackAddinService.FormatConfig
                    // before any mask split, so the split works on decoded rows.
                    for(int currentName = 0; currentName < this.keywordsCollection.Count; currentName++)
                    {
                        TreeNodeLoaderAddinService parentOutput = TextFileStackAddinService.FormatConfig(
                            new MemoryStream(this.keywordsCollection[currentName]));
                        if(this.currentCaption != null)
                        {
                            parentOutput = this.DisableToolbar(parentOutput, versionToken, maskData);
                        }
                        parentOutput.WriteTo(imageData);
                    }

                    imageData.Position = 0;
                    endAction.InternalStream = TextFileStackAddinService.EditNetwork(imageData);
                    endAction[PdfNames.Filter] = PdfNames.FlateDecode;
                    break;
                case TemplateSettingsAddinService.currentCaption:
                    PdfCosDictionary attributes = new PdfCosDictionary();
                    // Predictor parameters: Colors is the samples per pixel, and Columns reuses
                    // the Width number object. Predictor 2 is the TIFF horizontal-differencing
                    // predictor.
                    attributes[PdfNames.Colors] = new PdfCosNumber((double)this.dataHeader.Length);
                    attributes[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this.dataHeader[0]);
                    attributes[PdfNames.Columns] = endAction[PdfNames.Width];
                    attributes[PdfNames.Predictor] = new PdfCosNumber(2d);

                    ProjectDictionaryAddinService ps = new ProjectDictionaryAddinService(null);

                    for(int currentName = 0; currentName < this.keywordsCollection.Count; currentName++)
                    {
                        // The same decoder object is reused for all strips and is passed null
                        // before each one.
                        ps.EditPlugin(null);
                        TreeNodeLoaderAddinService parentOutput = ps.QuoteMenu(new MemoryStream(this.keywordsCollection[currentName]));

                        // Only predictor value 2 triggers the pass with these parameters; the
                        // default of 1 skips it.
                        if(keywordsCollection == 2)
                        {
                            parentOutput = TextFileStackAddinService.ChangeIcon(parentOutput, attributes);
                        }

                        if(this.currentCaption != null)
                        {
                            parentOutput = this.DisableToolbar(parentOutput, versionToken, maskData);
                        }
                        parentOutput.WriteTo(imageData);
                    }

                    imageData.Position = 0;
                    endAction.InternalStream = TextFileStackAddinService.EditNetwork(imageData);
                    endAction[PdfNames.Filter] = PdfNames.FlateDecode;
                    break;
                case TemplateSettingsAddinService.keywordsCollection:
                case TemplateSettingsAddinService.versionToken:
                case TemplateSettingsAddinService.dataHeader:
                    PdfCosDictionary columns = new PdfCosDictionary();
                    columns[PdfNames.Columns] = new PdfCosNumber((double)this.ExitImage);
                    // K is 1, 0 or -1 for the three CCITT kinds in their case order. BlackIs1 is
                    // set only for the uriHeader colour kind.
                    columns[PdfNames.K] = new PdfCosNumber(uriHeader == TemplateSettingsAddinService.keywordsCollection ? 1d : uriHeader == TemplateSettingsAddinService.versionToken ? 0d : -1d);
                    if(versionToken == DomainAttributeAddinService.uriHeader)
                    {
                        columns[PdfNames.BlackIs1] = new PdfCosBoolean(true);
                    }

                    // The strips are decoded into one continuous bitmap, which CcittEncoder then
                    // encodes as a whole from the width and height.
                    TemplateStreamAddinService baseDraw = new TemplateStreamAddinService(columns);
                    for(int currentName = 0; currentName < this.keywordsCollection.Count; currentName++)
                    {
                        TreeNodeLoaderAddinService parentOutput = baseDraw.DeleteStore(
                            new MemoryStream(this.keywordsCollection[currentName]));
                        parentOutput.WriteTo(imageData);
                    }

                    imageData.Position = 0;
                    CcittEncoder ccittEncoder = new CcittEncoder(this.ExitImage, this.ExtractDrive, imageData);
                    endAction.InternalStream = ccittEncoder.Encode();
                    endAction[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                    // columns is changed only after all strips are decoded, so the decoder sees
                    // the original K and BlackIs1. The output is then described as K = -1 with
                    // BlackIs1 false, whatever the input kind.
                    columns[PdfNames.K] = new PdfCosNumber(-1d);
                    columns[PdfNames.BlackIs1] = new PdfCosBoolean(false);
                    endAction[PdfNames.DecodeParms] = columns;
                    break;
                case TemplateSettingsAddinService.namesInstance:
                    break;
            }

            if(maskData != null)
            {
                // When every alpha value was 255 or none was written, no SMask is attached.
                if(maskData.Length > 0 && this.maskHasAlpha)
                {
                    // The mask matches the image's width and height at 8 bits per value in
                    // DeviceGray, one byte per pixel as DisableToolbar writes it.
                    PdfCosStream mask = new PdfCosStream();
                    mask[PdfNames.Width] = new PdfCosNumber((double)this.ExitImage);
                    mask[PdfNames.Height] = new PdfCosNumber((double)this.ExtractDrive);
                    mask[PdfNames.BitsPerComponent] = new PdfCosNumber(8d);
                    mask[PdfNames.Filter] = PdfNames.FlateDecode;
                    mask[PdfNames.Subtype] = PdfNames.Image;
                    mask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    mask.InternalStream = TextFileStackAddinService.EditNetwork(maskData);
                    endAction[PdfNames.SMask] = mask;
                }
            }
            return endAction;
        }
        /// <summary>
        /// The parameters are the row source, the colour kind and the mask sink, which is null when
        /// no mask is kept. Rows are read one buffer at a time. Only the RGB colour kind sizes the
        /// buffers: samples per pixel × width bytes in, and 3 × width bytes out.
        /// </summary>
        private TreeNodeLoaderAddinService DisableToolbar(Stream uriHeader, DomainAttributeAddinService keywordsCollection, Stream versionToken)
        {
            TreeNodeLoaderAddinService dataHeader = new TreeNodeLoaderAddinService();

            int pixelSource = 0;
            int paddedData = 0;
            int imageWidth = this.ExitImage;
            bool hasAlpha = false;
            if(keywordsCollection == DomainAttributeAddinService.versionToken)
            {
                pixelSource = (this.dataHeader.Length) * imageWidth;
                paddedData = 3 * imageWidth;
            }

            byte[] currentCaption = new byte[pixelSource];

            byte[] pixelAttrs = new byte[paddedData];

            while(uriHeader.Read(currentCaption, 0, currentCaption.Length) > 0)
            {
                for(int n = 0; n < imageWidth; ++n)
                {
                    // Example: with width 2 and 4 samples, the row reads [R G B A R G B A]. Bytes
                    // 0–2 and 4–6 go into a 6-byte RGB row.
                    Array.Copy(currentCaption, (n * this.dataHeader.Length), pixelAttrs, 3 * n, 3);
                }

                if(versionToken != null)
                {
                    for(int n = 0; n < imageWidth; ++n)
                    {
                        // The offset 4 * n + 3 picks the fourth sample of each pixel. In the
                        // example, bytes 3 and 7 go to the mask.
                        versionToken.WriteByte(currentCaption[(4 * n) + 3]);

                        if(currentCaption[(4 * n) + 3] != 255)
                        {
                            hasAlpha = true;
                        }
                    }
                }
                dataHeader.Write(pixelAttrs, 0, pixelAttrs.Length);
            }
            // A strip with any non-opaque alpha marks the mask as needed so the caller attaches
            // the SMask.
            if(hasAlpha)
            {
                this.maskHasAlpha = true;
            }
            return dataHeader;
        }
    }
}
