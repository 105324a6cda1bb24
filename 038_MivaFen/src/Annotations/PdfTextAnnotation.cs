/*
 * Represents a PDF text annotation by reading and writing entries of the inherited
 * annotationDictionary: Subtype, Name, Rect, C, Open, State, StateModel and AP. Setters that
 * change the look (IconName for standard names, InteriorColor, OutlineColor) call
 * CreateAppearance, which rebuilds a fixed-size form XObject from the current opacity, colors and
 * icon content and installs it as the normal appearance. The public constructor writes defaults
 * before building the first appearance, while the internal one wraps an existing dictionary and
 * enforces a minimum icon size. XFDF export and import map color, icon and state to attributes,
 * and imported values go through the same setters so the appearance and the State/StateModel pair
 * stay consistent.
 */
using System;
using System.Linq;
using System.Xml;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Resources;
using MivaFen.Drawing;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Provides functionality for presenting text annotations in Adobe PDF document. Represents PDF dictionary with /Subtype /Text.
    /// </summary>
    public class PdfTextAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Side length of the square icon box. It sets the default Rect, the appearance BBox, and
        /// the fixed width and height used whenever Location or VisualRectangle is assigned.
        /// </summary>
        private const double TextAnnotationDefaultSize = 20;

        /// <summary>
        /// Initializes a new instance of the PdfTextAnnotation class.
        /// </summary>
        public PdfTextAnnotation()
        {
            // Defaults for a new annotation: the Note icon, a 0,0 to 20,20 rectangle, and a
            // three-component C array of 1,1,1, which InteriorColor reads back as RGB 255,255,255.
            annotationDictionary[PdfNames.Subtype] = PdfNames.Text;
            annotationDictionary[PdfNames.Name] = PdfNames.Note;
            annotationDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, TextAnnotationDefaultSize, TextAnnotationDefaultSize });
            annotationDictionary[PdfNames.C] = new PdfCosArray(new double[] { 1, 1, 1 });
            annotationType = PdfAnnotationType.Text;
            NoZoom = true;
            NoRotate = true;
            Print = true;
			// Called last so the generated appearance sees the defaults written above;
			// CreateAppearance returns at once while isInitialization is true.
			CreateAppearance(true);
        }

        internal PdfTextAnnotation(PdfCosDictionary annotationDictionary)
            : base(annotationDictionary)
        {
            annotationType = PdfAnnotationType.Text;
            // Icons smaller than the default box are enlarged. The width becomes 20 and LLY is
            // moved to URY - 20, so the top edge stays put and the box grows downward. For
            // example, a rectangle from (100,100) to (110,115) gets width 20 and LLY 95.
            PdfStandardRectangle annotationRectangle = DisplayRectangle;
            if (annotationRectangle.Width < TextAnnotationDefaultSize || annotationRectangle.Height < TextAnnotationDefaultSize)
            {
                annotationRectangle.Width = TextAnnotationDefaultSize;
                annotationRectangle.LLY = annotationRectangle.URY - TextAnnotationDefaultSize;
            }
            // The getter returns null when C is missing or its length is not 1, 3 or 4, so such
            // annotations get a white interior.
            if (InteriorColor == null)
                InteriorColor = PdfRgbColor.White;
            if (OutlineColor == null)
                OutlineColor = PdfRgbColor.Black;
        }

        /// <summary>
        /// Gets or sets text annotation state value.
        /// </summary>
        public PdfTextAnnotationState State
        {
            get
            {
                // Starts from NoState, derives a first guess from StateModel, then lets a
                // recognised State string override it. If State holds any other string, the
                // StateModel-based value is returned.
                PdfTextAnnotationState state = PdfTextAnnotationState.NoState;
                string mark = annotationDictionary.GetKeyValueAsString(PdfNames.StateModel, "");
                if (mark == PdfTextAnnotationStateModel.None)
                    state = PdfTextAnnotationState.None;
                else if (mark == PdfTextAnnotationStateModel.Marked)
                    state = PdfTextAnnotationState.Unmarked;
                string value = annotationDictionary.GetKeyValueAsString(PdfNames.State, "");
                if (value == FileCollection.DetachQueue(637696))
                    state = PdfTextAnnotationState.NoState;
                else if (value == "Marked")
                    state = PdfTextAnnotationState.Marked;
                else if (value == "Unmarked")
                    state = PdfTextAnnotationState.Unmarked;
                else if (value == "Accepted")
                    state = PdfTextAnnotationState.Accepted;
                else if (value == "Rejected")
                    state = PdfTextAnnotationState.Rejected;
                else if (value == "Cancelled")
                    state = PdfTextAnnotationState.Cancelled;
                else if (value == "Completed")
                    state = PdfTextAnnotationState.Completed;
                else if (value == "None")
                    state = PdfTextAnnotationState.None;
                return state;
            }
            set
            {
                // Assigning the current state is a no-op, so the dictionary is not rewritten
                // needlessly.
                if (value != State)
                {
                    if (value == PdfTextAnnotationState.NoState)
                    {
                        // NoState is stored by assigning null to both entries, which the getter
                        // reads back through its defaults.
                        annotationDictionary[PdfNames.State] = null;
                        annotationDictionary[PdfNames.StateModel] = null;
                    }
                    else
                    {
                        Hidden = true;
                        // The enum name is stored verbatim, for example Accepted becomes
                        // "Accepted", which is exactly what the getter compares against, so a set
                        // followed by a get round-trips.
                        annotationDictionary[PdfNames.State] = new PdfCosString(value.ToString());
                        // Marked and Unmarked belong to the Marked state model; every other state
                        // is paired with the None model.
                        if (value == PdfTextAnnotationState.Marked || value == PdfTextAnnotationState.Unmarked)
                        {
                            annotationDictionary[PdfNames.StateModel] = new PdfCosString(PdfTextAnnotationStateModel.Marked);
                        }
                        else
                        {
                            annotationDictionary[PdfNames.StateModel] = new PdfCosString(PdfTextAnnotationStateModel.None);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of an icon to be used in displaying the annotation from <see cref="MivaFen.Annotations.PdfTextAnnotationName"/>.
        /// </summary>
        public string IconName
        {
            get
            {
                // Name is stored with a leading slash, which Substring(1) strips before decoding.
                // With no Name entry, the default "/" reduces to an empty string.
                return PdfUtils.DecodeName(annotationDictionary.GetKeyValueAsString(PdfNames.Name, "/").Substring(1));
            }
            set
            {
                // Both null and empty input are rejected with ArgumentNullException.
                if (value == null || value == "")
                    throw new ArgumentNullException("value");
                if (value != IconName)
                {
                    // Only standard names trigger a new appearance, because CreateAppearance has
                    // drawing content only for them. A custom name is cleaned and stored, and the
                    // existing AP is left as it was.
                    if (PdfTextAnnotationName.IsStandardName(value))
                    {
                        annotationDictionary[PdfNames.Name] = new PdfCosName("/" + value);
						CreateAppearance(true);
                    }
                    else
                    {
                        annotationDictionary[PdfNames.Name] = new PdfCosName("/" + PdfUtils.CleanName(value));
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the color value of the background of the annotation's icon when closed.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor color = null;
                // Component count selects the color model. One value is gray, three are RGB, four
                // are CMYK, and any other count yields null.
                PdfCosArray cosColor = annotationDictionary[PdfNames.C] as PdfCosArray;
                if (cosColor != null)
                {
                    double[] cosValues = cosColor.ToDoubleArray();
                    switch (cosValues.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(cosValues[0]);
                            break;
                        case 3:
                            // RGB components in 0..1 are scaled to bytes with rounding. For
                            // example, 0.5 gives 255*0.5+0.5 = 128, and 1 gives 255.5, which the
                            // cast truncates to 255.
                            color = new PdfRgbColor((byte)(255 * cosValues[0] + 0.5), (byte)(255 * cosValues[1] + 0.5), (byte)(255 * cosValues[2] + 0.5));
                            break;
                        case 4:
                            color = new PdfCmykColor(cosValues[0], cosValues[1], cosValues[2], cosValues[3]);
                            break;
                    }
                }
                return color;
            }
            set
            {
                if (value != null)
                {
                    // Only Gray, RGB and CMYK colors are accepted, because the getter can decode
                    // only 1-, 3- or 4-component arrays. Any other color space throws.
                    if (value.ColorSpace.Type == PdfColorSpaceType.Gray || value.ColorSpace.Type == PdfColorSpaceType.Rgb || value.ColorSpace.Type == PdfColorSpaceType.Cmyk)
                    {
                        double[] floats = value.Values;
                        annotationDictionary[PdfNames.C] = new PdfCosArray(floats);
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException("value", "Color must be a device specific color.");
                    }
                }
                else
                {
                    // A null value clears C, and the appearance is still rebuilt below without an
                    // interior color.
                    annotationDictionary[PdfNames.C] = null;
                }
                CreateAppearance(true);
            }
        }

        /// <summary>
        /// Gets or sets the color value of the border of the annotation.
        /// </summary>
        public PdfColor OutlineColor
        {
            get
            {
                // Starts from black, so this getter falls back to black instead of returning null
                // when C is absent or has an unsupported length.
                PdfColor color = new PdfRgbColor(0, 0, 0);
                PdfCosArray cosColor = annotationDictionary[PdfNames.C] as PdfCosArray;
                if (cosColor != null)
                {
                    double[] cosValues = cosColor.ToDoubleArray();
                    switch (cosValues.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(cosValues[0]);
                            break;
                        case 3:
                            color = new PdfRgbColor((byte)(255 * cosValues[0] + 0.5), (byte)(255 * cosValues[1] + 0.5), (byte)(255 * cosValues[2] + 0.5));
                            break;
                        case 4:
                            color = new PdfCmykColor(cosValues[0], cosValues[1], cosValues[2], cosValues[3]);
                            break;
                    }
                }
                return color;
            }
            set
            {
                // Unlike InteriorColor, null is rejected here, because CreateAppearance always
                // needs an outline color.
                if (value == null)
                    throw new ArgumentNullException("value");
                if (value.ColorSpace.Type == PdfColorSpaceType.Gray || value.ColorSpace.Type == PdfColorSpaceType.Rgb || value.ColorSpace.Type == PdfColorSpaceType.Cmyk)
                {
                    double[] floats = value.Values;
                    annotationDictionary[PdfNames.C] = new PdfCosArray(floats);
                }
                else
                {
                    throw new ArgumentOutOfRangeException("value", "Color must be a device specific color.");
                }
                CreateAppearance(true);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the annotation should initially be displayed open.
        /// </summary>
        public bool Open
        {
            get
            {
                // Returns false when the Open entry is absent.
                return annotationDictionary.GetKeyValueAsBool(PdfNames.Open, false);
            }
            set
            {
                annotationDictionary[PdfNames.Open] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets the normal appearance of the annotation.
        /// </summary>
        public override PdfAnnotationAppearance NormalAppearance
        {
            get
            {
                return appearance;
            }
            set
            {
                // A supplied appearance replaces AP with a dictionary holding only N, and marks
                // the annotation as no longer using the standard appearance. It then resizes
                // VisualRectangle to the appearance's width and height, and rewrites Rect clipped
                // to the page when the annotation is attached to one. Null removes AP entirely.
                if (appearance != value)
                {
                    appearance = value;
                    if (appearance != null)
                    {
                        PdfCosDictionary annotationAppearanceDictionary = new PdfCosDictionary();
                        annotationAppearanceDictionary[PdfNames.N] = appearance.ContentStreamContainer;
                        annotationDictionary[PdfNames.AP] = annotationAppearanceDictionary;
                        hasStandardAppearance = false;
                        PdfVisualRectangle annotationVisibleRectangle = VisualRectangle;
                        if (annotationVisibleRectangle != null)
                        {
                            annotationVisibleRectangle.Width = appearance.Width;
                            annotationVisibleRectangle.Height = appearance.Height;
                            if (page != null)
                            {
                                PdfStandardRectangle clippingRectangle = annotationVisibleRectangle.GetClippedRectangle(page);
                                annotationDictionary[PdfNames.Rect] = clippingRectangle.CosArray;
                            }
                        }
                    }
                    else
                    {
                        annotationDictionary[PdfNames.AP] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the location of the actual text annotation rectangle.
        /// </summary>
        public new PdfPoint Location
        {
            get
            {
                // The location is the top-left corner of VisualRectangle, or null when there is no
                // rectangle.
                if (VisualRectangle != null)
                {
                    return new PdfPoint(VisualRectangle.Left, VisualRectangle.Top);
                }
                return null;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                // Only the corner is taken from the point, and the size is forced to the default
                // 20 by 20.
                base.VisualRectangle = new PdfVisualRectangle(value.X, value.Y, TextAnnotationDefaultSize, TextAnnotationDefaultSize);
            }
        }

        /// <summary>
        /// Gets or sets the starting coordinates of the actual text annotation rectangle.
        /// </summary>
        public override PdfVisualRectangle VisualRectangle
        {
            get
            {
                return base.VisualRectangle;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                // Width and height of the given rectangle are discarded. Only Left and Top are
                // kept, and the box is always 20 by 20.
                base.VisualRectangle = new PdfVisualRectangle(value.Left, value.Top, TextAnnotationDefaultSize, TextAnnotationDefaultSize);
            }
        }

		internal override void CreateAppearance(bool update)
		{
			// Skips building while isInitialization is true, so nothing is generated during that
			// phase.
			if (isInitialization == true)
			{
				return;
			}

			// The appearance is a form XObject of FormType 1 whose resources list the PDF
			// procedure set.
			var cosStream = new PdfCosStream();
			cosStream[PdfNames.Type] = PdfNames.XObject;
			cosStream[PdfNames.Subtype] = PdfNames.Form;
			cosStream[PdfNames.FormType] = new PdfCosNumber(1);

			var procSetArray = new PdfCosArray();
			procSetArray.Add(PdfNames.PDF);
			var resourcesDictionary = new PdfCosDictionary();
			resourcesDictionary[PdfNames.ProcSet] = procSetArray;

			var graphicStateString = "";
			// Transparency is added only for opacity in the range 0 to just below 1. An ExtGState
			// named gState1_0 sets both stroking (CA) and non-stroking (ca) alpha, and the content
			// starts by selecting it. For opacity 0.5 the prefix is " /gState1_0 gs" followed by a
			// newline; at opacity 1 the prefix stays empty and no ExtGState is written.
			if (Opacity < 1d && Opacity >= 0)
			{
				var alphaDictionary = new PdfCosDictionaryContainer();
				alphaDictionary[PdfNames.Type] = PdfNames.ExtGState;
				alphaDictionary[PdfNames.CA] = new PdfCosNumber(this.Opacity);
				alphaDictionary[PdfNames.ca] = new PdfCosNumber(this.Opacity);
				var extGStateDictionary = new PdfCosDictionary();
				extGStateDictionary["gState1_0"] = alphaDictionary;
				resourcesDictionary[PdfNames.ExtGState] = extGStateDictionary;
				graphicStateString = " /gState1_0" + " gs" + "\n";
			}

			cosStream[PdfNames.Resources] = resourcesDictionary;
			// The BBox matches the default icon size, so the icon content is laid out in a 20 by
			// 20 space.
			var bBox = new double[] { 0, 0, TextAnnotationDefaultSize, TextAnnotationDefaultSize };
			cosStream[PdfNames.BBox] = new PdfCosArray(bBox);
			cosStream.InternalStream = new PdfBlockStream();
			PdfContentUtils.DrawString(cosStream.InternalStream, graphicStateString);
			// Each color is registered in resourceBuilder and then selected in the stream through
			// its returned index. The outline color uses the true flag and the interior color the
			// false flag, and the interior color is skipped when it is null.
			int index = OutlineColor.AllocateReference(resourceBuilder, 0);
			PdfContentUtils.SelectScopeEntry(cosStream.InternalStream, resourceBuilder, 0, index, true);
			if (InteriorColor != null)
			{
				index = InteriorColor.AllocateReference(resourceBuilder, 0);
				PdfContentUtils.SelectScopeEntry(cosStream.InternalStream, resourceBuilder, 0, index, false);
			}
			// Each standard icon name writes its own static content string. In the default branch,
			// one further name reuses the comment icon. Any other custom name gets no icon
			// drawing, leaving only the graphic-state and color operators.
			switch (IconName)
			{
				case PdfTextAnnotationName.Check:
					PdfContentUtils.DrawString(cosStream.InternalStream, checkIconContent);
					break;
				case PdfTextAnnotationName.Circle:
					PdfContentUtils.DrawString(cosStream.InternalStream, circleIconContent);
					break;
				case PdfTextAnnotationName.Comment:
					PdfContentUtils.DrawString(cosStream.InternalStream, commentIconContent);
					break;
				case PdfTextAnnotationName.Cross:
					PdfContentUtils.DrawString(cosStream.InternalStream, crossIconContent);
					break;
				case PdfTextAnnotationName.Help:
					PdfContentUtils.DrawString(cosStream.InternalStream, helpIconContent);
					break;
				case PdfTextAnnotationName.Insert:
					PdfContentUtils.DrawString(cosStream.InternalStream, insertIconContent);
					break;
				case PdfTextAnnotationName.Key:
					PdfContentUtils.DrawString(cosStream.InternalStream, keyIconContent);
					break;
				case PdfTextAnnotationName.NewParagraph:
					PdfContentUtils.DrawString(cosStream.InternalStream, newParagraphIconContent);
					break;
				case PdfTextAnnotationName.Note:
					PdfContentUtils.DrawString(cosStream.InternalStream, noteIconContent);
					break;
				case PdfTextAnnotationName.Paragraph:
					PdfContentUtils.DrawString(cosStream.InternalStream, paragraphIconContent);
					break;
				case PdfTextAnnotationName.RightArrow:
					PdfContentUtils.DrawString(cosStream.InternalStream, rightArrowIconContent);
					break;
				case PdfTextAnnotationName.RightPointer:
					PdfContentUtils.DrawString(cosStream.InternalStream, rightPointerIconContent);
					break;
				case PdfTextAnnotationName.Star:
					PdfContentUtils.DrawString(cosStream.InternalStream, starIconContent);
					break;
				case PdfTextAnnotationName.UpArrow:
					PdfContentUtils.DrawString(cosStream.InternalStream, upArrowIconContent);
					break;
				case PdfTextAnnotationName.UpLeftArrow:
					PdfContentUtils.DrawString(cosStream.InternalStream, upLeftArrowIconContent);
					break;
				default:
					if (IconName == FileCollection.DetachQueue(637839))
					{
						PdfContentUtils.DrawString(cosStream.InternalStream, commentIconContent);
					}
					break;
			}
			// The finished content is encoded through the filter pipeline, and the Filter entry is
			// set to FlateDecode to describe that encoding.
			cosStream.InternalStream = MivaFen.Core.Filters.Filter.ApplyFiltersEncode(cosStream.InternalStream);
			cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
			// The whole AP dictionary is replaced with one holding just N. The appearance field is
			// updated as well, so the NormalAppearance getter returns the generated appearance.
			var appearanceDictionary = new PdfCosDictionary();
			appearanceDictionary[PdfNames.N] = cosStream;
			annotationDictionary[PdfNames.AP] = appearanceDictionary;
			appearance = new PdfAnnotationAppearance(cosStream);
		}

		protected override bool WriteXFDFStartElement(System.Xml.XmlWriter xtw)
		{
			// Text annotations are written as XFDF "text" elements; returning true tells the
			// caller the element was started.
			xtw.WriteStartElement("text");
			return true;
		}

		protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);
			// Color is exported as an RGB hex string whatever the stored color model, so CMYK or
			// gray values are converted on output.
			if (InteriorColor != null)
			{
				xtw.WriteAttributeString("color", InteriorColor.ToRgbColor().ToHexString());
			}
			xtw.WriteAttributeString("icon", IconName);
			// State and statemodel are written only when a state is set. The statemodel value is
			// the raw StateModel string, or empty if that entry is missing.
			if (State != PdfTextAnnotationState.NoState)
			{
				xtw.WriteAttributeString("state", State.ToString());
				xtw.WriteAttributeString("statemodel", annotationDictionary.GetKeyValueAsString(PdfNames.StateModel, ""));
			}
		}

		internal override void ReadXFDFAttributes(MivaFen.Core.Xml.XmlNode whenReadingNode, MivaFen.Core.Xml.XmlNameCache nameCache)
		{
			base.ReadXFDFAttributes(whenReadingNode, nameCache);
			string attributeValue;
			// Imported color and icon go through their property setters. Each assignment rebuilds
			// the appearance, and an empty icon attribute makes the IconName setter throw.
			if (whenReadingNode.Attributes.TryGetValue(nameCache.GetName("color"), out attributeValue))
			{
				InteriorColor = PdfRgbColor.ParseString(attributeValue);
			}
			if (whenReadingNode.Attributes.TryGetValue(nameCache.GetName("icon"), out attributeValue))
			{
				IconName = attributeValue;
			}

			if (whenReadingNode.Attributes.TryGetValue(nameCache.GetName("state"), out attributeValue))
			{
				// Only the seven listed state names are recognised. Any other attribute value is
				// ignored, leaving the state as it was.
				switch (attributeValue)
				{
					case "Marked":
						State = PdfTextAnnotationState.Marked;
						break;
					case "Unmarked":
						State = PdfTextAnnotationState.Unmarked;
						break;
					case "Accepted":
						State = PdfTextAnnotationState.Accepted;
						break;
					case "Rejected":
						State = PdfTextAnnotationState.Rejected;
						break;
					case "Cancelled":
						State = PdfTextAnnotationState.Cancelled;
						break;
					case "Completed":
						State = PdfTextAnnotationState.Completed;
						break;
					case "None":
						State = PdfTextAnnotationState.None;
						break;
				}
			}
		}

        #region Private Static Fields

		/// <summary>
		/// Each field holds the content-stream text that CreateAppearance writes for one icon. All
		/// of them are loaded by the static initializer before any instance constructor runs, so
		/// they are ready when the constructor builds the first appearance.
		/// </summary>
		private static string commentIconContent = FileCollection.DetachQueue(638074);
		private static string checkIconContent = FileCollection.DetachQueue(639744);
		private static string circleIconContent = FileCollection.DetachQueue(640612);
		private static string crossIconContent = FileCollection.DetachQueue(641906);
		private static string helpIconContent = FileCollection.DetachQueue(642668);
		private static string insertIconContent = FileCollection.DetachQueue(645724);
		private static string keyIconContent = FileCollection.DetachQueue(645976);
		private static string newParagraphIconContent = FileCollection.DetachQueue(648918);
		private static string noteIconContent = FileCollection.DetachQueue(650586);
		private static string paragraphIconContent = FileCollection.DetachQueue(652360);
		private static string rightArrowIconContent = FileCollection.DetachQueue(653070);
		private static string rightPointerIconContent = FileCollection.DetachQueue(653676);
		private static string starIconContent = FileCollection.DetachQueue(654018);
		private static string upArrowIconContent = FileCollection.DetachQueue(654374);
		private static string upLeftArrowIconContent = FileCollection.DetachQueue(654646);

        #endregion
    }


    #region PdfTextAnnotationName
    /// <summary>
    /// Contains standard values of the Name entry for text annotations in Adobe PDF document.
    /// </summary>
    public class PdfTextAnnotationName
    {
        /// <summary>
        /// Comment annotation icon.
        /// </summary>
        public const string Comment = "Comment";

        /// <summary>
        /// Check mark annotation icon.
        /// </summary>
        public const string Check = "Check";

        /// <summary>
        /// Circle annotation icon.
        /// </summary>
        public const string Circle = "Circle";

        /// <summary>
        /// Cross annotation icon.
        /// </summary>
        public const string Cross = "Cross";

        /// <summary>
        /// Help annotation icon.
        /// </summary>
        public const string Help = "Help";

        /// <summary>
        /// Insert annotation icon.
        /// </summary>
        public const string Insert = "Insert";

        /// <summary>
        /// Key annotation icon.
        /// </summary>
        public const string Key = "Key";

        /// <summary>
        /// NewParagraph annotation icon.
        /// </summary>
        public const string NewParagraph = "NewParagraph";

        /// <summary>
        /// Note annotation icon.
        /// </summary>
        public const string Note = "Note";

        /// <summary>
        /// Paragraph annotation icon.
        /// </summary>
        public const string Paragraph = "Paragraph";

        /// <summary>
        /// RightArrow annotation icon.
        /// </summary>
        public const string RightArrow = "RightArrow";

        /// <summary>
        /// RightPointer annotation icon.
        /// </summary>
        public const string RightPointer = "RightPointer";

        /// <summary>
        /// Star annotation icon.
        /// </summary>
        public const string Star = "Star";

        /// <summary>
        /// UpArrow annotation icon.
        /// </summary>
        public const string UpArrow = "UpArrow";

        /// <summary>
        /// UpLeftArrow annotation icon.
        /// </summary>
        public const string UpLeftArrow = "UpLeftArrow";

		public PdfTextAnnotationName() { }

        /// <summary>
        /// Determines if the specified string is standard text annotation name.
        /// </summary>
        /// <param name="name">String that represents possible text annotation name.</param>
        /// <returns>True if the specified string is standard text annotation name. Otherwise false.</returns>
        public static bool IsStandardName(string name)
        {
            // An ordinal, case-sensitive match against the 15 name constants. A null name falls to
            // the default branch and returns false.
            switch (name)
            {
                case Comment:
                case Check:
                case Circle:
                case Cross:
                case Help:
                case Insert:
                case Key:
                case NewParagraph:
                case Note:
                case Paragraph:
                case RightArrow:
                case RightPointer:
                case Star:
                case UpArrow:
                case UpLeftArrow:
                    return true;
                default:
                    return false;
            }
        }
    }
    #endregion PdfTextAnnotationName
}
