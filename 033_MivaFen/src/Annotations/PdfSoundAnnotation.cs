/*
 * Keeps a sound annotation in sync with its COS dictionary: the annotation entries sit in
 * UpdateQueue and the audio sits in a separate stream under /Sound, held in soundStream.
 * Properties read and write that dictionary and stream directly, and the color and appearance
 * setters call CleanContext, whose override here has an empty body. For XFDF, the Write methods
 * export the icon, colors, sample parameters and raw stream bytes. AddConfig reads them back by
 * assigning the same public properties, so their setter checks also apply to imported values.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents Sound annotation which plays sound.
    /// </summary>
    public class PdfSoundAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Both constructors leave this non-null, which is why the sample and payload properties
        /// dereference it without a null check.
        /// </summary>
        PdfCosStream soundStream;

        /// <summary>
        /// Initializes new instance of PdfSoundAnnotation class.
        /// </summary>
        public PdfSoundAnnotation()
        {
            UpdateQueue[PdfNames.Subtype] = PdfNames.Sound;
            // The default icon is /Note rather than Speaker or Microphone; IconName reads it back
            // as "Note".
            UpdateQueue[PdfNames.Name] = PdfNames.Note;
            // A new annotation starts with a 20 by 20 rectangle at the origin.
            UpdateQueue[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 20, 20 });
            // Three zero components: InteriorColor reads this as RGB black, since each channel is
            // (byte)(255 * 0 + 0.5) = 0.
            UpdateQueue[PdfNames.C] = new PdfCosArray(new double[3]);

            soundStream = new PdfCosStream();
            UpdateQueue[PdfNames.Sound] = soundStream;
            // /Type is set on the stream after it is placed under /Sound, and nothing else is
            // written to it until a sample property or SoundPayload is set.
            soundStream[PdfNames.Type] = PdfNames.Sound;

            annotationType = PdfAnnotationType.Sound;

            NoZoom = true;
            NoRotate = true;
            Print = true;

            // Because this class's CleanContext override is empty, this call builds no appearance
            // stream.
            CleanContext(true);
        }

        /// <summary>
        /// Initializes new instance of PdfSoundAnnotation class.
        /// </summary>
        internal PdfSoundAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            annotationType = PdfAnnotationType.Sound;

            // The cast yields null both when /Sound is missing and when it holds something other
            // than a stream.
            soundStream = UpdateQueue[PdfNames.Sound] as PdfCosStream;

            if (soundStream == null)
            {
                soundStream = new PdfCosStream();
                // A loaded annotation with no usable sound gets an empty stream, so the getters
                // read defaults instead of failing.
                UpdateQueue[PdfNames.Sound] = soundStream;
            }

            // /Type is written even on an existing stream, so a loaded stream always carries /Type
            // /Sound.
            soundStream[PdfNames.Type] = PdfNames.Sound;
        }

        /// <summary>
        /// Gets or sets icon name.
        /// </summary>
        public string IconName
        {
            get
            {
                // The leading "/" of the stored name is removed before the name is passed through
                // Uwp.TeltanexQueue.RebuildActivity; a missing /Name gives "/", which reads back as
                // an empty string before that call.
                return Uwp.TeltanexQueue.RebuildActivity(UpdateQueue.JoinForm("/Name", "/").Substring(1));
            }
            set
            {
                // An empty string is rejected with the same ArgumentNullException as null, under
                // the parameter name "Name".
                if ((value == null) || (value == ""))
                {
                    throw new ArgumentNullException("Name");
                }

                // Comparing against the current getter result means assigning the name already
                // shown writes nothing and triggers no redraw.
                if (value != IconName)
                {
                    // A standard name is stored as given and redraws the appearance; any other
                    // name is passed through Uwp.TeltanexQueue.HideRegistry first and does not
                    // redraw.
                    if (PdfTextAnnotationName.IsStandardName(value))
                    {
                        UpdateQueue[PdfNames.Name] = new PdfCosName("/" + value);
                        CleanContext(true);
                    }
                    else
                    {
                        UpdateQueue[PdfNames.Name] = new PdfCosName("/" + Uwp.TeltanexQueue.HideRegistry(value));
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets annotation interior color.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor result = null;

                // A missing /C, or one that is not an array, leaves the result null.
                if (UpdateQueue[PdfNames.C] is PdfCosArray colorArray)
                {
                    double[] colors = colorArray.DisableDeployment();

                    // Only 1, 3 or 4 components map to a color; any other length also returns
                    // null.
                    switch (colors.Length)
                    {
                        case 1:
                            result = new PdfGrayColor(colors[0]);
                            break;

                        case 3:
                            // Components in 0..1 are scaled and rounded to bytes, e.g. 0.5 gives
                            // 255 * 0.5 + 0.5 = 128 and 1.0 gives 255.5, truncated to 255.
                            result = new PdfRgbColor((byte)((255 * colors[0]) + 0.5), (byte)((255 * colors[1]) + 0.5), (byte)((255 * colors[2]) + 0.5));
                            break;

                        case 4:
                            result = new PdfCmykColor(colors[0], colors[1], colors[2], colors[3]);
                            break;
                    }
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    // Only Gray, RGB and CMYK fit the 1, 3 or 4 component layouts the getter
                    // understands.
                    if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                    {
                        throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
                    }

                    // The color's RebuildAssembly components are stored as the /C number array.
                    double[] colors = value.RebuildAssembly;
                    UpdateQueue[PdfNames.C] = new PdfCosArray(colors);
                }
                else
                {
                    // Once /C is cleared it is no longer an array, so the getter returns null.
                    UpdateQueue[PdfNames.C] = null;
                }

                CleanContext(true);
            }
        }

        /// <summary>
        /// Gets or sets annotation outline color.
        /// </summary>
        public PdfColor OutlineColor
        {
            get
            {
                // Unlike InteriorColor, this getter never returns null; a missing "/XFPDF:OC"
                // entry reads as RGB black.
                PdfColor result = new PdfRgbColor(0, 0, 0);

                // "/XFPDF:OC" is a custom key, so the outline color is kept only by code that
                // reads this same entry.
                if (UpdateQueue["/XFPDF:OC"] is PdfCosArray colorArray)
                {
                    double[] colors = colorArray.DisableDeployment();

                    switch (colors.Length)
                    {
                        case 1:
                            result = new PdfGrayColor(colors[0]);
                            break;

                        case 3:
                            result = new PdfRgbColor((byte)((255 * colors[0]) + 0.5), (byte)((255 * colors[1]) + 0.5), (byte)((255 * colors[2]) + 0.5));
                            break;

                        case 4:
                            result = new PdfCmykColor(colors[0], colors[1], colors[2], colors[3]);
                            break;
                    }
                }

                return result;
            }
            set
            {
                if (value == null)
                {
                    // Null is rejected here, whereas InteriorColor accepts null to clear its
                    // entry.
                    throw new ArgumentNullException("OutlineColor");
                }

                if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                {
                    throw new ArgumentOutOfRangeException("OutlineColor", "OutlineColor must be Gray, RGB or CMYK.");
                }

                double[] colors = value.RebuildAssembly;
                UpdateQueue["/XFPDF:OC"] = new PdfCosArray(colors);
                CleanContext(true);
            }
        }

        /// <summary>
        /// Gets or sets the normal annotation appearance.
        /// </summary>
        public override PdfAnnotationAppearance NormalAppearance
        {
            get
            {
                return appearance;
            }
            set
            {
                // Assigning the same object again changes nothing and keeps the existing /AP.
                if (appearance != value)
                {
                    appearance = value;

                    if (appearance != null)
                    {
                        // A new /AP dictionary with only /N replaces whatever /AP was there
                        // before.
                        var ap = new PdfCosDictionary();
                        ap[PdfNames.N] = appearance.ContentStreamContainer;

                        UpdateQueue[PdfNames.AP] = ap;

                        // Marks the appearance as supplied from outside rather than generated.
                        hasStandardAppearance = false;

                        PdfVisualRectangle rect = VisualRectangle;

                        // The visual rectangle is resized to the appearance's width and height so
                        // the icon is shown at its drawn size.
                        if (rect != null)
                        {
                            rect.Width = appearance.Width;
                            rect.Height = appearance.Height;

                            // /Rect is rewritten only when the annotation is on a page, since
                            // Uwp.IconTree.ToggleView needs that page to convert the rectangle.
                            if (page != null)
                            {
                                PdfStandardRectangle stdrect = Uwp.IconTree.ToggleView(rect, page);
                                UpdateQueue[PdfNames.Rect] = stdrect.UnregisterClient;
                            }
                        }
                    }
                    else
                    {
                        // Clearing the appearance removes /AP but leaves hasStandardAppearance and
                        // /Rect as they were.
                        UpdateQueue[PdfNames.AP] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets sampling rate.
        /// </summary>
        public double SamplingRate
        {
            get
            {
                // A missing /R reads as 0.0, which the setter also accepts; only negative rates
                // are rejected.
                return soundStream.CleanContext("/R", 0.0);
            }
            set
            {
                if (value < 0.0)
                {
                    throw new ArgumentOutOfRangeException("SamplingRate", "SamplingRate cannot be less than zero.");
                }

                soundStream[PdfNames.R] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets number of sound channels.
        /// </summary>
        public int SoundChannels
        {
            get
            {
                // This /C lives in the sound stream, not the annotation's color entry; when
                // missing it reads as 0, below the minimum of 1 the setter enforces.
                return soundStream.HideIcon("/C", 0);
            }
            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("SoundChannels", "SoundChannels cannot be less than 1.");
                }

                soundStream[PdfNames.C] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets number of bits per sample.
        /// </summary>
        public int BitsPerSample
        {
            get
            {
                return soundStream.HideIcon("/B", 0);
            }
            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("BitsPerSample", "BitsPerSample cannot be less than 1.");
                }

                soundStream[PdfNames.B] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets encoding scheme of sound data.
        /// </summary>
        public PdfSoundAnnotationDataEncoding SoundEncoding
        {
            get
            {
                // A missing /E, or any name not listed below, reads as Raw.
                PdfSoundAnnotationDataEncoding result = PdfSoundAnnotationDataEncoding.Raw;
                string value = soundStream.JoinForm("/E", "");

                switch (value)
                {
                    case "/Raw":
                        result = PdfSoundAnnotationDataEncoding.Raw;
                        break;

                    case "/Signed":
                        result = PdfSoundAnnotationDataEncoding.Signed;
                        break;

                    // The stored name uses a lowercase "mu", so "/MuLaw" would not match and would
                    // read as Raw.
                    case "/muLaw":
                        result = PdfSoundAnnotationDataEncoding.MuLaw;
                        break;

                    case "/ALaw":
                        result = PdfSoundAnnotationDataEncoding.ALaw;
                        break;
                }

                return result;
            }
            set
            {
                // Raw, and any enum value not listed below, is written as /Raw.
                string par = "/Raw";

                switch (value)
                {
                    case PdfSoundAnnotationDataEncoding.ALaw:
                        par = "/ALaw";
                        break;

                    case PdfSoundAnnotationDataEncoding.Signed:
                        par = "/Signed";
                        break;

                    case PdfSoundAnnotationDataEncoding.MuLaw:
                        par = "/muLaw";
                        break;
                }

                soundStream[PdfNames.E] = new PdfCosName(par);
            }
        }

        /// <summary>
        /// Gets or sets sound data stream.
        /// </summary>
        public byte[] SoundPayload
        {
            get
            {
                // Reads the stream after its filters are decoded, so this returns the plain sample
                // bytes rather than the stored encoded form.
                return (soundStream.DecodedStream as PdfBlockStream).ToArray();
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("SoundPayload", "SoundPayload cannot be null.");
                }

                var ms = new MemoryStream(value);
                // The bytes go through Filter.Allocate, and /Filter is set to FlateDecode,
                // replacing any earlier filter entry so readers decode the stream that way.
                soundStream.InternalStream = Filter.Allocate(ms);
                soundStream[PdfNames.Filter] = PdfNames.FlateDecode;

                // The MemoryStream is disposed only after Filter.Allocate has consumed it.
                ms.Dispose();
                ms = null;
            }
        }
        /// <summary>
        /// Left empty, so the constructor and the color and icon setters that call it do not
        /// regenerate an appearance.
        /// </summary>
        internal override void CleanContext(bool settings)
        {
        }
        protected override bool WriteXFDFStartElement(System.Xml.XmlWriter xtw)
        {
            // Returning true goes with having opened the "sound" element here.
            xtw.WriteStartElement("sound");
            return true;
        }
        protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            if (InteriorColor != null)
            {
                // The interior color is converted to RGB before CleanServer formats it, so Gray
                // and CMYK colors are exported as RGB.
                xtw.WriteAttributeString("color", InteriorColor.ToRgbColor().CleanServer());
            }

            xtw.WriteAttributeString("icon", IconName);
            xtw.WriteAttributeString("rate", SamplingRate.ToString());
            xtw.WriteAttributeString("bits", BitsPerSample.ToString());
            xtw.WriteAttributeString("channels", SoundChannels.ToString());
            // The lowercased enum names are "raw", "signed", "mulaw" and "alaw", the same strings
            // AddConfig matches on import.
            xtw.WriteAttributeString("encoding", SoundEncoding.ToString().ToLowerInvariant());
        }
        protected override void WriteXFDFChildNodes(System.Xml.XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);

            // InternalStream holds the bytes still encoded, which is why the element says mode
            // "raw" and lists the filters needed to decode them.
            byte[] data = soundStream.InternalStream.ToArray();
            xtw.WriteStartElement("data");
            xtw.WriteAttributeString("mode", "raw");
            xtw.WriteAttributeString("encoding", "hex");
            xtw.WriteAttributeString("length", data.Length.ToString());

            string filters = "";
            PdfCosName name = soundStream[PdfNames.Filter] as PdfCosName;

            if (name != null)
            {
                // A single filter name is written without its leading slash, e.g. "/FlateDecode"
                // becomes "FlateDecode".
                filters = name.Value.Substring(1);
            }
            else
            {
                PdfCosArray array = soundStream[PdfNames.Filter] as PdfCosArray;

                if (array != null)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        name = array[i] as PdfCosName;

                        if (name != null)
                        {
                            // Array entries each get a trailing comma, e.g. "FlateDecode,", and
                            // the empty token after the last comma matches nothing on import.
                            filters += name.Value.Substring(1) + ",";
                        }
                    }
                }
            }

            xtw.WriteAttributeString("filter", filters);
            StringBuilder sb = new StringBuilder();
            // Uwp.WindowTree.RebuildActivity appends all the bytes to sb as the element's text,
            // under encoding="hex".
            Uwp.WindowTree.RebuildActivity(data, 0, data.Length, sb);
            xtw.WriteString(sb.ToString());
            xtw.WriteEndElement();
        }
        internal override void AddConfig(XmlNode node, XmlNameCache nameCache)
        {
            // The base class reads its shared attributes first, then the sound-specific ones are
            // applied through the property setters.
            base.AddConfig(node, nameCache);

            if (node.Attributes.TryGetValue(nameCache.GetName("color"), out string value))
            {
                InteriorColor = PdfRgbColor.EnableXmlFile(value);
            }

            if (node.Attributes.TryGetValue(nameCache.GetName("icon"), out value))
            {
                // This goes through the IconName setter, so an empty icon attribute throws
                // ArgumentNullException.
                IconName = value;
            }

            if (node.Attributes.TryGetValue(nameCache.GetName("rate"), out value))
            {
                double double_value;
                // NumberStyles.Integer parses "44100" but fails on "44100.5", leaving 0, so
                // SamplingRate is then set to 0.
                double.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out double_value);
                SamplingRate = double_value;
            }

            if (node.Attributes.TryGetValue(nameCache.GetName("bits"), out value))
            {
                int int_value;
                // A failed parse leaves 0, which the BitsPerSample setter rejects with
                // ArgumentOutOfRangeException.
                int.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out int_value);
                BitsPerSample = int_value;
            }

            if (node.Attributes.TryGetValue(nameCache.GetName("channels"), out value))
            {
                int int_value;
                // Same as bits: an unparsable value becomes 0 and the SoundChannels setter throws.
                int.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out int_value);
                SoundChannels = int_value;
            }

            // A missing encoding leaves value null and an unknown one matches no case; either way
            // SoundEncoding keeps its current value.
            node.Attributes.TryGetValue(nameCache.GetName("encoding"), out value);

            switch (value)
            {
                case "raw":
                    SoundEncoding = PdfSoundAnnotationDataEncoding.Raw;
                    break;

                case "signed":
                    SoundEncoding = PdfSoundAnnotationDataEncoding.Signed;
                    break;

                case "mulaw":
                    SoundEncoding = PdfSoundAnnotationDataEncoding.MuLaw;
                    break;

                case "alaw":
                    SoundEncoding = PdfSoundAnnotationDataEncoding.ALaw;
                    break;
            }

            // Without a data child, the sound stream and its /Filter are left unchanged.
            XmlNode data = node.SelectSingleNode("data");

            if (data != null)
            {
                if (!data.Attributes.TryGetValue(nameCache.GetName("mode"), out string attrMode))
                {
                    // When the lowercase "mode" attribute is absent, the uppercase "MODE" spelling
                    // is also looked up.
                    data.Attributes.TryGetValue(nameCache.GetName("MODE"), out attrMode);
                }

                data.Attributes.TryGetValue(nameCache.GetName("encoding"), out string attrEncoding);
                string content = data.Content;
                byte[] streamData = null;

                if (attrEncoding == "hex")
                {
                    // Line breaks and spaces are removed first so that every two characters form
                    // one byte, e.g. "0A 1F" becomes "0A1F", giving bytes 0x0A and 0x1F.
                    content = content.Replace("\n", "");
                    content = content.Replace("\r", "");
                    content = content.Replace(" ", "");
                    // Integer division drops an unpaired last character, so "0A1" gives a single
                    // byte.
                    streamData = new byte[content.Length / 2];

                    for (int i = 0; i < streamData.Length; i++)
                    {
                        // An invalid pair leaves that byte at 0 instead of stopping the import.
                        byte.TryParse(content.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out streamData[i]);
                    }
                }
                else if (attrEncoding == "ascii")
                {
                    // Text marked as ascii is turned into bytes by Uwp.WindowTree.ToggleView.
                    streamData = Uwp.WindowTree.ToggleView(content);
                }

                // The stream is replaced even when the encoding is neither hex nor ascii, so such
                // data leaves the sound empty.
                soundStream.InternalStream = new PdfBlockStream();

                if (streamData != null)
                {
                    soundStream.InternalStream.Position = 0;
                    soundStream.InternalStream.Write(streamData, 0, streamData.Length);
                }

                if (data.Attributes.TryGetValue(nameCache.GetName("filter"), out string att_fil))
                {
                    PdfCosArray filterArray = new PdfCosArray();
                    // Only "FlateDecode" tokens are kept, so "FlateDecode," yields a one-entry
                    // array and other filter names are dropped.
                    string[] types = att_fil.Split(',');

                    foreach (string type in types)
                    {
                        if (type == "FlateDecode")
                        {
                            filterArray.Add(PdfNames.FlateDecode);
                        }
                    }

                    // When the filter attribute is absent, /Filter keeps its earlier value even
                    // though the stream bytes were replaced.
                    soundStream[PdfNames.Filter] = filterArray;
                }
            }
        }
    }
}
