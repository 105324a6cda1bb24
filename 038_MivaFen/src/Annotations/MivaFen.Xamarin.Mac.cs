/*
 * Wraps PDF annotation dictionaries for two annotation kinds and keeps typed wrapper objects in
 * step with the dictionary entries they mirror. The rich media annotation holds settings, content
 * and a placeholder form; each setter updates the field and, for most members, the matching
 * dictionary entry, and changing the placeholder rebuilds the normal appearance through
 * ResetAppearance. The rubber stamp annotation keeps its name, color and rotation in the
 * dictionary; changing the name, color, opacity or rectangle rebuilds its appearance stream and
 * stores it as the /AP /N entry. The stamp also writes and reads XFDF "stamp" elements, applying
 * color, name, rotation and a base64 appearance in that order.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using System.Xml;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents Rich Media annotation.
	/// </summary>
	public class PdfRichMediaAnnotation : PdfAnnotation
	{
		/// <summary>
		/// Mirrors the /RichMediaSettings entry; both constructors leave it non-null.
		/// </summary>
		private PdfRichMediaSettings settings;

		/// <summary>
		/// Mirrors the /RichMediaContent entry; stays null for a loaded annotation whose dictionary
		/// has no such entry.
		/// </summary>
		private PdfRichMediaContent richMediaContent;

		/// <summary>
		/// Form read from /MK /I on load, or set through Placeholder; drawn into the normal
		/// appearance.
		/// </summary>
		private PdfFormXObject placeholder;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Annotations.PdfRichMediaAnnotation"/> class.
		/// </summary>
		public PdfRichMediaAnnotation()
		{
			// A new annotation gets empty content and settings at once, so both dictionary entries
			// exist from the start.
			CosDictionary[PdfNames.Subtype] = PdfNames.RichMedia;

			annotationType = PdfAnnotationType.RichMedia;

			richMediaContent = new PdfRichMediaContent();
			CosDictionary[PdfNames.RichMediaContent] = richMediaContent.CosDictionary;

			settings = new PdfRichMediaSettings();
			CosDictionary[PdfNames.RichMediaSettings] = settings.CosDictionary;
		}

		/// <summary>
		/// Loads from an existing dictionary: missing settings are created and stored back, but
		/// missing content stays null.
		/// </summary>
		internal PdfRichMediaAnnotation(PdfCosDictionary cosDictionary)
			: base(cosDictionary, true)
		{
			annotationType = PdfAnnotationType.RichMedia;

			PdfCosDictionary settingsDictionary = CosDictionary[PdfNames.RichMediaSettings] as PdfCosDictionary;

			if (settingsDictionary != null)
			{
				settings = new PdfRichMediaSettings(settingsDictionary);
			}
			else
			{
				settings = new PdfRichMediaSettings();
				CosDictionary[PdfNames.RichMediaSettings] = settings.CosDictionary;
			}

			PdfCosDictionary richMediaContentDictionary = CosDictionary[PdfNames.RichMediaContent] as PdfCosDictionary;

			if (richMediaContentDictionary != null)
			{
				richMediaContent = new PdfRichMediaContent(richMediaContentDictionary);
			}

			// The placeholder image lives in the appearance characteristics dictionary (/MK) under
			// /I; it is loaded only if it is a stream.
			PdfCosDictionary appearanceCharacteristicsDictionary = CosDictionary[PdfNames.MK] as PdfCosDictionary;

			if (appearanceCharacteristicsDictionary != null)
			{
				PdfCosStream placeholderStream = appearanceCharacteristicsDictionary[PdfNames.I] as PdfCosStream;

				if (placeholderStream != null)
				{
					placeholder = new PdfFormXObject(placeholderStream);
				}
			}

			// A loaded appearance marks the annotation as non-standard, so ResetAppearance only
			// rewrites its matrix instead of redrawing it.
			if (appearance != null)
			{
				hasStandardAppearance = false;
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the activation and deactivation settings for a rich media annotation.
		/// </summary>
		public PdfRichMediaSettings Settings
		{
			get { return settings; }
			internal set
			{
				settings = value;
				// Keeps the dictionary pointing at the same settings object; a null value writes
				// null for the entry.
				CosDictionary[PdfNames.RichMediaSettings] = settings == null ? null : settings.CosDictionary;
			}
		}

		/// <summary>
		/// Gets or sets the rich media information for a rich media annotation.
		/// </summary>
		public PdfRichMediaContent RichMediaContent
		{
			get { return richMediaContent; }
			// Unlike Settings, only the field changes here; the /RichMediaContent entry is not
			// rewritten.
			internal set { richMediaContent = value; }
		}

		/// <summary>
		/// Gets or sets flash playload for rich media object.
		/// </summary>
		public Byte[] FlashPayload
		{
			get
			{
				Byte[] flashPayload = null;

				// Reads the first asset's embedded file bytes; returns null when there is no
				// content, no asset or no embedded file.
				if (richMediaContent != null && richMediaContent.Assets != null && richMediaContent.Assets.Count > 0)
				{
					if (richMediaContent.Assets[0].AssetNameStringContainer.EmbeddedFile != null)
					{
						flashPayload = richMediaContent.Assets[0].AssetNameStringContainer.EmbeddedFile.CosStream.Data;
					}
				}

				return flashPayload;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value", "FlashPayload cannot be null.");
				}

				// Content is created on demand, so a loaded annotation without /RichMediaContent
				// can still receive a payload.
				if (richMediaContent == null)
				{
					richMediaContent = new PdfRichMediaContent();
					CosDictionary[PdfNames.RichMediaContent] = richMediaContent.CosDictionary;
				}

				// Every payload asset is named "def" until FlashFile renames it.
				PdfRichMediaAsset asset = new PdfRichMediaAsset("def", value);

				if (richMediaContent.Assets == null || richMediaContent.Assets.Count == 0)
				{
					richMediaContent.Assets = new PdfRichMediaAssetCollection();
					richMediaContent.Assets.Add(asset);
				}
				else
				{
					// Only the first asset is replaced; any later assets stay as they are.
					richMediaContent.Assets[0] = new PdfRichMediaAsset("def", value);
				}

				// Each call appends one configuration and one instance, then links instance 0 of
				// configuration 0 to asset 0.
				richMediaContent.Configurations.Add(new PdfRichMediaConfiguration());
				richMediaContent.Configurations[0].Instances.Add(new PdfRichMediaInstance());
				richMediaContent.Configurations[0].Instances[0].Asset = richMediaContent.Assets[0];
			}
		}

		/// <summary>
		/// Gets or sets the flash filename in rich media object. Returns name of the existing flash filename in the content node when getting the property.
		/// </summary>
		/// <value>Name of the file.</value>
		public String FlashFile
		{
			get
			{
				// Returns an empty string, not null, when no first asset with an embedded file
				// exists.
				String flashFile = "";

				if (richMediaContent != null && richMediaContent.Assets != null
					&& richMediaContent.Assets.Count > 0)
				{
					if (richMediaContent.Assets[0].AssetNameStringContainer != null)
					{
						if (richMediaContent.Assets[0].AssetNameStringContainer.EmbeddedFile != null)
						{
							flashFile = richMediaContent.Assets[0].AssetNameStringContainer.StringData;
						}
					}
				}

				return flashFile;
			}
			set
			{
				// Both null and empty input throw, though the exception type names only null.
				if (String.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("value", "FlashFile cannot be null.");
				}

				// Path.GetFileName keeps only the last path part, e.g. "media/clip.swf" becomes
				// "clip.swf"; an asset must already exist, for example from FlashPayload.
				richMediaContent.Assets[0].AssetNameStringContainer.StringData = System.IO.Path.GetFileName(value);
				richMediaContent.Assets[0].AssetName = System.IO.Path.GetFileName(value);
			}
		}

		/// <summary>
		/// Gets or sets the condition that activates a rich media annotation.
		/// </summary>
		public PdfRichMediaActivationCondition ActivationCondition
		{
			get
			{
				// Falls back to explicit activation when settings or their media activation are
				// absent.
				PdfRichMediaActivationCondition condition = PdfRichMediaActivationCondition.ExplicitActivation;

				if (settings != null)
				{
					if (settings.MediaActivation != null)
					{
						condition = settings.MediaActivation.ActivationCondition;
					}
				}

				return condition;
			}
			set
			{
				if (settings == null)
				{
					settings = new PdfRichMediaSettings();
					CosDictionary[PdfNames.RichMediaSettings] = settings.CosDictionary;
				}

				settings.MediaActivation.ActivationCondition = value;
			}
		}

		/// <summary>
		/// Gets or sets the condition that deactivates a rich media annotation.
		/// </summary>
		public PdfRichMediaDeactivationCondition DeactivationCondition
		{
			get
			{
				// Falls back to explicit deactivation when settings are absent.
				PdfRichMediaDeactivationCondition condition = PdfRichMediaDeactivationCondition.ExplicitDeactivation;

				if (settings != null)
				{
					condition = settings.MediaDeactivation.DeactivationCondition;
				}

				return condition;
			}
			set
			{
				if (settings == null)
				{
					settings = new PdfRichMediaSettings();
					CosDictionary[PdfNames.RichMediaSettings] = settings.CosDictionary;
				}

				settings.MediaDeactivation.DeactivationCondition = value;
			}
		}

		/// <summary>
		/// Gets or sets the placeholder image used to instantiate a rich media annotation.
		/// </summary>
		public PdfFormXObject Placeholder
		{
			get { return placeholder; }
			set
			{
				// Assigning the same object again does nothing, which avoids a needless appearance
				// rebuild.
				if (!ReferenceEquals(placeholder, value))
				{
					placeholder = value;

					if (placeholder != null)
					{
						PdfCosDictionary appearanceCharacteristicsDictionary = CosDictionary[PdfNames.MK] as PdfCosDictionary;

						if (appearanceCharacteristicsDictionary == null)
						{
							appearanceCharacteristicsDictionary = new PdfCosDictionary();
							CosDictionary[PdfNames.MK] = appearanceCharacteristicsDictionary;
						}

						appearanceCharacteristicsDictionary[PdfNames.I] = placeholder.ContentStreamContainer;
					}
					else
					{
						PdfCosDictionary appearanceCharacteristicsDictionary = CosDictionary[PdfNames.MK] as PdfCosDictionary;

						if (appearanceCharacteristicsDictionary != null)
						{
							appearanceCharacteristicsDictionary[PdfNames.I] = null;

							// An /MK dictionary left with no entries is dropped from the
							// annotation.
							if (appearanceCharacteristicsDictionary.Count == 0)
							{
								CosDictionary[PdfNames.MK] = null;
							}
						}
					}

					// Forces a standard appearance so the placeholder is redrawn even when the
					// annotation was loaded with its own appearance.
					hasStandardAppearance = true;
					ResetAppearance(true);
				}
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// With a standard appearance, draws the placeholder stretched over the annotation size;
		/// otherwise keeps the existing stream and only recomputes its matrix.
		/// </summary>
		internal override void ResetAppearance(Boolean resetAppearance)
		{
			if (hasStandardAppearance)
			{
				if (placeholder != null)
				{
					double width = 0;
					double height = 0;

					// Size comes from the standard rectangle, then the visual rectangle, else 0×0;
					// a 200×100 rectangle gives a 200×100 appearance with the placeholder drawn
					// from the origin to fill it.
					if (StandardRectangle != null)
					{
						width = StandardRectangle.Width;
						height = StandardRectangle.Height;
					}
					else if (VisualRectangle != null)
					{
						width = VisualRectangle.Width;
						height = VisualRectangle.Height;
					}

					PdfAnnotationAppearance ap = new PdfAnnotationAppearance(width, height);
					ap.Graphics.DrawFormXObject(placeholder, 0, 0, ap.Width, ap.Height);
					NormalAppearance = ap;
				}
				else
				{
					// Without a placeholder a standard appearance is cleared instead of drawn.
					NormalAppearance = null;
				}
			}
			else
			{
				PdfCosArray bboxMatrix = CreateBBoxMatrix();
				appearance.ContentStreamContainer[PdfNames.Matrix] = bboxMatrix;
			}
		}
		#endregion
	}
}

namespace MivaFen.Annotations
{
	/// <summary>
	/// Provides rubber stamp annotation features.
	/// </summary>
	public class PdfRubberStampAnnotation : PdfMarkupAnnotation
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Annotations.PdfRubberStampAnnotation"/> class.
		/// </summary>
		public PdfRubberStampAnnotation()
		{
			// Defaults: the Draft stamp name, a 1×1 rectangle and the color [1, 0, 0], which the
			// Color getter reads as RGB (255, 0, 0).
			CosDictionary[PdfNames.Subtype] = PdfNames.Stamp;
			CosDictionary[PdfNames.Name] = PdfNames.Draft;
			CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			CosDictionary[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });
			annotationType = PdfAnnotationType.RubberStamp;
		}

		internal PdfRubberStampAnnotation(PdfCosDictionary cosDictionary)
			: base(cosDictionary)
		{
			annotationType = PdfAnnotationType.RubberStamp;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets rubber stamp name.
		/// </summary>
		public String StampName
		{
			// The stored name has a leading slash, removed by Substring(1); "/Approved" gives
			// "Approved", and a missing entry falls back to "/" and so gives "".
			get { return PdfNameEncoding.Decode(CosDictionary.GetName("Name", "/").Substring(1)); }
			set
			{
				if (value == null || value == "")
				{
					throw new ArgumentNullException("StampName cannot be null or empty.");
				}
				CosDictionary[PdfNames.Name] = PdfNames.GetMatchingName("/" + value);

				// Only standard names change color, size and appearance; a custom name just
				// rewrites /Name.
				if (PdfRubberStampAnnotationName.IsStandardName(value))
				{
					Color = PdfRubberStampAnnotationName.GetDisplayColorForStandardName(value);
					PdfSize size = PdfStampAppearanceBuilder.GetStampSize(PdfRubberStampAnnotationName.GetDisplayNameForStandardName(value));

					if (visualRectangle != null)
					{
						// Keeps the left and top edges while resizing to the standard stamp size,
						// then converts back to a standard rectangle when a page is known.
						visualRectangle = new PdfVisualRectangle(visualRectangle.Left, visualRectangle.Top, size.Width, size.Height);

						if (page != null)
						{
							base.StandardRectangle = PdfRectangleConverter.ToStandardRectangle(visualRectangle, page);
						}
					}

					ResetAppearance(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets opacity for annotation.
		/// </summary>
		public override double Opacity
		{
			get
			{
				return base.Opacity;
			}
			set
			{
				// Skips work when the value is unchanged; the appearance is rebuilt only for
				// standard stamp names.
				if (Opacity != value)
				{
					base.Opacity = value;
					if (PdfRubberStampAnnotationName.IsStandardName(StampName))
					{
						ResetAppearance(true);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets text color.
		/// </summary>
		public PdfColor Color
		{
			get
			{
				PdfColor color = null;

				PdfCosArray colorArray = CosDictionary[PdfNames.C] as PdfCosArray;

				if (colorArray != null)
				{
					Double[] colorComponents = colorArray.ToDoubleArray();

					// The component count picks the color space: 1 gray, 3 RGB and 4 CMYK; any
					// other count yields null.
					switch (colorComponents.Length)
					{
						case 1:
							color = new PdfGrayColor(colorComponents[0]);
							break;
						case 3:
							// RGB components are scaled to bytes with rounding, e.g. 0.5 becomes
							// (byte)(127.5 + 0.5) = 128.
							color = new PdfRgbColor((Byte)(255 * colorComponents[0] + 0.5),
								(Byte)(255 * colorComponents[1] + 0.5),
								(Byte)(255 * colorComponents[2] + 0.5));
							break;
						case 4:
							color = new PdfCmykColor(colorComponents[0], colorComponents[1],
								colorComponents[2], colorComponents[3]);
							break;
						default:
							{ break; }
					}
				}

				return color;
			}
			set
			{
				if (value != null)
				{
					// Other color spaces are rejected because /C can hold only gray, RGB or CMYK
					// components.
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray
						&& value.ColorSpace.Type != PdfColorSpaceType.Rgb
						&& value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException("value", "Color must be gray, rgb or cmyk.");
					}

					Double[] components = value.ColorComponents;
					CosDictionary[PdfNames.C] = new PdfCosArray(components);
				}
				else
				{
					// A null color clears /C, after which ResetAppearance draws a blank 10×10
					// form.
					CosDictionary[PdfNames.C] = null;
				}

				ResetAppearance(true);
			}
		}

		internal override PdfStandardRectangle StandardRectangle
		{
			get
			{
				return base.StandardRectangle;
			}
			set
			{
				base.StandardRectangle = value;
				// Moving or resizing a standard stamp rebuilds its appearance; custom stamps keep
				// theirs.
				if (PdfRubberStampAnnotationName.IsStandardName(StampName))
				{
					ResetAppearance(true);
				}
			}
		}
		#endregion

		#region Internal Methods

		/// <summary>
		/// Builds a stamp appearance by hand: the upper-cased name in Helvetica Bold 10 inside a
		/// rounded border, stored as /AP /N.
		/// </summary>
		private void Initialize(Boolean resetAppearance)
		{
			if (isInitialization)
			{
				return;
			}

			hasStandardAppearance = true;

			// The caption form is as wide as the text at 10 points and as tall as the font size;
			// the text is centered in it.
			String caption = (StampName ?? "").ToUpper();

			PdfStandardFont font = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 10);
			PdfFormXObject formXObject = new PdfFormXObject(font.GetWidth(caption), font.Size);

			PdfStringAppearanceOptions stringSettings = new PdfStringAppearanceOptions();
			stringSettings.Font = font;
			stringSettings.Brush = new PdfBrush(Color);
			PdfStringLayoutOptions layoutSettings = new PdfStringLayoutOptions();
			layoutSettings.X = formXObject.Width / 2;
			layoutSettings.Y = formXObject.Height / 2;
			layoutSettings.HorizontalAlign = PdfStringHorizontalAlign.Center;
			layoutSettings.VerticalAlign = PdfStringVerticalAlign.Middle;
			formXObject.Graphics.DrawString(caption, stringSettings, layoutSettings);
			formXObject.Graphics.CompressAndClose();
			PdfCosStream stampCosStream = new PdfCosStream();
			stampCosStream[PdfNames.Type] = PdfNames.XObject;
			stampCosStream[PdfNames.Subtype] = PdfNames.Form;
			stampCosStream[PdfNames.FormType] = new PdfCosNumber(1);
			PdfCosDictionary xObjectResources = new PdfCosDictionary();
			// The caption form is registered under the resource name "x", which PaintXObject
			// refers to below.
			xObjectResources["x"] = formXObject.ContentStreamContainer;
			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);
			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procSet;
			resources[PdfNames.XObject] = xObjectResources;
			String opacityName = "";

			// Opacity from 0 up to but not 1 adds an ExtGState named "gs" with both stroke and
			// fill alpha, and the stream starts with the "/gs gs" operator to apply it.
			if (Opacity < 1 && Opacity >= 0)
			{
				PdfCosDictionaryContainer extGStateDictionaryContainer = new PdfCosDictionaryContainer();
				extGStateDictionaryContainer[PdfNames.Type] = PdfNames.ExtGState;
				extGStateDictionaryContainer[PdfNames.CA] = new PdfCosNumber(Opacity);
				extGStateDictionaryContainer[PdfNames.ca] = new PdfCosNumber(Opacity);

				PdfCosDictionary extGStateDictionary = new PdfCosDictionary();
				extGStateDictionary["gs"] = extGStateDictionaryContainer;
				resources[PdfNames.ExtGState] = extGStateDictionary;
				opacityName = "/gs gs\r";
			}

			stampCosStream[PdfNames.Resources] = resources;
			stampCosStream.InternalStream = new PdfBlockStream();
			PdfStreamWriter.WriteString(stampCosStream.InternalStream, opacityName);

			Double[] standardRectComponents = StandardRectangle.GetComponentValues();
			// The bounding box is the rectangle's size at the origin; [100, 200, 250, 240] gives
			// [0, 0, 150, 40].
			Double[] bBoxComponents = new double[] { 0, 0, (Math.Abs(standardRectComponents[2] - standardRectComponents[0])),
			(Math.Abs(standardRectComponents[3] - standardRectComponents[1]))};

			// Quarter turns swap width and height, so the example box becomes [0, 0, 40, 150].
			if (Rotation == 90 || Rotation == -90 || Rotation == 270 || Rotation == -270)
			{
				double temp = bBoxComponents[2];
				bBoxComponents[2] = bBoxComponents[3];
				bBoxComponents[3] = temp;

			}

			stampCosStream[PdfNames.BBox] = new PdfCosArray(bBoxComponents);

			Double[] matrixComponents = PdfContentStreamProcessor.GetComponentValueForMatrix(bBoxComponents, Rotation);
			stampCosStream[PdfNames.Matrix] = new PdfCosArray(matrixComponents);

			if (Color != null)
			{
				Int32 index = Color.AllocateReference(doubleBuffer, 0);

				PdfContentStreamProcessor.AddColorSpaceInDictionary(stampCosStream.InternalStream, Color.ColorSpace.CosObject);
				PdfContentStreamProcessor.SetXObjectStrokingColorspace(stampCosStream.InternalStream, Color.ColorSpace, doubleBuffer, 0, index);
				PdfContentStreamProcessor.AddExtGStateInDictionary(stampCosStream.InternalStream, Color.ColorSpace.CosObject);
				PdfContentStreamProcessor.SetXObjectNonStrokingColorspace(stampCosStream.InternalStream, Color.ColorSpace, doubleBuffer, 0, index);
				PdfContentStreamProcessor.SetStrokeWidth(stampCosStream.InternalStream, 1);
				// Strokes a rounded border inset 1 unit from each edge with corner radii 5.
				PdfContentStreamProcessor.AddRectangle(stampCosStream.InternalStream, 1, 1, bBoxComponents[2] - 2, bBoxComponents[3] - 2, 5, 5, 0);
				PdfContentStreamProcessor.StrokePath(stampCosStream.InternalStream);
				PdfContentStreamProcessor.AddTransform(stampCosStream.InternalStream, 1, 0, 0, -1, 0, 10);
				// Paints the caption form with horizontal scale (width − 8) / caption width and
				// vertical scale height / caption height; a 150-wide box gives 142 / caption
				// width.
				PdfContentStreamProcessor.PaintXObject(stampCosStream.InternalStream, "x", 4, 0, formXObject.Width, formXObject.Height, 0, (bBoxComponents[2] - 8) / formXObject.Width, bBoxComponents[3] / formXObject.Height, 1, 1, false);

				// The finished content is Flate-compressed and /Filter is set to match.
				stampCosStream.InternalStream = Core.Filters.Filter.Encode(stampCosStream.InternalStream);
				stampCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
			}

			PdfCosDictionary appearanceCharacteristicsDictionary = new PdfCosDictionary();
			appearanceCharacteristicsDictionary[PdfNames.N] = stampCosStream;
			CosDictionary[PdfNames.AP] = appearanceCharacteristicsDictionary;
			appearance = new PdfAnnotationAppearance(stampCosStream);
		}

		/// <summary>
		/// Builds the standard appearance from the stamp's display text, its RGB color and opacity;
		/// while isInitialization is set nothing is rebuilt.
		/// </summary>
		internal override void ResetAppearance(Boolean resetAppearance)
		{
			if (isInitialization)
			{
				return;
			}
			hasStandardAppearance = true;

			string displayText = PdfRubberStampAnnotationName.GetDisplayNameForStandardName(StampName ?? "");

			PdfFormXObject formXObject;

			if (Color != null)
			{
				formXObject = PdfStampAppearanceBuilder.CreateFormXObject(displayText, Color.ToRgbColor(), Opacity);
			}
			else
			{
				// Without a color a blank 10×10 form stands in for the stamp.
				formXObject = new PdfFormXObject(10, 10);
			}

			Double[] standardRectComponents = StandardRectangle.GetComponentValues();
			// The bounding box follows the generated form's size, not the annotation rectangle,
			// with width and height swapped for quarter turns.
			Double[] bBoxComponents = new double[] { 0, 0, formXObject.Width, formXObject.Height};

			if (Rotation == 90 || Rotation == -90 || Rotation == 270 || Rotation == -270)
			{
				double temp = bBoxComponents[2];
				bBoxComponents[2] = bBoxComponents[3];
				bBoxComponents[3] = temp;
			}

			formXObject.CosDictionary[PdfNames.BBox] = new PdfCosArray(bBoxComponents);

			Double[] matrixComponents = PdfContentStreamProcessor.GetComponentValueForMatrix(bBoxComponents, Rotation);
			formXObject.CosDictionary[PdfNames.Matrix] = new PdfCosArray(matrixComponents);


			// A new /AP dictionary replaces the old one, so it then holds only the normal
			// appearance /N.
			PdfCosDictionary appearanceCharacteristicsDictionary = new PdfCosDictionary();
			appearanceCharacteristicsDictionary[PdfNames.N] = formXObject.CosDictionary;
			CosDictionary[PdfNames.AP] = appearanceCharacteristicsDictionary;
			appearance = new PdfAnnotationAppearance(formXObject.ContentStreamContainer as PdfCosStream);

		}
		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement("stamp");
			return true;
		}

		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			if (Color != null)
			{
				// The color is written as an RGB hex value even when stored as gray or CMYK.
				xtw.WriteAttributeString("color", Color.ToRgbColor().ToHexRgbValue());
			}

			xtw.WriteAttributeString("name", StampName);

			xtw.WriteAttributeString("rotation", this.Rotation.ToString());
		}

		protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
		{
			base.WriteXFDFChildNodes(xtw, pageNumber);
		}

		internal override void LoadFromXFDF(Core.Xml.XmlNode xmlNode, Core.Xml.XmlNameCache nameCache)
		{
			base.LoadFromXFDF(xmlNode, nameCache);

			string colorValue;

			// Each attribute is applied through its property setter, so it triggers the same
			// appearance rebuilds as direct assignment.
			if (xmlNode.Attributes.TryGetValue(nameCache.GetName("color"), out colorValue))
			{
				this.Color = PdfRgbColor.Parse(colorValue);
			}

			string stampNameValue;

			// The name is applied after the color, so a standard name replaces the color just read
			// with that name's display color.
			if (xmlNode.Attributes.TryGetValue(nameCache.GetName("name"), out stampNameValue))
			{
				this.StampName = stampNameValue;
			}
			String rotationValue;
			Int32 rotationIntValue;

			if (xmlNode.Attributes.TryGetValue(nameCache.GetName("rotation"), out rotationValue))
			{
				// A rotation that does not parse as an integer, such as "90.5", leaves the value
				// 0.
				Int32.TryParse(rotationValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out rotationIntValue);
				this.Rotation = rotationIntValue;
			}

			for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
			{
				if (xmlNode.ChildNodes[i].Name.Value == "appearance")
				{
					// Each "appearance" child holds base64 content-stream bytes written into a new
					// appearance sized to the standard rectangle; if several occur, the last one
					// becomes the normal appearance.
					Byte[] contentStreamData = Convert.FromBase64String(xmlNode.ChildNodes[i].Content);

					PdfAnnotationAppearance ap = new PdfAnnotationAppearance(StandardRectangle.Width, StandardRectangle.Height);
					(ap.ContentStreamContainer as PdfCosStream).InternalStream.Position = 0;
					(ap.ContentStreamContainer as PdfCosStream).InternalStream.Write(contentStreamData, 0, contentStreamData.Length);
					NormalAppearance = ap;
				}
			}
		}
		#endregion
	}
}
