/*
 * Builds and maintains a PDF rubber stamp annotation whose /Name, /C and opacity entries drive a
 * generated appearance. GenerateAppearance renders the upper-cased stamp name in 10 pt Helvetica
 * Bold into a form XObject. It then wraps that form in an appearance stream sized to the
 * annotation rectangle, with an optional opacity graphics state and, when a color is set, a
 * rounded border and the scaled text. The StampName, Opacity, Color and StandardRectangle setters
 * write the dictionary before they regenerate, so each rebuild reads the new value. Opacity and
 * StandardRectangle regenerate only for a predefined stamp name.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Annotations
{
	public class PdfRubberStampAnnotation : PdfMarkupAnnotation
	{
		public PdfRubberStampAnnotation()
		{
			// initialize dictionary
			CosAnnotation[PdfNames.Subtype] = PdfNames.Stamp; // required entry
			// Defaults are a Draft stamp, a placeholder 1x1 rectangle and red /C; the constructor
			// does not generate an appearance itself.
			CosAnnotation[PdfNames.Name] = PdfNames.Draft; // required entry
			CosAnnotation[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1); // required entry
			CosAnnotation[PdfNames.C] = new PdfCosArray(1, 0, 0); // color

			annotationType = PdfAnnotationType.RubberStamp;
		}

		internal PdfRubberStampAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary)
		{
			annotationType = PdfAnnotationType.RubberStamp;
		}

		// Methods

		internal override void GenerateAppearance()
		{
			isStandardAppearance = true;

			string stampText = this.StampName ?? " ";

			stampText = stampText.ToUpper();

			// generate appearance

			PdfStandardFont font = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 10d);

			// The text form is exactly as wide as the upper-cased text and as tall as the font
			// size (10 units); the outer stream later stretches it to the rectangle.
			PdfFormXObject formXObject = new PdfFormXObject(font.CalculateTextWidth(stampText), font.Size);

			PdfStringAppearanceOptions sao = new PdfStringAppearanceOptions();
			sao.Font = font;
			sao.Brush = new PdfBrush(this.Color);

			PdfStringLayoutOptions slo = new PdfStringLayoutOptions();
			// Centre and middle alignment at half the form size put the text in the middle of its
			// own box.
			slo.X = formXObject.Width / 2d;
			slo.Y = formXObject.Height / 2d;
			slo.HorizontalAlign = PdfStringHorizontalAlign.Center;
			slo.VerticalAlign = PdfStringVerticalAlign.Middle;

			formXObject.Graphics.DrawString(stampText, sao, slo);

			// The text form's content is compressed and closed here, before the form is registered
			// as the /StampText resource that the outer stream draws by name.
			formXObject.Graphics.CompressAndClose();

			// build appearance stream dictionary
			PdfCosStream appearanceStream = new PdfCosStream();

			appearanceStream[PdfNames.Type] = PdfNames.XObject;

			appearanceStream[PdfNames.Subtype] = PdfNames.Form;

			appearanceStream[PdfNames.FormType] = new PdfCosNumber(1.0); // formxobject type is always form type 1 (this is pdfref spec constant).

			// build xobject resource dictionary
			PdfCosDictionary xObjectDictionary = new PdfCosDictionary();

			// The key /StampText is the name that the DrawXObject call below refers to, so the two
			// must stay identical.
			xObjectDictionary["/StampText"] = formXObject.ContentStreamContainer;

			// build proc set array
			PdfCosArray procSet = new PdfCosArray();

			procSet.Add(PdfNames.PDF); // required entry

			// build resource dictionary
			PdfCosDictionary resources = new PdfCosDictionary();

			resources[PdfNames.ProcSet] = procSet;

			resources[PdfNames.XObject] = xObjectDictionary;

			// This stays empty unless opacity is below 1, so an opaque stamp writes no gs
			// operator.
			string opacityGraphicsState = "";

			// Only opacities in [0, 1) add a graphics state; 1.0 and values outside that range add
			// none.
			if (this.Opacity < 1.0 && this.Opacity >= 0.0)
			{
				// build ext gstate dictionary
				PdfCosDictionaryContainer extGStateDictionaryContainer = new PdfCosDictionaryContainer();

				extGStateDictionaryContainer[PdfNames.Type] = PdfNames.ExtGState;

				// CA sets stroking alpha and ca sets non-stroking alpha, so the border and the
				// filled text take the same opacity.
				extGStateDictionaryContainer[PdfNames.CA] = new PdfCosNumber(this.Opacity);

				extGStateDictionaryContainer[PdfNames.ca] = new PdfCosNumber(this.Opacity);

				PdfCosDictionary extGStateDictionary = new PdfCosDictionary();

				extGStateDictionary["/Opacity"] = extGStateDictionaryContainer;

				resources[PdfNames.ExtGState] = extGStateDictionary;

				// The gs operator names the /Opacity key of the ExtGState resource and is written
				// first, so it applies to everything drawn after it.
				opacityGraphicsState = "/Opacity gs\r\n";
			}

			appearanceStream[PdfNames.Resources] = resources;

			// build new appearance stream
			appearanceStream.InternalStream = new PdfBlockStream();

			ContentStreamWriter.WriteText(appearanceStream.InternalStream, opacityGraphicsState);

			// create bounding box rectangle
			double[] inBox = this.StandardRectangle.GetValues();

			// The box starts at the origin with the rectangle's absolute width and height, e.g.
			// rectangle [100 200 250 240] gives [0 0 150 40].
			double[] bbox = new double[] { 0.0, 0.0, Math.Abs(inBox[2] - inBox[0]), Math.Abs(inBox[3] - inBox[1]) };

			// For a quarter turn, width and height swap, so the same example becomes [0 0 40 150];
			// 0 and 180 keep it as is.
			if (this.Rotation == 90 || this.Rotation == -90 || this.Rotation == 270 || this.Rotation == -270)
			{
				double temp = bbox[2];

				bbox[2] = bbox[3];

				bbox[3] = temp;
			}

			appearanceStream[PdfNames.BBox] = new PdfCosArray(bbox);

			// create the matrix to unskew appearance
			double[] matrix = ContentOperatorWriter.GetQuarterTurnMatrix(bbox, this.Rotation);

			// The matrix is computed from the already swapped box, so the swap above must come
			// first.
			appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrix);

			// Without a color nothing more is drawn, and the stream stays uncompressed with no
			// /Filter, holding only the optional gs operator.
			if (this.Color != null)
			{
				// draw border
				int colorComponentsCount = this.Color.GetComponents(doubleBuffer, 0);

				// Stroke and fill colors are both set from this one color, using the component
				// count that GetComponents returned.
				ContentOperatorWriter.SetStrokeColorSpace(appearanceStream.InternalStream, this.Color.ColorSpace.Name);

				ContentOperatorWriter.SetStrokeColor(appearanceStream.InternalStream, this.Color.ColorSpace, doubleBuffer, 0, colorComponentsCount);

				ContentOperatorWriter.SetFillColorSpace(appearanceStream.InternalStream, this.Color.ColorSpace.Name);

				ContentOperatorWriter.SetFillColor(appearanceStream.InternalStream, this.Color.ColorSpace, doubleBuffer, 0, colorComponentsCount);

				// set line width
				ContentOperatorWriter.SetLineWidth(appearanceStream.InternalStream, 1.0);

				// rectangle is in the center of the annotation rectancle bbox
				ContentOperatorWriter.RoundedRectangleWithYCurves(appearanceStream.InternalStream, 1.0, 1.0, bbox[2] - 2.0, bbox[3] - 2.0, 5.0, 5.0, 0.0);

				// The border is inset by 1 unit on each side with corner radii of 5, so for a 150
				// by 40 box it spans 148 by 38 from (1, 1).
				ContentOperatorWriter.Stroke(appearanceStream.InternalStream);

				// The matrix [1 0 0 -1 0 10] maps y to 10 - y, flipping the coordinate system
				// before the text form is drawn.
				ContentOperatorWriter.ConcatMatrix(appearanceStream.InternalStream, 1.0, 0, 0, -1, 0, 10.0);

				// The scale factors fit the text form to the box less 8 units of width: a 150 by
				// 40 box and a 50 by 10 form give (150 - 8) / 50 = 2.84 and 40 / 10 = 4.
				ContentOperatorWriter.DrawXObject(appearanceStream.InternalStream, "/StampText", 4.0, 0.0, formXObject.Width, formXObject.Height, 0.0, (bbox[2] - 8.0) / formXObject.Width, bbox[3] / formXObject.Height, 1, 1);

				// Compression happens only after every operator is written, and /Filter records it
				// so readers can decode the stream.
				appearanceStream.InternalStream = StreamFilters.FlateEncode(appearanceStream.InternalStream);

				appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;
			}

			PdfCosDictionary appearanceStreamDictionary = new PdfCosDictionary();

			appearanceStreamDictionary[PdfNames.N] = appearanceStream;

			// A fresh /AP dictionary holds only this normal appearance, so any existing /R or /D
			// entries are dropped.
			CosAnnotation[PdfNames.AP] = appearanceStreamDictionary;

			appearance = new PdfAnnotationAppearance(appearanceStream);
		}

		public string StampName
		{
			get
			{
				// The stored name begins with "/", which Substring(1) strips; a missing /Name
				// falls back to "/" and yields an empty string.
				string stampName = this.CosAnnotation.GetKeyValueAsString("/Name", "/").Substring(1);

				stampName = PdfSyntaxHelper.DecodeName(stampName);

				return stampName;
			}

			set
			{
                if ((value == null) || (value == ""))
                {
                    throw new System.ArgumentNullException("StampName cannot be null or empty.");
                }

				// Setting the current name again changes nothing and rebuilds nothing.
				if (value != this.StampName)
				{
					// Predefined names are stored as they are and get a generated appearance; any
					// other name is escaped with EncodeName and stored without a rebuild, so the
					// existing appearance stays.
					if (PdfRubberStampAnnotationName.IsStandardName(value))
					{
						CosAnnotation[PdfNames.Name] = PdfNames.GetMatchingName("/" + value);

						GenerateAppearance();
					}
					else
					{
						string stampName = PdfSyntaxHelper.EncodeName(value);

						CosAnnotation[PdfNames.Name] = PdfNames.GetMatchingName("/" + stampName);
					}
				}
			}
		}

		public override double Opacity
		{
			get
			{
				return base.Opacity;
			}

			set
			{
                if (this.Opacity != value)
				{
					base.Opacity = value;

					// Custom stamp names keep their appearance; only predefined names are rebuilt
					// with the new opacity.
					if (PdfRubberStampAnnotationName.IsStandardName(this.StampName))
					{
						GenerateAppearance();
					}
				}
			}
		}

		public PdfColor Color
		{
			get
			{
				PdfColor color = null;

				PdfCosArray colorArray = CosAnnotation[PdfNames.C] as PdfCosArray;

				if (colorArray != null)
				{
					double[] colorComponents = colorArray.ToDoubleArray();

					// The component count picks the color model: 1 is gray, 3 is RGB and 4 is
					// CMYK; any other count, or a missing /C, returns null.
					switch (colorComponents.Length)
					{
						case 1:
						{
							color = new PdfGrayColor(colorComponents[0]);

							break;
						}

						case 3:
						{
							// RGB components in 0..1 are rounded to bytes, e.g. 0.5 * 255 + 0.5 =
							// 128 after truncation.
							color = new PdfRgbColor((byte)(colorComponents[0] * 255.0 + 0.5), (byte)(colorComponents[1] * 255.0 + 0.5), (byte)(colorComponents[2] * 255.0 + 0.5));

							break;
						}

						case 4:
						{
							color = new PdfCmykColor(colorComponents[0], colorComponents[1], colorComponents[2], colorComponents[3]);

							break;
						}
					}
				}

				return color;
			}

			set
			{
				if (value != null)
				{
					PdfColorSpaceType type = value.ColorSpace.Type;

					// Only gray, RGB and CMYK colors can go into /C; any other color space is
					// rejected before the dictionary changes.
					if (type != PdfColorSpaceType.Gray && type != PdfColorSpaceType.Rgb && type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException("Color", "Color must be Gray, RGB or CMYK.");
					}

					double[] colorComponents = value.Components;

					CosAnnotation[PdfNames.C] = new PdfCosArray(colorComponents);
				}
				else
				{
					// A null color removes /C, and the rebuilt appearance then skips the border
					// and text drawing.
					CosAnnotation[PdfNames.C] = null;
				}

				// Unlike the other setters, a color change rebuilds the appearance for custom
				// stamp names as well.
				GenerateAppearance();
			}
		}

		// pdfmarkupannotation interface

		internal override PdfStandardRectangle StandardRectangle
		{
			get
			{
				return base.StandardRectangle;
			}

			set
			{
				base.StandardRectangle = value;

				// A resized predefined stamp is redrawn to fit the new rectangle; custom stamps
				// keep their appearance.
				if (PdfRubberStampAnnotationName.IsStandardName(this.StampName))
				{
					GenerateAppearance();
				}
			}
		}
	}
}
