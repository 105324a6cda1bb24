/*
 * Wraps a PDF link annotation dictionary. A new link gets subtype /Link, highlight /I and a unit
 * rectangle. A loaded link reads /A into an action and /Dest into a destination whose kind depends
 * on the stored object type. The Action and Destination setters keep at most one of /A and /Dest.
 * The border colour, border width and rectangle setters call GenerateAppearance, which draws a
 * stroked rectangle into a Flate-compressed form XObject and stores it as /AP /N.
 */
using System;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Annotations
{
	public class PdfLinkAnnotation : PdfAnnotation
	{
		private PdfAction content = null;

		private PdfDestination destination = null;

		public PdfLinkAnnotation()
		{
			// Subtype must be /Link
			CosAnnotation[PdfNames.Subtype] = PdfNames.Link;

			// default: I
			CosAnnotation[PdfNames.H] = PdfNames.I;

			// default [0, 0, 1, 1]
			CosAnnotation[PdfNames.Rect] = new PdfCosArray(0.0, 0.0, 1.0, 1.0);

			// Set abstract annotation type
			annotationType = PdfAnnotationType.Link;
		}

		/// <summary>
		/// A /Dest array whose first element is a number becomes a page-number destination, and any
		/// other array becomes a direct page destination. A string or a name becomes a named
		/// destination. If /A and /Dest are both present, both are read; only the setters enforce
		/// exclusivity.
		/// </summary>
		internal PdfLinkAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary)
		{
			PdfCosDictionary action = CosAnnotation[PdfNames.A] as PdfCosDictionary;
			if (action != null)
			{
				// Create action from dictionary
				content = PdfAction.CreateAction(action);
			}

			PdfCosArray array = CosAnnotation[PdfNames.Dest] as PdfCosArray;
			if (array != null)
			{
				// /Dest not null
				// Read destination
				if (array[0] is PdfCosNumber)
				{
					destination = new PdfPageNumberDestination(array);
				}
				else
				{
					destination = new PdfPageDirectDestination(array);
				}
			}
			else
			{
				PdfCosString pdfString = CosAnnotation[PdfNames.Dest] as PdfCosString;
				if (pdfString != null)
				{
					destination = new PdfNamedDestination
					{
						NameObject = pdfString
					};
				}
				else
				{
					PdfCosName name = CosAnnotation[PdfNames.Dest] as PdfCosName;
					if (name != null)
					{
						destination = new PdfNamedDestination
						{
							NameObject = name
						};
					}
				}
			}

			// Set abstract annotation type
			annotationType = PdfAnnotationType.Link;
		}

		public PdfAction Action
		{
			get
			{
				return content;
			}
			set
			{
				// This is a reference comparison, so assigning the same instance again writes
				// nothing.
				if (content != value)
				{
					content = value;

					if (content != null)
					{
						// Add action
						CosAnnotation[PdfNames.A] = content.CosAction;

						// Ensure destination is removed
						CosAnnotation[PdfNames.Dest] = null;
						// Clearing the field together with /Dest keeps the Destination getter
						// consistent with the dictionary.
						destination = null;
					}
					else
					{
						// Remove action
						CosAnnotation[PdfNames.A] = null;
					}
				}
			}
		}

		public PdfDestination Destination
		{
			get
			{
				return destination;
			}
			set
			{
				if (destination != value)
				{
					destination = value;

					if (destination == null)
					{
						// Remove destination
						CosAnnotation[PdfNames.Dest] = null;
					}
					else
					{
						// Add destination
						CosAnnotation[PdfNames.Dest] = destination.CosArray;

						// Ensure action is removed
						CosAnnotation[PdfNames.A] = null;
						// This mirrors the Action setter, so assigning either one discards the
						// other.
						content = null;
					}
				}
			}
		}

		public PdfLinkAnnotationHighlightStyle HighlightStyle
		{
			get
			{
				PdfLinkAnnotationHighlightStyle highlightStyle = PdfLinkAnnotationHighlightStyle.None;
				// The value is read with its leading slash. A missing or unrecognised /H yields
				// None, even though PDF treats a missing /H as invert.
				switch (CosAnnotation.GetKeyValueAsString("/H", ""))
				{
					case "/I":
						highlightStyle = PdfLinkAnnotationHighlightStyle.Invert;
						break;
					case "/O":
						highlightStyle = PdfLinkAnnotationHighlightStyle.Outline;
						break;
					case "/P":
						highlightStyle = PdfLinkAnnotationHighlightStyle.Push;
						break;
				}

				return highlightStyle;
			}
			set
			{
				// Writes a slash plus the first letter of the enum name. For example, Outline
				// gives /O and Push gives /P, so None gives /N.
				CosAnnotation[PdfNames.H] = new PdfCosName("/" + value.ToString().Substring(0, 1));
			}
		}

		/// <summary>
		/// Gets or sets the border (/BS) of the annotation.
		/// </summary>
		public PdfAnnotationBorder Border
		{
			get { return AnnotationBorder; }
			set { AnnotationBorder = value; }
		}

		/// <summary>
		/// Gets or sets border color.
		/// </summary>
		public PdfColor BorderColor
		{
			get
			{
				PdfColor result = null;
				// The array length selects the colour model: 1 for gray, 3 for RGB and 4 for CMYK;
				// any other length returns null. RGB components are scaled to bytes with rounding,
				// so 0.5 becomes (byte)(127.5 + 0.5) = 128.
				PdfCosArray array = CosAnnotation[PdfNames.C] as PdfCosArray;
				if (array != null)
				{
					double[] numbers = array.ToDoubleArray();
					switch (numbers.Length)
					{
						case 1:
							result = new PdfGrayColor(numbers[0]);
							break;
						case 3:
							result = new PdfRgbColor((byte)(255.0 * numbers[0] + 0.5), (byte)(255.0 * numbers[1] + 0.5), (byte)(255.0 * numbers[2] + 0.5));
							break;
						case 4:
							result = new PdfCmykColor(numbers[0], numbers[1], numbers[2], numbers[3]);
							break;
					}
				}

				return result;
			}
			set
			{
				if (value != null)
				{
					// Only gray, RGB and CMYK are accepted. Their components are stored unchanged
					// as the /C array.
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
					}

					double[] numbers = value.Components;
					CosAnnotation[PdfNames.C] = new PdfCosArray(numbers);
				}
				else
				{
					CosAnnotation[PdfNames.C] = null;
				}

				// Regenerate appearance
				GenerateAppearance();
			}
		}

		/// <summary>
		/// Gets or sets border width.
		/// </summary>
		public double BorderWidth
		{
			get
			{
				// The width is 1 when /BS or its /W entry is absent.
				double borderWidth = 1;
				PdfCosDictionary borderStyle = CosAnnotation[PdfNames.BS] as PdfCosDictionary;
				if (borderStyle != null)
				{
					// Get border width
					borderWidth = borderStyle.GetKeyValueAsNumber("/W", 1);
				}

				return borderWidth;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("BorderWidth");
				}

				// Setting 1 on an annotation without /BS still creates the dictionary, because the
				// missing-dictionary test forces the write even though the getter already returns
				// 1.
				if (value != BorderWidth || !(CosAnnotation[PdfNames.BS] is PdfCosDictionary))
				{
					// Get border style
					PdfCosDictionary borderStyle = CosAnnotation[PdfNames.BS] as PdfCosDictionary;

					// if /BS = null
					if (borderStyle == null)
					{
						// Create Border Style dictionary
						borderStyle = new PdfCosDictionary();
						CosAnnotation[PdfNames.BS] = borderStyle;
						// Sets border style /S (solid) when the dictionary is first created.
						borderStyle[PdfNames.S] = PdfNames.S;
					}

					// Set border width
					borderStyle[PdfNames.W] = new PdfCosNumber(value);

					// Regenerate appearance
					GenerateAppearance();
				}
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
				// Any size change requires a new appearance, because its bounding box and border
				// rectangle derive from this rectangle.
				base.StandardRectangle = value;

				// Regenerate appearance
				GenerateAppearance();
			}
		}

		internal override void GenerateAppearance()
		{
			PdfCosStream apStream = new PdfCosStream();
			apStream[PdfNames.Type] = PdfNames.XObject;
			apStream[PdfNames.Subtype] = PdfNames.Form;
			apStream[PdfNames.FormType] = new PdfCosNumber(1);

			PdfCosArray procset = new PdfCosArray();
			procset.Add(PdfNames.PDF);

			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procset;
			apStream[PdfNames.Resources] = resources;

			// For quarter-turn rotations, width and height are swapped so the bounding box is in
			// the unrotated orientation. For example, a 100x20 rectangle with rotation 90 gets the
			// box [0 0 20 100].
			PdfStandardRectangle rectangle = StandardRectangle;
			double width = rectangle.Width;
			double height = rectangle.Height;

			int rotation = Rotation;
			if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
			{
				width = rectangle.Height;
				height = rectangle.Width;
			}

			double[] bbox = new double[] { 0, 0, width, height };
			apStream[PdfNames.BBox] = new PdfCosArray(bbox);

			double[] matrix = ContentOperatorWriter.GetQuarterTurnMatrix(bbox, rotation);
			apStream[PdfNames.Matrix] = new PdfCosArray(matrix);
			apStream.InternalStream = new PdfBlockStream();

			// The width comes from /BS through BorderWidth when /BS exists. Otherwise it is the
			// third element of a /Border array of at least three entries. Otherwise it stays 0 and
			// no border is drawn.
			double borderWidth = 0;
			if (CosAnnotation[PdfNames.BS] != null)
			{
				borderWidth = BorderWidth;
			}
			else
			{
				PdfCosArray border = CosAnnotation[PdfNames.Border] as PdfCosArray;
				if (border != null)
				{
					if (border.Length >= 3)
					{
						borderWidth = border.GetElementAsNumber(2);
					}
				}
			}

			// A stroke is written only when there is a colour and a positive width; otherwise the
			// stream is empty.
			if (BorderColor != null && borderWidth > 0)
			{
				// The returned component count tells WriteColor how many buffer entries belong to
				// the colour.
				int offset = BorderColor.GetComponents(doubleBuffer, 0);
				ContentStreamWriter.WriteColor(apStream.InternalStream, doubleBuffer, 0, offset, true);
				ContentStreamWriter.WriteNumbers(apStream.InternalStream, new double[] { borderWidth });
				ContentStreamWriter.WriteText(apStream.InternalStream, "w\n");
				// The rectangle is inset by half the line width so the stroke stays inside the
				// bounding box. For example, width 2 on a 100x20 box gives a rectangle at 1,1 of
				// size 98x18.
				ContentStreamWriter.WriteNumbers(apStream.InternalStream, new double[] { borderWidth / 2, borderWidth / 2, width - borderWidth, height - borderWidth });
				ContentStreamWriter.WriteText(apStream.InternalStream, "re S\n");
			}

			// The stream is passed through StreamFilters.FlateEncode and then marked FlateDecode.
			apStream.InternalStream = StreamFilters.FlateEncode(apStream.InternalStream);
			apStream[PdfNames.Filter] = PdfNames.FlateDecode;
			PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
			appearanceDictionary[PdfNames.N] = apStream;
			CosAnnotation[PdfNames.AP] = appearanceDictionary;
			// The new stream also replaces the cached appearance object, so both copies stay in
			// step.
			appearance = new PdfAnnotationAppearance(apStream);
		}
	}
}
