/*
 * Builds the appearance of a rectangle annotation drawn with a cloud outline, and carries its
 * cloud intensity to and from XFDF. The public constructor only seeds the cloud border-effect
 * dictionary, and the dictionary-based constructor keeps the loaded entries. Setting Intensity,
 * including from InsertDatabase, calls UnregisterAddin, which turns Opacity, the LoadDialog
 * rectangle, Rotation, the border and the colors into a form XObject stored as the normal
 * appearance. The cloud is drawn around a rectangle inset from the form edges, so no vertex data
 * is read.
 */
using System;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a cloud square annotation.
	/// </summary>
	public class PdfCloudSquareAnnotation : PdfSquareAnnotation
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCloudSquareAnnotation"/> class.
		/// </summary>
		public PdfCloudSquareAnnotation()
		{
			// Unlike the polygon variant, this constructor neither sets padding nor regenerates
			// the appearance.
			annotationType = PdfAnnotationType.CloudSquare;
			PdfCosDictionary dictionary = new PdfCosDictionary();
			dictionary[PdfNames.S] = PdfNames.C;
			dictionary[PdfNames.I] = new PdfCosNumber(2d);
			DetachDialog[PdfNames.BE] = dictionary;
		}

		internal PdfCloudSquareAnnotation(PdfCosDictionary cosDictionary) : base(cosDictionary)
		{
			annotationType = PdfAnnotationType.CloudSquare;
		}

		/// <summary>
		/// Specifies the cloud intensity for cloud borders.
		/// </summary>
		public int Intensity
		{
			get
			{
				// Stays -1 when BE holds no dictionary, so an absent cloud effect is
				// distinguishable from 1 or 2.
				int result = -1;

				if (DetachDialog[PdfNames.BE] is PdfCosDictionary borders)
				{
					result = borders.OrderStub(PdfNames.I, -1);
				}

				return result;
			}
			set
			{
				// Clamps to the range 1..2: 0 becomes 1 and 3 becomes 2.
				if (value < 1)
				{
					value = 1;
				}

				if (value > 2)
				{
					value = 2;
				}

				// Adds the border-effect dictionary, with S set to C, when the annotation has
				// none.
				if (!(DetachDialog[PdfNames.BE] is PdfCosDictionary borders))
				{
					borders = new PdfCosDictionary();
					borders[PdfNames.S] = PdfNames.C;
					DetachDialog[PdfNames.BE] = borders;
				}

				borders[PdfNames.I] = new PdfCosNumber(value);
				UnregisterAddin(true);
			}
		}

		/// <summary>
		/// Regenerates annotation appearance.
		/// </summary>
		/// <remarks>
		/// This method will regenerate annotation appearance stream, discarding any current appearance stream.
		/// </remarks>
		internal override void UnregisterAddin(bool registerResource)
		{
			// Skipped during initialization so setup steps don't rebuild the stream.
			if (isInitialization)
			{
				return;
			}

			PdfCosStream form = new PdfCosStream();
			form[PdfNames.Type] = PdfNames.XObject;
			form[PdfNames.Subtype] = PdfNames.Form;
			form[PdfNames.FormType] = new PdfCosNumber(1);
			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);
			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procSet;
			string dataStationStream = "";

			// Only an opacity in [0, 1) adds a graphics-state resource and an opening operator
			// string; otherwise the stream starts empty.
			if (Opacity < 1d && Opacity >= 0d)
			{
				PdfCosDictionaryContainer extGStateDictionary = new PdfCosDictionaryContainer();
				extGStateDictionary[PdfNames.Type] = PdfNames.ExtGState;
				extGStateDictionary[PdfNames.CA] = new PdfCosNumber(Opacity);		 //stroke
				extGStateDictionary[PdfNames.ca] = new PdfCosNumber(Opacity);        //non-stroke

				PdfCosDictionary extGStateDetail = new PdfCosDictionary();
				extGStateDetail[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(626590)] = extGStateDictionary;

				resources[PdfNames.ExtGState] = extGStateDetail;
				dataStationStream = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(626607);
			}

			form[PdfNames.Resources] = resources;
			PdfStandardRectangle boundingRectangle = LoadDialog;
			double width = boundingRectangle.Width;
			double height = boundingRectangle.Height;
			int rot = Rotation;

			// A quarter turn swaps width and height; no extra transform is written into the stream
			// here, so the Matrix from ExtractWindow alone handles rotation.
			if (rot == 90 || rot == -90 || rot == 270 || rot == -270)
			{
				width = boundingRectangle.Height;
				height = boundingRectangle.Width;
			}

			double[] bounds = { 0, 0, width, height };
			form[PdfNames.BBox] = new PdfCosArray(bounds);
			double[] matrix = MivaFen.Xamarin.Mac.DirectoryDictionary.ExtractWindow(bounds, rot);
			form[PdfNames.Matrix] = new PdfCosArray(matrix);

			form.InternalStream = new PdfBlockStream();
			MivaFen.Xamarin.Mac.Resource.DetachQueue(form.InternalStream, dataStationStream);
			PdfFormXObject formxobject = new PdfFormXObject(form);

			//choose pen
			double lineWidth = 0;
			PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
			double[] dashPattern = null;

			if (border != null)
			{
				lineWidth = border.Width;
				borderStyle = border.Style;
				dashPattern = border.DashPattern;
			}

			PdfPen pen = null;
			PdfColor penColor = ClearOutline();

			// The outline is drawn only with a color and a positive border width.
			if (penColor != null && lineWidth > 0)
			{
				pen = new PdfPen(penColor, lineWidth);

				if (borderStyle == PdfAnnotationBorderStyle.Dashed)
				{
					// Dashed borders without a pattern default to 3 on, 3 off.
					if (dashPattern == null)
					{
						dashPattern = new double[] { 3d, 3d };
					}

					pen.DashPattern = dashPattern;
				}
			}

			PdfBrush brush = null;

			if (InteriorColor != null)
			{
				brush = new PdfBrush(InteriorColor);
			}

			//Draw cloud shape
			int intensity = Intensity;
			// Intensity 2 or -1 gives 10, otherwise 5, capped at a fifth of the smaller side.
			double strok = intensity == -1 || intensity == 2 ? 10 : 5;
			strok = Math.Min(Math.Min(width / 5, height / 5), strok);

			// Corners are inset by the scallop size plus half the line width so the cloud stays
			// inside the box. Example: width 100, height 60, intensity 2, line width 2 gives strok
			// min(20, 12, 10) = 10 and inset 11, so the corners are (11,11), (89,11), (89,49) and
			// (11,49).
			PdfPoint[] pointBox = new PdfPoint[]
			{
				new PdfPoint(strok + lineWidth / 2, strok + lineWidth / 2),
				new PdfPoint(width - strok - lineWidth / 2, strok + lineWidth / 2),
				new PdfPoint(width - strok - lineWidth / 2, height - strok - lineWidth / 2),
				new PdfPoint(strok + lineWidth / 2, height - strok - lineWidth / 2),
			};

			formxobject.Graphics.DrawCloud(pen, brush, pointBox, strok, 25, true);
			// The stream is replaced by BuildActivity's result, and Filter is set to FlateDecode
			// to match.
			form.InternalStream = Filter.BuildActivity(form.InternalStream);
			form[PdfNames.Filter] = PdfNames.FlateDecode;

			// Overwrites any previous AP dictionary with the new normal appearance.
			PdfCosDictionary dictionary = new PdfCosDictionary();
			dictionary[PdfNames.N] = form;
			DetachDialog[PdfNames.AP] = dictionary;
			appearance = new PdfAnnotationAppearance(form);
		}

		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			// Writes -1 when no border-effect dictionary exists.
			xtw.WriteAttributeString(MivaFen.Xamarin.Mac.FileCollection.DetachQueue(626821), Intensity.ToString());
			xtw.WriteAttributeString(MivaFen.Xamarin.Mac.FileCollection.DetachQueue(487120), MivaFen.Xamarin.Mac.FileCollection.DetachQueue(626402));
		}

		/// <summary>
		/// Reads XFDF attributes from XML node.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="nameCache">XML name cache.</param>
		internal override void InsertDatabase(MivaFen.Core.Xml.XmlNode node, XmlNameCache nameCache)
		{
			base.InsertDatabase(node, nameCache);

			string intensiveValue;

			if (node.Attributes.TryGetValue(nameCache.GetName(MivaFen.Xamarin.Mac.FileCollection.DetachQueue(626821)), out intensiveValue))
			{
				// Unparsable text becomes 0 and is then clamped to 1; an absent attribute leaves
				// the intensity unchanged.
				Intensity = int.TryParse(intensiveValue, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int intensity) ? intensity : 0;
			}
		}
	}
}
