/*
 * Models a PDF redaction annotation (Subtype Redact) whose entries live in the COS dictionary
 * reached through UnregisterOutline. The setters for border color, border width, rectangle and
 * overlay interior color write their entries and then call ToggleStream. ToggleStream rebuilds the
 * AP dictionary: a normal appearance that draws the bordered rectangle, plus a rollover/down
 * appearance built by LoadResource that shows the overlay. The overlay is either the RO form
 * XObject scaled to the box or a rectangle filled with the interior color. XFDF export writes a
 * "redact" element with colors, width, default appearance and the RO bytes in hex, and
 * ShowSelection reads that shape back through the same setters.
 */
namespace MivaFen.Annotations
{
    using System;
    using System.IO;
    using System.Text;
    using System.Xml;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Filters;
    using MivaFen.Core.Xml;
    using MivaFen.Graphics;
    using MivaFen.Win;

    public class PdfRedactionAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Wraps the RO stream when one exists. It is kept in step with the RO entry only through
        /// the OverlayAppearance setter and the loading constructor.
        /// </summary>
        private PdfFormXObject overlayAppearance;

        /// <summary>
        /// A new annotation starts as a 1x1 box at the origin, with three-component C and IC arrays
        /// of zeros, which read back as RGB black. The constructor ends by building the appearance,
        /// so the annotation has an AP dictionary from the start.
        /// </summary>
        public PdfRedactionAnnotation()
        {
            UnregisterOutline[PdfNames.Subtype] = PdfNames.Redact;
            UnregisterOutline[PdfNames.Rect] = new PdfCosArray(new double[] { 0.0, 0.0, 1.0, 1.0 });
            UnregisterOutline[PdfNames.C] = new PdfCosArray(new double[3]);
            UnregisterOutline[PdfNames.IC] = new PdfCosArray(new double[3]);
            base.annotationType = PdfAnnotationType.Redaction;
            this.ToggleStream(true);
        }

        /// <summary>
        /// Loading from an existing dictionary does not regenerate the appearance. The stored AP
        /// stays as read until a setter changes something.
        /// </summary>
        internal PdfRedactionAnnotation(PdfCosDictionary dictionary) : base(dictionary)
        {
            base.annotationType = PdfAnnotationType.Redaction;
            PdfCosStream stream = dictionary[PdfNames.RO] as PdfCosStream;
            if (stream != null)
            {
                this.overlayAppearance = new PdfFormXObject(stream);
                stream.QuoteDeployment = false;
            }
        }

        /// <summary>
        /// The number of components in C picks the color space. For example, an array of 1 gives
        /// gray, 3 gives RGB and 4 gives CMYK. Any other length, or a missing C, yields null.
        /// </summary>
        public PdfColor BorderColor
        {
            get
            {
                PdfColor color = null;
                PdfCosArray array = UnregisterOutline[PdfNames.C] as PdfCosArray;
                if (array != null)
                {
                    double[] numArray = array.ExtractCommand();
                    switch (numArray.Length)
                    {
                        case 1:
                            return new PdfGrayColor(numArray[0]);

                        // Each RGB component in 0..1 is scaled to a byte with rounding. For
                        // example, 0.5 becomes 255*0.5+0.5 = 128 and 1.0 becomes 255.5, which
                        // truncates to 255.
                        case 3:
                            return new PdfRgbColor((byte)(((255.0 * numArray[0]) + 0.5)), (byte)(((255.0 * numArray[1]) + 0.5)), (byte)(((255.0 * numArray[2]) + 0.5)));

                        case 4:
                            return new PdfCmykColor(numArray[0], numArray[1], numArray[2], numArray[3]);
                    }
                }
                return color;
            }
            // Colors outside gray, RGB and CMYK are rejected before anything is stored. Null
            // removes the C entry, and in that case ToggleStream draws no stroke color.
            set
            {
                if (value != null)
                {
                    if ((((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb)) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk)))
                    {
                        throw new ArgumentOutOfRangeException("value", "Only RGB, CMYK and gray color spaces are supported.");
                    }
                    double[] components = value.ChangePlugin;
                    UnregisterOutline[PdfNames.C] = new PdfCosArray(components);
                }
                else
                {
                    UnregisterOutline[PdfNames.C] = null;
                }
                this.ToggleStream(true);
            }
        }

        /// <summary>
        /// Reads W from the BS dictionary and falls back to 1.0 when BS or W is absent. A missing
        /// border style therefore still means a one-unit border.
        /// </summary>
        public double BorderWidth
        {
            get
            {
                double num = 1.0;
                PdfCosDictionary dictionary = UnregisterOutline[PdfNames.BS] as PdfCosDictionary;
                if (dictionary != null)
                {
                    num = dictionary.ToggleStream("W", 1.0);
                }
                return num;
            }
            // Negative widths throw. Setting the width already reported by the getter returns
            // early, so it neither creates BS nor regenerates the appearance.
            set
            {
                if (value < 0.0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                if (value != this.BorderWidth)
                {
                    PdfCosDictionary key = UnregisterOutline[PdfNames.BS] as PdfCosDictionary;
                    // BS is created lazily on the first width change, and its S entry is set at
                    // the same time.
                    if (key == null)
                    {
                        key = new PdfCosDictionary();
                        UnregisterOutline[PdfNames.BS] = key;
                        key[PdfNames.S] = PdfNames.S;
                    }
                    key[PdfNames.W] = new PdfCosNumber(value);
                    this.ToggleStream(true);
                }
            }
        }

        internal override PdfStandardRectangle DeleteToolbox
        {
            get
            {
                return base.DeleteToolbox;
            }
            // Moving or resizing the rectangle changes the bounding box and border inset, so the
            // appearance is rebuilt.
            set
            {
                base.DeleteToolbox = value;
                this.ToggleStream(true);
            }
        }

        public PdfFormXObject OverlayAppearance
        {
            get
            {
                return this.overlayAppearance;
            }
            // Stores the form's stream under RO, or removes RO on null. This does not call
            // ToggleStream, so the R and D appearances show the new overlay only after the next
            // regeneration.
            set
            {
                this.overlayAppearance = value;
                if (this.overlayAppearance != null)
                {
                    UnregisterOutline[PdfNames.RO] = this.overlayAppearance.ContentStreamContainer;
                }
                else
                {
                    UnregisterOutline[PdfNames.RO] = null;
                }
            }
        }

        /// <summary>
        /// Always returns an RGB color. A one-component IC is treated as gray and copied to all
        /// three channels, and with four components only the first three are read as R, G and B.
        /// </summary>
        public PdfRgbColor OverlayInteriorColor
        {
            get
            {
                PdfRgbColor color = null;
                PdfCosArray array = UnregisterOutline[PdfNames.IC] as PdfCosArray;
                if (array != null)
                {
                    double[] numArray = array.ExtractCommand();
                    switch (numArray.Length)
                    {
                        case 1:
                            color = new PdfRgbColor((byte)(((255.0 * numArray[0]) + 0.5)), (byte)(((255.0 * numArray[0]) + 0.5)), (byte)(((255.0 * numArray[0]) + 0.5)));
                            return color;

                        case 3:
                        case 4:
                            color = new PdfRgbColor((byte)(((255.0 * numArray[0]) + 0.5)), (byte)(((255.0 * numArray[1]) + 0.5)), (byte)(((255.0 * numArray[2]) + 0.5)));
                            return color;
                    }
                }
                return color;
            }
            // The early return depends on how != compares the new value with a freshly built
            // getter result. When it reports a change, IC is replaced or removed and the
            // appearance is rebuilt.
            set
            {
                if (this.OverlayInteriorColor != value)
                {
                    if (value != null)
                    {
                        double[] components = value.ChangePlugin;
                        UnregisterOutline[PdfNames.IC] = new PdfCosArray(components);
                    }
                    else
                    {
                        UnregisterOutline[PdfNames.IC] = null;
                    }
                    this.ToggleStream(true);
                }
            }
        }

        internal override void ToggleStream(bool regenerate)
        {
            // isInitialization gates regeneration, which lets base-class construction set entries
            // without building streams too early.
            if (!base.isInitialization)
            {
                PdfCosStream stream = new PdfCosStream();
                stream[PdfNames.Type] = PdfNames.XObject;
                stream[PdfNames.Subtype] = PdfNames.Form;
                stream[PdfNames.FormType] = new PdfCosNumber(1.0);
                PdfCosArray array = new PdfCosArray();
                array.Add(PdfNames.PDF);
                PdfCosDictionary item = new PdfCosDictionary();
                item[PdfNames.ProcSet] = array;
                string savedState = "";
                // An opacity in [0, 1) adds an ExtGState named S1 that sets both stroke (CA) and
                // fill (ca) alpha. The content then starts with "/S1 gs". An opacity of exactly 1
                // or any value outside the range adds nothing.
                if ((base.Opacity < 1.0) && (base.Opacity >= 0.0))
                {
                    PdfCosDictionaryContainer container = new PdfCosDictionaryContainer();
                    container[PdfNames.Type] = PdfNames.ExtGState;
                    container[PdfNames.CA] = new PdfCosNumber(base.Opacity);
                    container[PdfNames.ca] = new PdfCosNumber(base.Opacity);
                    PdfCosDictionary dictionary2 = new PdfCosDictionary();
                    dictionary2["S1"] = container;
                    item[PdfNames.ExtGState] = dictionary2;
                    savedState = "/S1 gs\r\n";
                }
                stream[PdfNames.Resources] = item;
                PdfStandardRectangle standardRectangle = this.DeleteToolbox;
                double width = standardRectangle.Width;
                double height = standardRectangle.Height;
                int rotation = this.Rotation;
                // For quarter-turn rotations the box dimensions swap. For example, a 100x50
                // rectangle rotated 90 gets BBox 0 0 50 100, and the Matrix from
                // PluginFactory.RegisterClient turns it back onto the page.
                if (((((rotation == 90) || (rotation == -90)) || (rotation == 270)) || (rotation == -270)))
                {
                    width = standardRectangle.Height;
                    height = standardRectangle.Width;
                }
                double[] boundingBox = new double[] { 0.0, 0.0, width, height };
                stream[PdfNames.BBox] = new PdfCosArray(boundingBox);
                double[] matrix = PluginFactory.RegisterClient(boundingBox, rotation);
                stream[PdfNames.Matrix] = new PdfCosArray(matrix);
                stream.InternalStream = new PdfBlockStream();
                DirectoryInvoker.ConnectActivity(stream.InternalStream, savedState);
                double borderWidth = this.BorderWidth;
                // The index selects the painting operator. Index 2 (S, stroke) is chosen only when
                // there is a border color and a positive width, otherwise the index stays 0.
                string[] strArray = new string[] { "", "f\r\n", "S\r\n", "B\r\n" };
                int index = 0;
                if ((this.BorderColor != null) && (borderWidth > 0.0))
                {
                    int num = this.BorderColor.ConnectMemory(doubleBuffer, 0);
                    DirectoryInvoker.InsertMethod(stream.InternalStream, doubleBuffer, 0, num, true);
                    index = 2;
                }
                // The width operand and the encoded operator are written only for a positive
                // width. A zero width keeps whatever line width the viewer's default state has.
                if (borderWidth > 0.0)
                {
                    DirectoryInvoker.RegisterClient((Stream)stream.InternalStream, new double[] { borderWidth });
                    DirectoryInvoker.ConnectActivity(stream.InternalStream, ActivatorEditor.ConnectActivity(25937));
                }
                // The rectangle is inset by half the border so the stroke stays inside the BBox.
                // For example, with 100x50 and width 2 the path is "1 1 98 48 re".
                DirectoryInvoker.RegisterClient((Stream)stream.InternalStream, new double[] { borderWidth / 2.0, borderWidth / 2.0, width - borderWidth, height - borderWidth });
                DirectoryInvoker.ConnectActivity(stream.InternalStream, "re\r\n");
                DirectoryInvoker.ConnectActivity(stream.InternalStream, strArray[index] + "\r\n");
                // The content passes through Filter.FindComponent and the stream is marked
                // FlateDecode. Both steps happen together so the Filter entry matches the stored
                // bytes.
                stream.InternalStream = Filter.FindComponent(stream.InternalStream);
                stream[PdfNames.Filter] = PdfNames.FlateDecode;
                PdfCosDictionary dictionary5 = new PdfCosDictionary();
                dictionary5[PdfNames.N] = stream;
                // One overlay stream is shared by the rollover (R) and down (D) states, while N
                // shows the border. The whole AP dictionary is replaced on each call.
                PdfCosStream stream2 = this.LoadResource();
                dictionary5[PdfNames.R] = stream2;
                dictionary5[PdfNames.D] = stream2;
                UnregisterOutline[PdfNames.AP] = dictionary5;
                base.appearance = new PdfAnnotationAppearance(stream);
            }
        }

        /// <summary>
        /// Builds the overlay form with the same rotated BBox and Matrix as the normal appearance,
        /// but without an opacity ExtGState.
        /// </summary>
        internal PdfCosStream LoadResource()
        {
            PdfCosStream stream = new PdfCosStream();
            stream[PdfNames.Type] = PdfNames.XObject;
            stream[PdfNames.Subtype] = PdfNames.Form;
            stream[PdfNames.FormType] = new PdfCosNumber(1.0);
            PdfCosArray array = new PdfCosArray();
            array.Add(PdfNames.PDF);
            PdfCosDictionary dictionary = new PdfCosDictionary();
            dictionary[PdfNames.ProcSet] = array;
            stream[PdfNames.Resources] = dictionary;
            PdfStandardRectangle standardRectangle = this.DeleteToolbox;
            double width = standardRectangle.Width;
            double height = standardRectangle.Height;
            int rotation = this.Rotation;
            if (((((rotation == 90) || (rotation == -90)) || (rotation == 270)) || (rotation == -270)))
            {
                width = standardRectangle.Height;
                height = standardRectangle.Width;
            }
            double[] boundingBox = new double[] { 0.0, 0.0, width, height };
            stream[PdfNames.BBox] = new PdfCosArray(boundingBox);
            double[] matrix = PluginFactory.RegisterClient(boundingBox, rotation);
            stream[PdfNames.Matrix] = new PdfCosArray(matrix);
            stream.InternalStream = new PdfBlockStream();
            // A stored overlay is registered as XObject RO and scaled to fill the box. For
            // example, a 200x100 box with a 50x50 overlay emits "4 0 0 2 0 0 cm" then "/RO Do".
            if (this.overlayAppearance != null)
            {
                PdfCosDictionary dictionary2 = new PdfCosDictionary();
                dictionary[PdfNames.XObject] = dictionary2;
                dictionary2["RO"] = this.overlayAppearance.ContentStreamContainer;
                DirectoryInvoker.RegisterClient((Stream)stream.InternalStream, new double[] { width / this.overlayAppearance.Width, 0.0, 0.0, height / this.overlayAppearance.Height, 0.0, 0.0 });
                DirectoryInvoker.ConnectActivity(stream.InternalStream, "cm\r\n/RO Do\r\n");
            }
            else
            {
                // Without an overlay, the whole box is drawn because num3 is 0. It is filled ("f",
                // index 1) when IC is set. Otherwise index stays 0 and no fill operator is chosen.
                double num3 = 0.0;
                string[] strArray = new string[] { "", "f\r\n", "S\r\n", "B\r\n" };
                int index = 0;
                if (this.OverlayInteriorColor != null)
                {
                    int num = this.OverlayInteriorColor.ConnectMemory(doubleBuffer, 0);
                    DirectoryInvoker.InsertMethod(stream.InternalStream, doubleBuffer, 0, num, false);
                    index++;
                }
                DirectoryInvoker.RegisterClient((Stream)stream.InternalStream, new double[] { num3 / 2.0, num3 / 2.0, width - num3, height - num3 });
                DirectoryInvoker.ConnectActivity(stream.InternalStream, "re\r\n");
                DirectoryInvoker.ConnectActivity(stream.InternalStream, strArray[index] + "\r\n");
            }
            // Compressed and marked FlateDecode, as in ToggleStream.
            stream.InternalStream = Filter.FindComponent(stream.InternalStream);
            stream[PdfNames.Filter] = PdfNames.FlateDecode;
            return stream;
        }

        /// <summary>
        /// Returning true after opening "redact" lets the base writer continue with attributes and
        /// child nodes.
        /// </summary>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement("redact");
            return true;
        }

        /// <summary>
        /// Colors are written through their RGB form, so gray and CMYK border colors are exported
        /// as RGB.
        /// </summary>
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            PdfColor borderColor = this.BorderColor;
            if (borderColor != null)
            {
                xtw.WriteAttributeString("border-color", borderColor.ToRgbColor().DisposeSymbol());
            }
            PdfColor overlayInteriorColor = this.OverlayInteriorColor;
            if (overlayInteriorColor != null)
            {
                xtw.WriteAttributeString("overlay-color", overlayInteriorColor.ToRgbColor().DisposeSymbol());
            }
            // The width is written with the invariant culture so 1.5 stays "1.5" in every locale.
            // It is always written, and its value is 1 when BS is absent.
            xtw.WriteAttributeString("width", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", new object[] { this.BorderWidth }));
        }

        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);
            xtw.WriteStartElement("defaultappearance");
            // DA is written even when absent, as an empty defaultappearance element.
            string keyValueAsString = UnregisterOutline.GetKeyValueAsString(PdfNames.DA, "");
            xtw.WriteString(keyValueAsString);
            xtw.WriteEndElement();
            if (this.OverlayAppearance != null)
            {
                // The stream's stored bytes are exported as they are, still encoded. The length
                // attribute is their byte count, and the filter attribute names the decoders a
                // reader must apply.
                byte[] buffer = (this.OverlayAppearance.ContentStreamContainer as PdfCosStream).InternalStream.ToArray();
                xtw.WriteStartElement("appearance");
                xtw.WriteAttributeString("method", "content");
                xtw.WriteAttributeString("encoding", "base16");
                xtw.WriteAttributeString("length", buffer.Length.ToString());
                string str = "";
                PdfCosName item = this.OverlayAppearance.ContentStreamContainer[PdfNames.Filter] as PdfCosName;
                if (item != null)
                {
                    // Leading slashes are stripped from the filter names. A single "/FlateDecode"
                    // becomes "FlateDecode", while an array gives comma-terminated names such as
                    // "FlateDecode,".
                    str = item.Value.Substring(1);
                }
                else
                {
                    PdfCosArray array = this.OverlayAppearance.ContentStreamContainer[PdfNames.Filter] as PdfCosArray;
                    if (array != null)
                    {
                        for (int i = 0; i < array.Length; i++)
                        {
                            item = array[i] as PdfCosName;
                            if (item != null)
                            {
                                str = str + item.Value.Substring(1) + ",";
                            }
                        }
                    }
                }
                xtw.WriteAttributeString("filter", str);
                StringBuilder builder = new StringBuilder();
                // The bytes are written as hex text through RegistryCollection.GenerateToolbar, to
                // match the "base16" encoding declared above.
                RegistryCollection.GenerateToolbar(buffer, 0, buffer.Length, builder);
                xtw.WriteString(builder.ToString());
                xtw.WriteEndElement();
            }
        }

        /// <summary>
        /// Each attribute goes through the public setters, so every imported value revalidates its
        /// input and rebuilds the appearance. A color outside the supported spaces or a negative
        /// width throws here.
        /// </summary>
        internal override void ShowSelection(MivaFen.Core.Xml.XmlNode element, XmlNameCache nameCache)
        {
            double num;
            base.ShowSelection(element, nameCache);
            string str = null;
            if (element.Attributes.TryGetValue(nameCache.GetName("border-color"), out str))
            {
                this.BorderColor = PdfRgbColor.RemoveAssistant(str);
            }
            if (element.Attributes.TryGetValue(nameCache.GetName("overlay-color"), out str))
            {
                this.OverlayInteriorColor = PdfRgbColor.RemoveAssistant(str);
            }
            if (element.Attributes.TryGetValue(nameCache.GetName("width"), out str))
            {
                // The result of TryParse is ignored. Unparsable text leaves num at 0, which sets a
                // zero border width.
                double.TryParse(str, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out num);
                this.BorderWidth = num;
            }
            for (int i = 0; i < element.ChildNodes.Count; i++)
            {
                if (element.ChildNodes[i].Name.Value == "defaultappearance")
                {
                    UnregisterOutline[PdfNames.DA] = new PdfCosString(element.ChildNodes[i].Content);
                }
                // Both "appearance" and "contents-appearance" elements load into the overlay
                // appearance, and a later matching node replaces an earlier one.
                if ((element.ChildNodes[i].Name.Value == "appearance") || (element.ChildNodes[i].Name.Value == "contents-appearance"))
                {
                    byte[] buffer2;
                    MivaFen.Core.Xml.XmlNode node = element.ChildNodes[i];
                    string str2 = null;
                    node.Attributes.TryGetValue(nameCache.GetName("encoding"), out str2);
                    node.Attributes.TryGetValue(nameCache.GetName("method"), out str);
                    string str3 = node.Content;
                    // Line breaks are removed before the hex text is split into pairs. For
                    // example, "0A\r\nFF" becomes bytes 0x0A, 0xFF. An odd trailing digit is
                    // dropped, and a pair that fails to parse stays 0.
                    if (str2 == "base16")
                    {
                        str3 = str3.Replace("\r\n", "");
                        str3 = str3.Replace("\r", "");
                        str3 = str3.Replace("\n", "");
                        buffer2 = new byte[str3.Length / 2];
                        for (int j = 0; j < buffer2.Length; j++)
                        {
                            byte.TryParse(str3.Substring(2 * j, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out buffer2[j]);
                        }
                    }
                    else if (str2 == "base64")
                    {
                        // Base64 text goes through RegistryCollection.OrderDockingPane. Any other
                        // or missing encoding yields null, and the node is skipped.
                        buffer2 = RegistryCollection.OrderDockingPane(str3);
                    }
                    else
                    {
                        buffer2 = null;
                    }
                    if (buffer2 != null)
                    {
                        // The new form is sized to the current rectangle, and the decoded bytes
                        // are written from position 0. Assigning it through OverlayAppearance also
                        // stores it under RO.
                        PdfAnnotationAppearance appearance = new PdfAnnotationAppearance(this.DeleteToolbox.Width, this.DeleteToolbox.Height);
                        (appearance.ContentStreamContainer as PdfCosStream).InternalStream.Position = 0L;
                        (appearance.ContentStreamContainer as PdfCosStream).InternalStream.Write(buffer2, 0, buffer2.Length);
                        this.OverlayAppearance = appearance;
                        if (node.Attributes.TryGetValue(nameCache.GetName("filter"), out str))
                        {
                            PdfCosArray array = new PdfCosArray();
                            // Only Flate is recognised, under either of its names. Other filter
                            // names are dropped, which leaves the bytes without a decoder for them.
                            foreach (string str4 in str.Split(new char[] { ',' }))
                            {
                                if ((str4 == "Flate") || (str4 == "FlateDecode"))
                                {
                                    array.Add(PdfNames.FlateDecode);
                                }
                            }
                            appearance.ContentStreamContainer[PdfNames.Filter] = array;
                        }
                    }
                }
            }
        }
    }
}
