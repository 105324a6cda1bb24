/*
 * Builds and maintains a rectangle annotation with a cloudy border on top of PdfSquareAnnotation,
 * and keeps the cloud intensity in the BE subdictionary. The Intensity setter calls
 * UpdateAssistant. UpdateAssistant draws the cloud around four corner points inset from the
 * annotation box, and stores the resulting form XObject as the normal appearance in AP. Unlike the
 * polygon variant, the public constructor only sets BE and does not build an appearance itself.
 * XFDF export writes the intensity after the base attributes, and import passes it through the
 * clamping setter.
 */
using System;
using System.Xml;
using System.Globalization;

using MivaFen.Graphics;
using MivaFen.Core.Xml;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Filters;

namespace MivaFen.Annotations
{
	//##################################################################################
	// PDF annotation cloud square
	//##################################################################################
	/// <summary>
	/// Represents PDF cloud square annotation
	/// </summary>
	public class PdfCloudSquareAnnotation : PdfSquareAnnotation
	{
		/// <summary>
		/// PDF cloud square annotation constructor.
		/// </summary>
		public PdfCloudSquareAnnotation()
		{
			annotationType = PdfAnnotationType.CloudSquare;

			// Sets a cloudy border (S = C) with intensity 2, the same default as the polygon
			// variant.
			PdfCosDictionary BESubNode = new PdfCosDictionary();
			BESubNode[PdfNames.S] = PdfNames.C;
			BESubNode[PdfNames.I] = new PdfCosNumber(2);
			annotCosDictionary[PdfNames.BE] = BESubNode;
		}

		//-----------------------------------------------------------------------------------
		/// <summary>
		/// Constructor
		/// </summary>
		internal PdfCloudSquareAnnotation(PdfCosDictionary cosDictionary) : base(cosDictionary)
		{
			// Leaves BE untouched, so Intensity is -1 when the wrapped dictionary has none.
			annotationType = PdfAnnotationType.CloudSquare;
		}

		//-----------------------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the intensity of cloudy border, possible values 1 or 2.
		/// </summary>
		public int Intensity
		{
			get
			{
				// -1 signals a missing BE and is also the fallback passed to ListActivator for I.
				int result = -1;
				PdfCosDictionary BESubNode = annotCosDictionary[PdfNames.BE] as PdfCosDictionary;
				if (BESubNode != null)
				{
					result = BESubNode.ListActivator(PdfNames.I, -1);
				}
				return result;
			}
			set
			{
				// Clamps to 1..2, so out-of-range values are stored as the nearest limit. This
				// includes the 0 left by a failed XFDF parse.
				if (value < 1) value = 1;
				if (value > 2) value = 2;

				PdfCosDictionary BESubNode = annotCosDictionary[PdfNames.BE] as PdfCosDictionary;
				if (BESubNode == null)
				{
					BESubNode = new PdfCosDictionary();
					BESubNode[PdfNames.S] = PdfNames.C;
					annotCosDictionary[PdfNames.BE] = BESubNode;
				}
				BESubNode[PdfNames.I] = new PdfCosNumber(value);
				// Rebuilds the appearance so that AP reflects the new intensity.
				UpdateAssistant(true);
			}
		}

		//-----------------------------------------------------------------------------------
		/// <summary>
		/// Updates appereance stream
		/// </summary>
		internal override void UpdateAssistant(bool changegenerationtime)
		{
			// Nothing is drawn while isInitialization is set.
			if (isInitialization) return;

			PdfCosStream appStream = new PdfCosStream();
			appStream[PdfNames.Type] = PdfNames.XObject;
			appStream[PdfNames.Subtype] = PdfNames.Form;
			appStream[PdfNames.FormType] = new PdfCosNumber(1.0);

			PdfCosArray procSetArray = new PdfCosArray();
			procSetArray.Add(PdfNames.PDF);
			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procSetArray;

			string prefix = "";
			// Process opacity (constant shape and opacity)
			if (Opacity < 1.0 && Opacity >= 0.0)
			{
				PdfCosDictionary dict = new PdfCosDictionaryContainer();
				dict[PdfNames.Type] = PdfNames.ExtGState;
				dict[PdfNames.CA] = new PdfCosNumber(Opacity);
				dict[PdfNames.ca] = new PdfCosNumber(Opacity);
				PdfCosDictionary pcd = new PdfCosDictionary();
				pcd[InitialState.PendingRequest(626590)] = dict;
				resources[PdfNames.ExtGState] = pcd;

				prefix = InitialState.PendingRequest(626607);
			}
			appStream[PdfNames.Resources] = resources;

			// currently rotation does not affect annotation size
			PdfStandardRectangle insertOptions = InsertOptions;
			double insertOptionsWidth = insertOptions.Width;
			double insertOptionsHeight = insertOptions.Height;

			int rotation = Rotation;
			// Quarter turns swap the box size. Unlike the polygon version, no extra scaling is
			// written to the content, and only DisconnectForm receives the rotation.
			if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
			{
				insertOptionsWidth = insertOptions.Height;
				insertOptionsHeight = insertOptions.Width;

			}

			double[] BBox = new double[] { 0, 0, insertOptionsWidth, insertOptionsHeight };
			appStream[PdfNames.BBox] = new PdfCosArray(BBox);

			double[] matrix = PdfFileManager.DisconnectForm(BBox, rotation);
			appStream[PdfNames.Matrix] = new PdfCosArray(matrix);

			// The content stream is set up after BBox and Matrix, with the prefix written first,
			// before PdfFormXObject wraps appStream.
			appStream.InternalStream = new PdfBlockStream();
			appStream.InternalStream.SqlPoison(prefix);

			PdfFormXObject appFormXObject = new PdfFormXObject(appStream);


			// Get current border settings
			double currentBorderWidth = 0;
			PdfAnnotationBorderStyle currentBorderStyle = PdfAnnotationBorderStyle.Solid;
			double[] currentBorderDashPattern = null;

			// Without a border object the width stays 0, so no pen is made and only the interior
			// fill, if any, is drawn.
			if (border != null)
			{
				currentBorderWidth = border.Width;
				currentBorderStyle = border.Style;
				currentBorderDashPattern = border.DashPattern;
			}

			PdfPen pen = null;
			PdfColor borderColor = DisableConfig();
			// A pen needs both a colour from DisableConfig and a positive width. A dashed style
			// without a pattern uses {3, 3}.
			if (borderColor != null && currentBorderWidth > 0)
			{
				pen = new PdfPen(borderColor, currentBorderWidth);
				if (currentBorderStyle == PdfAnnotationBorderStyle.Dashed)
				{
					if (currentBorderDashPattern == null) currentBorderDashPattern = new double[] { 3, 3 };
					pen.DashPattern = currentBorderDashPattern;
				}
			}

			PdfBrush brush = null;
			if (InteriorColor != null)
			{
				brush = new PdfBrush(InteriorColor);
			}

			// Draw rectangle
			int intensity = Intensity;
			// The arc is 10 for intensity 2 or -1 and 5 otherwise, capped at one fifth of the
			// smaller side.
			double cornerArc = intensity == -1 || intensity == 2 ? 10 : 5;
			cornerArc = Math.Min(Math.Min(insertOptionsWidth / 5, insertOptionsHeight / 5), cornerArc);

			// Each corner is inset from the edges by the arc plus half the border width. Example:
			// a 100 x 50 box with intensity 2 and width 2 gives an arc of min(20, 10, 10) = 10 and
			// an inset of 11, so the corners are (11, 11), (89, 11), (89, 39) and (11, 39).
			PdfPoint[] points = new PdfPoint[] { new PdfPoint(cornerArc + currentBorderWidth / 2, cornerArc + currentBorderWidth / 2),
												 new PdfPoint(insertOptionsWidth - cornerArc - currentBorderWidth / 2, cornerArc + currentBorderWidth / 2),
												 new PdfPoint(insertOptionsWidth - cornerArc - currentBorderWidth / 2, insertOptionsHeight - cornerArc - currentBorderWidth / 2),
												 new PdfPoint(cornerArc + currentBorderWidth / 2, insertOptionsHeight - cornerArc - currentBorderWidth / 2)};

			appFormXObject.Graphics.DrawCloud(pen, brush, points, cornerArc, 25, true);

			// The content is replaced by the result of Filter.BatchBuildTreeNode before the Filter
			// entry is set to FlateDecode.
			appStream.InternalStream = Filter.BatchBuildTreeNode(appStream.InternalStream);

			// flate filter
			appStream[PdfNames.Filter] = PdfNames.FlateDecode;

			// Any earlier AP is replaced by a new one holding only N, and appearance wraps the
			// same stream.
			PdfCosDictionary AP = new PdfCosDictionary();
			AP[PdfNames.N] = appStream;
			annotCosDictionary[PdfNames.AP] = AP;

			appearance = new PdfAnnotationAppearance(appStream);
		}

		//-----------------------------------------------------------------------------------
		/// <summary>
		/// Writes annotation xml attributes
		/// </summary>
		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			// The base attributes come first. A missing BE writes -1 for intensity, which
			// re-import turns into 1.
			base.WriteXFDFAttributes(xtw);
			xtw.WriteAttributeString(InitialState.PendingRequest(626821), Intensity.ToString());
			// One more attribute carries a fixed string from InitialState; the polygon variant
			// writes an extra one.
			xtw.WriteAttributeString(InitialState.PendingRequest(487120), InitialState.PendingRequest(626402));
		}

		//-----------------------------------------------------------------------------------
		/// <summary>
		/// Reads XFDF annotation attributes, called during import
		/// </summary>
		internal override void AddDirectory(PdfXmlNode XmlNode, PdfXmlNameCache nameCache)
		{
			base.AddDirectory(XmlNode, nameCache);

			string valueString;
			if (XmlNode.Attributes.TryGetValue(nameCache.GetName(InitialState.PendingRequest(626821)), out valueString))
			{
				int intensity;
				// If parsing fails, intensity is 0. The setter then clamps it and rebuilds the
				// appearance.
				int.TryParse(valueString, NumberStyles.Integer, CultureInfo.InvariantCulture, out intensity);
				
				Intensity=intensity;
			}
		}

		//-----------------------------------------------------------------------------------
	}
}
