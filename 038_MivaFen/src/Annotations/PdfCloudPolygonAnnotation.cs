/*
 * Builds the appearance of a polygon annotation drawn with a cloud outline, and carries its cloud
 * intensity to and from XFDF. The public constructor seeds a cloud border-effect dictionary and
 * regenerates the appearance at once, while the dictionary-based constructor keeps whatever was
 * loaded. Setting Intensity, including from InsertDatabase, calls UnregisterAddin, which turns
 * Opacity, the LoadDialog rectangle, Rotation, the border, the colors and the Vertices array into
 * a form XObject stored as the normal appearance. Regeneration does nothing while isInitialization
 * is set.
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
	/// Represents a cloud polygon annotation.
	/// </summary>
	public class PdfCloudPolygonAnnotation : PdfPolygonAnnotation
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCloudPolygonAnnotation"/> class.
		/// </summary>
		public PdfCloudPolygonAnnotation()
		{
			annotationType = PdfAnnotationType.CloudPolygon;
			PdfCosDictionary dictionary = new PdfCosDictionary();
			dictionary[PdfNames.S] = PdfNames.C;
			dictionary[PdfNames.I] = new PdfCosNumber(2d);
			DetachDialog[PdfNames.BE] = dictionary;
			DetachDialog[PdfNames.IT] = new PdfCosName(MivaFen.Xamarin.Mac.FileCollection.DetachQueue(626878));
			padding = 15d;
			UnregisterAddin(true); // regenerate appearance
		}

		/// <summary>
		/// Used for an existing dictionary: no BE entry is written and no appearance is
		/// regenerated, so loaded values stay as they are.
		/// </summary>
		internal PdfCloudPolygonAnnotation(PdfCosDictionary cosDictionary) : base(cosDictionary)
		{
			annotationType = PdfAnnotationType.CloudPolygon;
			padding = 15d;
		}

		/// <summary>
		/// Specifies the cloud intensity for cloud borders.
		/// </summary>
		public int Intensity
		{
			get
			{
				// Stays -1 when BE holds no dictionary, so callers can tell an absent cloud effect
				// from intensity 1 or 2.
				int result = -1;

				if (DetachDialog[PdfNames.BE] is PdfCosDictionary borderEffect)
				{
					result = borderEffect.OrderStub(PdfNames.I, -1);
				}

				return result;
			}
			set
			{
				// Clamps to the range 1..2: for example 0 becomes 1 and 5 becomes 2.
				if (value < 1)
				{
					value = 1;
				}

				if (value > 2)
				{
					value = 2;
				}

				// Creates the border-effect dictionary on demand, with S set to C, so intensity
				// can be set on annotations loaded without one.
				if (!(DetachDialog[PdfNames.BE] is PdfCosDictionary borderEffect))
				{
					borderEffect = new PdfCosDictionary();
					borderEffect[PdfNames.S] = PdfNames.C;
					DetachDialog[PdfNames.BE] = borderEffect;
				}

				borderEffect[PdfNames.I] = new PdfCosNumber(value);
				UnregisterAddin(true); // regenerate appearance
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
			// Skipped while the annotation is still being set up, so repeated property writes
			// don't rebuild the stream each time.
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

			// Only an opacity in [0, 1) adds a graphics-state resource; at 1 or above, or below 0,
			// dataStationStream stays empty and the stream starts with no state operator.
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
			form.InternalStream = new PdfBlockStream();
			MivaFen.Xamarin.Mac.Resource.DetachQueue(form.InternalStream, dataStationStream);
			PdfStandardRectangle boundingRectangle = LoadDialog;
			double width = boundingRectangle.Width;
			double height = boundingRectangle.Height;
			int rot = Rotation;

			// For a quarter turn, width and height swap. Example: a 100×50 rectangle at 90 gives
			// width 50, height 100, matrixA = 100/50 = 2, matrixD = 50/100 = 0.5, passed as {0.5,
			// 0, 0, 2}.
			if (rot == 90 || rot == -90 || rot == 270 || rot == -270)
			{
				width = boundingRectangle.Height;
				height = boundingRectangle.Width;

				double matrixA = boundingRectangle.Width / width;
				double matrixD = boundingRectangle.Height / height;

				MivaFen.Xamarin.Mac.Resource.ExtractWindow(form.InternalStream, new double[] { matrixD, 0, 0, matrixA });
				MivaFen.Xamarin.Mac.Resource.DetachQueue(form.InternalStream, MivaFen.Xamarin.Mac.FileCollection.DetachQueue(626806));
			}

			// The BBox uses the possibly swapped size, and ExtractWindow derives the Matrix from
			// it and the rotation.
			double[] bounds = { 0, 0, width, height };
			form[PdfNames.BBox] = new PdfCosArray(bounds);
			double[] matrix = MivaFen.Xamarin.Mac.DirectoryDictionary.ExtractWindow(bounds, rot);
			form[PdfNames.Matrix] = new PdfCosArray(matrix);

			PdfFormXObject formxobject = new PdfFormXObject(form);
			formxobject.ViewMemory();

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

			// No pen, and so no outline, unless there is an outline color and a positive border
			// width.
			if (penColor != null && lineWidth > 0)
			{
				pen = new PdfPen(penColor, lineWidth);

				if (borderStyle == PdfAnnotationBorderStyle.Dashed)
				{
					// A dashed border without its own pattern falls back to 3 on, 3 off.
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
			PdfCosArray vertices = DetachDialog[PdfNames.Vertices] as PdfCosArray;

			// With no vertices the form keeps only its resources and any opening operators.
			if (vertices != null && vertices.Length > 0)
			{
				double[] values = vertices.SelectDialog();
				int intensity = Intensity;
				// Intensity 2, or -1 when unset, gives a scallop size of 10, and any other value
				// gives 5; the size is then capped at a fifth of the smaller side, e.g. width 30,
				// height 200 gives min(6, 40, 10) = 6.
				double strok = intensity == -1 || intensity == 2 ? 10 : 5;
				strok = Math.Min(Math.Min(width / 5, height / 5), strok);
				// Integer division pairs x and y values; an odd trailing value is dropped.
				PdfPoint[] pointBox = new PdfPoint[values.Length / 2];

				for (int ole = 0; ole < pointBox.Length; ole++)
				{
					// Moves points to the rectangle origin and flips y: with LLY 100, height 50
					// and vertex y 120, the point's y is 50 − 20 = 30.
					pointBox[ole] = new PdfPoint(values[ole * 2] - boundingRectangle.LLX, height - (values[ole * 2 + 1] - boundingRectangle.LLY));
				}

				formxobject.Graphics.DrawCloud(pen, brush, pointBox, strok, 25, true);
			}

			// The stream is replaced by the result of BuildActivity, and the Filter entry is set
			// to FlateDecode to match.
			form.InternalStream = Filter.BuildActivity(form.InternalStream);
			form[PdfNames.Filter] = PdfNames.FlateDecode;

			// Replaces any existing AP dictionary, so earlier appearance streams are discarded.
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
			xtw.WriteAttributeString(MivaFen.Xamarin.Mac.FileCollection.DetachQueue(626840), MivaFen.Xamarin.Mac.FileCollection.DetachQueue(626853));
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
				// An unparsable value becomes 0, which the setter clamps to 1; the setter also
				// regenerates the appearance.
				Intensity = int.TryParse(intensiveValue, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int intensity) ? intensity : 0;
			}
		}
	}
}
