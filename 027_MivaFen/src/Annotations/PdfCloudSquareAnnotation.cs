/*
 * Builds and maintains a rectangle annotation with a cloudy border. The BE dictionary in
 * DetachIcon holds style C and an intensity, and ToggleAssembly draws a cloud around four corners
 * inset from the bounding box into a Form XObject stored as AP N. The public constructor seeds
 * intensity 2 but builds no appearance, so one exists only once Intensity is set or ToggleAssembly
 * runs. Intensity reads -1 without BE, clamps writes to 1..2 and regenerates the appearance, and
 * the IntensityOfCloud XFDF attribute carries it out and back in.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Mono;
using System;
using System.Globalization;

namespace MivaFen.Annotations
{
    public class PdfCloudSquareAnnotation : PdfSquareAnnotation
    {
		/// <summary>
		/// Initializes a new instance of the PdfCloudSquareAnnotation class.
		/// </summary>
		public PdfCloudSquareAnnotation()
		{
			this.annotationType = PdfAnnotationType.CloudSquare;

			PdfCosDictionary BE = new PdfCosDictionary();
			BE[PdfNames.S] = PdfNames.C;
			BE[PdfNames.I] = new PdfCosNumber(2);
			this.DetachIcon[PdfNames.BE] = BE;
		}

		internal PdfCloudSquareAnnotation(PdfCosDictionary syncObjectHandle)
			: base(syncObjectHandle)
		{
			// No appearance is generated when wrapping a dictionary read from a document.
			this.annotationType = PdfAnnotationType.CloudSquare;
		}

		/// <summary>
		/// Gets or sets intensity of cloud. 
		/// Allowed values are 1 or 2.
		/// </summary>
		public int Intensity
		{
			get
			{
				// -1 signals that BE is missing or is not a dictionary, and ToggleAssembly treats
				// it like 2.
				int result = -1;
				PdfCosDictionary bE = this.DetachIcon[PdfNames.BE] as PdfCosDictionary;
				if (bE != null)
				{
					result = bE.ChangeConnection(PdfNames.I, -1);
				}

				return result;
			}
			set
			{
				if (value < 1)
				{
					value = 1;
				}

				if (value > 2)
				{
					value = 2;
				}

				PdfCosDictionary bE = this.DetachIcon[PdfNames.BE] as PdfCosDictionary;
				if (bE == null)
				{
					bE = new PdfCosDictionary();
					bE[PdfNames.S] = PdfNames.C;
					this.DetachIcon[PdfNames.BE] = bE;
				}

				bE[PdfNames.I] = new PdfCosNumber(value);

				// The appearance is regenerated after every change.
				this.ToggleAssembly(true);
			}
		}

		internal override void ToggleAssembly(bool syncObjectHandle)
		{
			// Nothing is built while isInitialization is set, and AP is left as it is.
			if (this.isInitialization)
			{
				return;
			}

			PdfCosStream stream = new PdfCosStream();
			stream[PdfNames.Type] = PdfNames.XObject;
			stream[PdfNames.Subtype] = PdfNames.Form;
			stream[PdfNames.FormType] = new PdfCosNumber(1);
			PdfCosArray procsetArray = new PdfCosArray();
			procsetArray.Add(PdfNames.PDF);
			PdfCosDictionary res = new PdfCosDictionary();
			res[PdfNames.ProcSet] = procsetArray;

			string gsOperator = "";
			// Only opacity in [0, 1) adds the ExtGState named Nuking and its gs operator; other
			// values leave both out.
			if (this.Opacity < 1.0)
			{
				if (this.Opacity >= 0.0)
				{
					PdfCosDictionaryContainer setDictionary = new PdfCosDictionaryContainer();
					setDictionary[PdfNames.Type] = PdfNames.ExtGState;
					setDictionary[PdfNames.CA] = new PdfCosNumber(this.Opacity);
					setDictionary[PdfNames.ca] = new PdfCosNumber(this.Opacity);

					PdfCosDictionary extGState = new PdfCosDictionary();
					extGState["Nuking"] = setDictionary;
					res[PdfNames.ExtGState] = extGState;

					gsOperator = "/Nuking gs";
				}
			}

			stream[PdfNames.Resources] = res;

			PdfStandardRectangle rect = this.ResolveQueue;

			double boxWidth = rect.Width;
			double boxHeight = rect.Height;

			int num = this.Rotation;
			// Quarter turns swap the box sides; no rotate operator is written to the content here,
			// and the rotation reaches the stream through the Matrix.
			if (num == 90 || num == -90 || num == 270 || num == -270)
			{
				boxWidth = rect.Height;
				boxHeight = rect.Width;
			}

			double[] bBox = new double[] { 0, 0, boxWidth, boxHeight };
			stream[PdfNames.BBox] = new PdfCosArray(bBox);

			double[] matrix = VectorLoader.Register(bBox, num);
			stream[PdfNames.Matrix] = new PdfCosArray(matrix);

			stream.InternalStream = new PdfBlockStream();
			// The gs operator is written before the form object is created, so it precedes the
			// cloud.
			BookmarkInvoker.CloneDirectory(stream.InternalStream, gsOperator);
			//inside the bBox dimensions
			PdfFormXObject pdfFormXObject = new PdfFormXObject(stream);

			double width = 0;
			PdfAnnotationBorderStyle style = PdfAnnotationBorderStyle.Solid;
			double[] dashPattern = null;
			if (this.border != null)
			{
				width = this.border.Width;
				style = this.border.Style;
				dashPattern = this.border.DashPattern;
			}

			PdfPen pen = null;
			PdfColor strokeColor = this.PublishActivator();
			// A pen exists only with a stroke colour and a positive border width, and Dashed
			// without a pattern uses {3, 3}.
			if (strokeColor != null && width > 0)
			{
				pen = new PdfPen(strokeColor, width);

				if (style == PdfAnnotationBorderStyle.Dashed)
				{
					if (dashPattern == null)
					{
						dashPattern = new double[] { 3, 3 };
					}

					pen.DashPattern = dashPattern;
				}
			}

			PdfBrush brush = null;
			if (this.InteriorColor != null)
			{
				brush = new PdfBrush(this.InteriorColor);
			}

			int intensity = this.Intensity;
			// Intensity 2 or -1 gives 10 and 1 gives 5, capped at a fifth of the shorter box side.
			double bloat = (intensity == -1 || intensity == 2) ? 10 : 5;
			//checking to not fall outside the area
			bloat = Math.Min(Math.Min(boxWidth / 5, boxHeight / 5), bloat);

			// Corners are inset by bloat plus half the border width: a 100 by 60 box with width 2
			// and intensity 2 gives bloat 10 and inset 11, so the corners are (11, 11), (89, 11),
			// (89, 49) and (11, 49).
			PdfPoint[] points = new PdfPoint[] {
				new PdfPoint( bloat + width / 2,
				bloat + width / 2),

				new PdfPoint(
				boxWidth - bloat - width / 2,
				bloat + width / 2),

				new PdfPoint(
				boxWidth - bloat - width / 2,
				boxHeight - bloat - width / 2),

				new PdfPoint(
				bloat + width / 2,
				boxHeight - bloat - width / 2)
			};

			pdfFormXObject.Graphics.DrawCloud(pen, brush, points, bloat, 25, true);

			// Filter is set to FlateDecode only after the content passes through
			// Filter.UncheckNode, and AP is then replaced by a dictionary holding only N.
			stream.InternalStream = Filter.UncheckNode(stream.InternalStream);

			stream[PdfNames.Filter] = PdfNames.FlateDecode;
			PdfCosDictionary normalOnly = new PdfCosDictionary();
			normalOnly[PdfNames.N] = stream;
			this.DetachIcon[PdfNames.AP] = normalOnly;

			this.appearance = new PdfAnnotationAppearance(stream);
		}

		protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			// Intensity is written as returned, so -1 appears when BE is missing, and reading it
			// back yields 1 through the setter's clamp.
			xtw.WriteAttributeString("IntensityOfCloud", this.Intensity.ToString());
			xtw.WriteAttributeString("id", "*****@*****.**");
		}

		internal override void UnregisterActivator(XmlNode syncObjectHandle, XmlNameCache firstNode)
		{
			base.UnregisterActivator(syncObjectHandle, firstNode);

			string val;
			bool flag = syncObjectHandle.Attributes.TryGetValue(firstNode.GetName("IntensityOfCloud"), out val);
			if (flag)
			{
				int v;
				// A failed parse leaves v at 0, which the setter clamps to 1 before regenerating
				// the appearance.
				bool parsed = int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out v);

				this.Intensity = v;
			}
		}
	}
}
