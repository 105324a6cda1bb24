/*
 * Builds and maintains a polygon annotation with a cloudy border on top of PdfPolygonAnnotation,
 * and keeps the cloud intensity in the BE subdictionary of the annotation's COS dictionary. The
 * public constructor and the Intensity setter both end by calling UpdateAssistant. UpdateAssistant
 * regenerates a form XObject appearance from the Vertices array, the border, the interior colour,
 * the opacity and the rotation, and stores it as the normal (N) entry of AP. XFDF export writes
 * the intensity after the base attributes. Import reads it back through the clamping setter, so an
 * unparsable or out-of-range value is stored as 1 or 2.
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
	// PDF cloud polygon annotation
	//##################################################################################
	/// <summary>
	/// Represents PDF cloud polygon annotation
	/// </summary>
	public class PdfCloudPolygonAnnotation : PdfPolygonAnnotation
	{
		/// <summary>
		/// PDF cloud polygon annotation constructor.
		/// </summary>
		public PdfCloudPolygonAnnotation()
		{
			annotationType = PdfAnnotationType.CloudPolygon;

			// Marks the border as cloudy (S set to C) with intensity 2, which draws the same arc
			// size as a missing I.
			PdfCosDictionary BESubNode = new PdfCosDictionary();
			BESubNode[PdfNames.S] = PdfNames.C;
			BESubNode[PdfNames.I] = new PdfCosNumber(2);
			annotCosDictionary[PdfNames.BE] = BESubNode;

			// The IT entry gets a fixed name from InitialState before the first appearance build.
			annotCosDictionary[PdfNames.IT] = new PdfCosName(InitialState.PendingRequest(626878));

			// Padding is fixed at 15 here and in the internal constructor. The appearance is then
			// built once, unless isInitialization makes UpdateAssistant return at once.
			padding = 15.0;
			UpdateAssistant(true);
		}

		//-----------------------------------------------------------------------------------
		/// <summary>
		/// Constructor
		/// </summary>
		internal PdfCloudPolygonAnnotation(PdfCosDictionary cosDictionary) : base(cosDictionary)
		{
			// Wraps an existing dictionary without adding BE, so Intensity reads -1 when the
			// source had none, and drawing then uses the same arc as intensity 2.
			annotationType = PdfAnnotationType.CloudPolygon;
			padding = 15.0;
		}

		//-----------------------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the intensity of cloudy border, possible values 1 or 2.
		/// </summary>
		public int Intensity
		{
			get
			{
				// Returns -1 when BE is absent or is not a dictionary; -1 is also the fallback
				// passed to ListActivator for I.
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
				// Clamps to the range 1..2: 0 becomes 1 and 5 becomes 2, so XFDF import cannot
				// store any other value.
				if (value < 1) value = 1;
				if (value > 2) value = 2;

				PdfCosDictionary BESubNode = annotCosDictionary[PdfNames.BE] as PdfCosDictionary;
				// Recreates a cloudy BE (S = C) when it is missing, so setting the intensity also
				// turns on the cloud style.
				if (BESubNode == null)
				{
					BESubNode = new PdfCosDictionary();
					BESubNode[PdfNames.S] = PdfNames.C;
					annotCosDictionary[PdfNames.BE] = BESubNode;
				}
				BESubNode[PdfNames.I] = new PdfCosNumber(value);
				// Every change rebuilds the appearance stream so that AP matches the new
				// intensity.
				UpdateAssistant(true);
			}
		}


		//-----------------------------------------------------------------------------------
		/// <summary>
		/// Updates annotation appereance stream
		/// </summary>
		internal override void UpdateAssistant(bool changegenerationtime)
		{
			// Skips the rebuild while the annotation is still being set up.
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
			appStream.InternalStream = new PdfBlockStream();
			// The opacity prefix goes first in the content, ahead of any rotation data and the
			// cloud.
			appStream.InternalStream.SqlPoison(prefix);
			
			// currently rotation does not affect annotation size
			PdfStandardRectangle insertOptions = InsertOptions;
			double insertOptionsWidth = insertOptions.Width;
			double insertOptionsHeight = insertOptions.Height;

			int rotation = Rotation;
			// Quarter turns swap the box's width and height. Example: a 200 x 100 rectangle
			// rotated 90 gives a 100 x 200 box, with scaleX = 200/100 = 2 and scaleY = 100/200 =
			// 0.5, so StampList gets {0.5, 0, 0, 2}.
			if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
			{
				insertOptionsWidth = insertOptions.Height;
				insertOptionsHeight = insertOptions.Width;


				double scaleX = insertOptions.Width / insertOptionsWidth;
				double scaleY = insertOptions.Height / insertOptionsHeight;

				appStream.InternalStream.StampList(new double[] { scaleY, 0, 0, scaleX });
				appStream.InternalStream.SqlPoison(InitialState.PendingRequest(626806));
			}

			// BBox uses the possibly swapped size with its origin at 0,0, and DisconnectForm
			// derives the Matrix from BBox and the rotation.
			double[] BBox = new double[] { 0, 0, insertOptionsWidth, insertOptionsHeight };
			appStream[PdfNames.BBox] = new PdfCosArray(BBox);

			double[] matrix = PdfFileManager.DisconnectForm(BBox, rotation);
			appStream[PdfNames.Matrix] = new PdfCosArray(matrix);

			PdfFormXObject appFormXObject = new PdfFormXObject(appStream);
			appFormXObject.ConnectStub();

			// Get current border settings
			double currentBorderWidth = 0;
			PdfAnnotationBorderStyle currentBorderStyle = PdfAnnotationBorderStyle.Solid;
			double[] currentBorderDashPattern = null;

			// Without a border object the width stays 0, so no pen is made and only the fill, if
			// any, is drawn.
			if (border != null)
			{
				currentBorderWidth = border.Width;
				currentBorderStyle = border.Style;
				currentBorderDashPattern = border.DashPattern;
			}

			PdfPen pen = null;
			PdfColor borderColor = DisableConfig();
			// A pen needs both a colour from DisableConfig and a positive width. A dashed style
			// with no pattern gets a 3-on, 3-off dash.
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

			// Draw cloud polygon
			PdfCosArray vertices = annotCosDictionary[PdfNames.Vertices] as PdfCosArray;
			if (vertices != null)
			{
				if (vertices.Length > 0)
				{
					double[] _points = vertices.PublishToolbox();

					int intensity = Intensity;
					// The arc is 10 for intensity 2 or -1 and 5 for intensity 1, capped at one
					// fifth of the smaller box side. For example, a 30 x 100 box gives min(6, 10)
					// = 6.
					double cornerArc = intensity == -1 || intensity == 2 ? 10 : 5;
					cornerArc = Math.Min(Math.Min(insertOptionsWidth / 5, insertOptionsHeight / 5), cornerArc);

					// Each vertex is shifted to the box origin and its y is flipped against the
					// height: with LLX = 100, LLY = 200 and height 50, vertex (110, 210) becomes
					// (10, 40). An odd count of numbers drops the last one.
					PdfPoint[] points = new PdfPoint[_points.Length / 2];
					for (int i = 0; i < points.Length; i++)
					{
						points[i] = new PdfPoint(_points[2 * i] - insertOptions.LLX, insertOptionsHeight - (_points[2 * i + 1] - insertOptions.LLY));
					}

					appFormXObject.Graphics.DrawCloud(pen, brush, points, cornerArc, 25, true);
				}
			}

			// The content is replaced by the result of Filter.BatchBuildTreeNode before the Filter
			// entry names FlateDecode.
			appStream.InternalStream = Filter.BatchBuildTreeNode(appStream.InternalStream);

			// flate filter
			appStream[PdfNames.Filter] = PdfNames.FlateDecode;

			// A new AP holding only N replaces any earlier one, and the appearance field is
			// updated to the same stream.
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
			// The base attributes are written first. Intensity is written as it reads, so -1 is
			// written when BE is missing.
			base.WriteXFDFAttributes(xtw);
			xtw.WriteAttributeString(InitialState.PendingRequest(626821), Intensity.ToString());
			// Two further attributes carry fixed strings from InitialState.
			xtw.WriteAttributeString(InitialState.PendingRequest(487120), InitialState.PendingRequest(626402));
			xtw.WriteAttributeString(InitialState.PendingRequest(626840), InitialState.PendingRequest(626853));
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
				
				
				// A failed parse leaves intensity at 0, which the setter clamps to 1, and values
				// above 2 become 2. A written -1 therefore comes back as 1, and each assignment
				// rebuilds the appearance.
				int.TryParse(valueString, NumberStyles.Integer, CultureInfo.InvariantCulture, out intensity);
				
				Intensity=intensity;
			}
		}

		//-----------------------------------------------------------------------------------
	}
}
