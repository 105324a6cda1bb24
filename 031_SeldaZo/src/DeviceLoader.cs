/*
 * Writes PDF page graphics out as XML through an XmlTextWriter by overriding the drawing callbacks
 * of StreamInfo. Each override calls the base handler, which leaves the current graphics state in
 * previousLock. Stroke, fill and clip callbacks then write elements whose path data, RGB colour,
 * alpha and transform come from that state. Every transform is queryCollection, the page-to-output
 * matrix that DetachLine builds from the crop box and rotation, multiplied by the state CTM and
 * formatted by DisableRegistry. Clip elements that stay open are counted on the address stack, so
 * each JoinPage push needs a matching ListPane pop to close them in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Core;
using System.Xml;
using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Globalization;

namespace SeldaZo
{
	#region Type Ex

	/// <summary>
	/// Holds the output writer, the render settings, the page transforms and the stack of
	/// open-element counters that the callbacks share.
	/// </summary>
	internal class DeviceLoader : StreamInfo
	{
		#region Static members

		/// <summary>
		/// Indexed by (int)LineJoin, so only join values 0 to 2 are valid.
		/// </summary>
		static string[] activeName = new string[] { ProjectAttribute.EnableMenuItem(31509), ProjectAttribute.EnableMenuItem(31520), ProjectAttribute.EnableMenuItem(31531) };
		/// <summary>
		/// Indexed by (int)LineCap, so only cap values 0 to 2 are valid.
		/// </summary>
		static string[] keywordsDisposed = new string[] { ProjectAttribute.EnableMenuItem(31542), ProjectAttribute.EnableMenuItem(31520), ProjectAttribute.EnableMenuItem(31551) };
		/// <summary>
		/// Indexed by bit 1 of the state Flags, which gives 0 or 1.
		/// </summary>
		static string[] filterID = new string[] { ProjectAttribute.EnableMenuItem(31564), ProjectAttribute.EnableMenuItem(31579) };

		#endregion
		#region Private members

		/// <summary>
		/// Output width after rotation: the crop width for 0 and ±180 degrees, otherwise the crop
		/// height.
		/// </summary>
		private double cancelCollection;
		/// <summary>
		/// Output height, swapped with the width in the same way.
		/// </summary>
		private double handlerCollection;
		/// <summary>
		/// Scratch buffer for ConvertToRgb; the callbacks here read only its first three bytes.
		/// </summary>
		private byte[] activeVariable;
		/// <summary>
		/// Output-space rectangle at the origin with the rotated page size; it limits shadings and
		/// patterns and is rebuilt by ListPane.
		/// </summary>
		private PdfVisualRectangle lockCount;

		private XmlTextWriter lockID;
		private PdfRendererSettings valuesHandle;

		/// <summary>
		/// Each entry is a one-element counter of elements left open at that nesting level;
		/// ListPane closes that many when it pops.
		/// </summary>
		private Stack<int[]> address;
		/// <summary>
		/// Increments once per clip so each clip definition gets its own id.
		/// </summary>
		private int timerSet;

		/// <summary>
		/// Current device matrix that every CTM is multiplied into; SelectMethod and RebuildMemory
		/// replace it with a new instance.
		/// </summary>
		private PdfMatrix queryCollection;
		/// <summary>
		/// Copy of the device matrix used as the base for pattern tiling; RebuildMemory keeps it in
		/// step with queryCollection.
		/// </summary>
		private PdfMatrix nameSet;

		#endregion
		#region Private methods

		/// <summary>
		/// Builds the page matrix from the crop box corners (llx, lly, urx, ury) and the rotation
		/// in degrees. Each case uses a y scale of -1 or an x scale of -1 plus a translation to a
		/// corner. A rotation outside 0, ±90, ±180 and ±270 matches no case and returns the
		/// identity matrix.
		/// </summary>
		internal PdfMatrix DetachLine(double activeName, double keywordsDisposed, double filterID, double cancelCollection, int handlerCollection)
		{
			double sx = 1;
			double sy = 1;

			PdfMatrix matrix = new PdfMatrix();

			switch (handlerCollection)
			{
				case 0:
					matrix.Translate(-activeName, cancelCollection);
					matrix.Scale(sx, -sy);
					break;
				case 90:
				case -270:
					matrix.Rotate(90);
					matrix.Scale(sx, -sy);
					matrix.Translate(-activeName, -keywordsDisposed);
					break;
				case 180:
				case -180:
					matrix.Scale(-sx, sy);
					matrix.Translate(-filterID, -keywordsDisposed);
					break;
				case 270:
				case -90:
					matrix.Rotate(-90);
					matrix.Scale(sx, -sy);
					matrix.Translate(-filterID, -cancelCollection);
					break;
			}

			return matrix;
		}

		/// <summary>
		/// Turns a path into a path-data string by walking OperatorsCount operators from
		/// OperatorsStart while advancing a separate index into Points. MoveTo and LineTo use 2
		/// doubles and CurveTo uses 6. CurveTo1 uses 4 and takes the current point as the first
		/// control point. CurveTo2 uses 4 and repeats its last pair as the second control point.
		/// For example, MoveTo, LineTo, CurveTo1 uses 2+2+4 = 8 doubles. CloseFigure and unknown
		/// operators use none.
		/// </summary>
		internal static string InsertProcess(GraphicPath activeName)
		{
			double x = 0;
			double y = 0;

			StringBuilder node = new StringBuilder();

			double[] points = activeName.Points;
			int pointsIndex = activeName.PointsStart;
			byte[] operators = activeName.Operators;
			int operatorsIndex = activeName.OperatorsStart;
			int operatorsLength = activeName.OperatorsCount;

			// x and y track the current point, which CurveTo1 needs as its implicit first control
			// point.
			for (int i = operatorsIndex; i < operatorsIndex + operatorsLength; i++)
			{
				switch (operators[i])
				{
					case PdfGraphicPathOperator.MoveTo:
						// InvariantCulture keeps '.' as the decimal separator, so the numbers do
						// not change with the machine locale.
						StringBuilder sb = node.AppendFormat(CultureInfo.InvariantCulture, ProjectAttribute.EnableMenuItem(31068), points[pointsIndex], points[pointsIndex + 1]);
						x = points[pointsIndex + 0];
						y = points[pointsIndex + 1];
						pointsIndex += 2;
						break;
					case PdfGraphicPathOperator.LineTo:
						node.AppendFormat(CultureInfo.InvariantCulture, ProjectAttribute.EnableMenuItem(31121), points[pointsIndex], points[pointsIndex + 1]);
						x = points[pointsIndex + 0];
						y = points[pointsIndex + 1];
						pointsIndex += 2;
						break;
					case PdfGraphicPathOperator.CurveTo:
						node.AppendFormat(CultureInfo.InvariantCulture, ProjectAttribute.EnableMenuItem(31174), points[pointsIndex], points[pointsIndex + 1], points[pointsIndex + 2], points[pointsIndex + 3], points[pointsIndex + 4], points[pointsIndex + 5]);
						x = points[pointsIndex + 4];
						y = points[pointsIndex + 5];
						pointsIndex += 6;
						break;
					case PdfGraphicPathOperator.CurveTo1:
						node.AppendFormat(CultureInfo.InvariantCulture, ProjectAttribute.EnableMenuItem(31174), x, y, points[pointsIndex], points[pointsIndex + 1], points[pointsIndex + 2], points[pointsIndex + 3]);
						x = points[pointsIndex + 2];
						y = points[pointsIndex + 3];
						pointsIndex += 4;
						break;
					case PdfGraphicPathOperator.CurveTo2:
						node.AppendFormat(CultureInfo.InvariantCulture, ProjectAttribute.EnableMenuItem(31174), points[pointsIndex], points[pointsIndex + 1], points[pointsIndex + 2], points[pointsIndex + 3], points[pointsIndex + 2], points[pointsIndex + 3]);
						x = points[pointsIndex + 2];
						y = points[pointsIndex + 3];
						pointsIndex += 4;
						break;
					case PdfGraphicPathOperator.CloseFigure:
						node.Append(ProjectAttribute.EnableMenuItem(31332));
						break;
					default:
						break;
				}
			}

			return node.ToString();
		}

		/// <summary>
		/// Formats the six coefficients in the order M11, M12, M21, M22, TX, TY with the invariant
		/// culture.
		/// </summary>
		private static string DisableRegistry(PdfMatrix activeName)
		{
			return string.Format(CultureInfo.InvariantCulture, ProjectAttribute.EnableMenuItem(31337), activeName.M11, activeName.M12, activeName.M21, activeName.M22,
				activeName.TX, activeName.TY);
		}



		#endregion
		#region Internal members

		/// <summary>
		/// Takes the writer, the settings, the crop rectangle and the rotation. For example, a 612
		/// by 792 crop at rotation 90 gives a width of 792 and a height of 612.
		/// </summary>
		internal DeviceLoader(XmlTextWriter activeName, PdfRendererSettings keywordsDisposed, PdfStandardRectangle filterID, int cancelCollection)
			: base(null)
		{
			this.valuesHandle = keywordsDisposed;
			this.lockID = activeName;

			if (cancelCollection == 0 || cancelCollection == 180 || cancelCollection == -180)
			{
				this.cancelCollection = filterID.Width;
				this.handlerCollection = filterID.Height;
			}
			else
			{
				this.cancelCollection = filterID.Height;
				this.handlerCollection = filterID.Width;
			}

			this.queryCollection = DetachLine(filterID.LLX, filterID.LLY, filterID.URX, filterID.URY, cancelCollection);
			this.nameSet = new PdfMatrix(this.queryCollection);
			activeVariable = new byte[4 * 32 * 32 * 4];
			address = new Stack<int[]>();
			// Pushes a base counter so that ChangeNode and DisconnectBookmark have a level to Peek
			// at before any JoinPage.
			address.Push(new int[1]);
			timerSet = 0;
			lockCount = new PdfVisualRectangle(0, 0, this.cancelCollection, this.handlerCollection);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void JoinPage(PdfRenderingGraphicsState activeName)
		{
			base.JoinPage(activeName);

			// Starts a new nesting level whose open elements ListPane will close.
			address.Push(new int[1]);

			// Setting previousLock to fontEnabled after the base call is repeated at the end of
			// every override.
			previousLock = fontEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ListPane(PdfRenderingGraphicsState activeName)
		{
			base.ListPane(activeName);

			// Pops the innermost level and writes one end element for each element it counted. For
			// example, two clips written after JoinPage leave the counter at 2, so two end
			// elements are written.
			if (address.Count > 0)
			{
				int[] items = address.Pop();
				while (items[0] > 0)
				{
					lockID.WriteEndElement();
					items[0]--;
				}
			}

			// Resets the shading and pattern limit to the full page.
			lockCount = new PdfVisualRectangle(0, 0, cancelCollection, handlerCollection);

			previousLock = fontEnabled;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ExtractForm(PdfRenderingGraphicsState activeName)
		{
			base.ExtractForm(activeName);

			previousLock = fontEnabled;
		}

		/// <summary>
		/// Writes a stroked path as a single element, or nothing when graphics rendering is off.
		/// Fill colour is emitted as a fixed value, and stroke colour comes from the RGB conversion
		/// of the current colour.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FreeTemplate(ExtensibleGraphicPath activeName, PdfRenderingGraphicsState keywordsDisposed, bool filterID)
		{
			if (!valuesHandle.RenderGraphics)
			{
				return;
			}
			base.FreeTemplate(activeName, keywordsDisposed, filterID);

			previousLock.ColorSpace.ConvertToRgb(previousLock.Color, 0, activeVariable, 0);

			PdfMatrix mm = new PdfMatrix(queryCollection);
			mm.Multiply(previousLock.CTM);

			lockID.WriteStartElement(ProjectAttribute.EnableMenuItem(30625));
			lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(30634), InsertProcess(activeName));
			lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(30637), ProjectAttribute.EnableMenuItem(30646));
			// The colour bytes are integers, so this format needs no culture.
			lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(30655), string.Format(ProjectAttribute.EnableMenuItem(30668), activeVariable[0], activeVariable[1], activeVariable[2]));
			lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(30713), string.Format(CultureInfo.InvariantCulture, ProjectAttribute.EnableMenuItem(30742), keywordsDisposed.StrokeAlpha));
			lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(30767), string.Format(CultureInfo.InvariantCulture, ProjectAttribute.EnableMenuItem(30742), keywordsDisposed.LineWidth));
			lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(30792), DeviceLoader.keywordsDisposed[(int)keywordsDisposed.LineCap]);
			lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(30821), DeviceLoader.activeName[(int)keywordsDisposed.LineJoin]);

			// Dash attributes are written only for a non-null, non-empty pattern. For example, [3,
			// 2] formats 3 with the plain format and appends 2 with the separator format.
			if (keywordsDisposed.DashPattern != null)
			{
				if (keywordsDisposed.DashPattern.Length > 0)
				{
					string compilationUnit = string.Format(CultureInfo.InvariantCulture, ProjectAttribute.EnableMenuItem(30742), keywordsDisposed.DashPattern[0]);
					for (int i = 1; i < keywordsDisposed.DashPattern.Length; i++)
					{
						compilationUnit += string.Format(CultureInfo.InvariantCulture, ProjectAttribute.EnableMenuItem(30852), keywordsDisposed.DashPattern[i]);
					}
					lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(30879), compilationUnit);
					lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(30912), string.Format(CultureInfo.InvariantCulture, ProjectAttribute.EnableMenuItem(30742), keywordsDisposed.DashPhase));
				}
			}

			lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(30947), DisableRegistry(mm));


			lockID.WriteEndElement();

			previousLock = fontEnabled;
		}

		/// <summary>
		/// Writes a filled path. The flag picks which setting gates it: RenderText when it is true,
		/// RenderGraphics when it is false.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckVector(ExtensibleGraphicPath activeName, PdfRenderingGraphicsState keywordsDisposed, PdfFillMode filterID, bool cancelCollection)
		{
			if (!valuesHandle.RenderGraphics && !cancelCollection)
			{
				return;
			}
			if (!valuesHandle.RenderText && cancelCollection)
			{
				return;
			}

			base.UncheckVector(activeName, keywordsDisposed, filterID, cancelCollection);

			previousLock.ColorSpace.ConvertToRgb(previousLock.Color, 0, activeVariable, 0);

			PdfMatrix mm = new PdfMatrix(queryCollection);
			mm.Multiply(previousLock.CTM);

			lockID.WriteStartElement(ProjectAttribute.EnableMenuItem(30625));
			lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(30634), InsertProcess(activeName));
			lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(30637), string.Format(ProjectAttribute.EnableMenuItem(30668), activeVariable[0], activeVariable[1], activeVariable[2]));
			lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(30966), string.Format(CultureInfo.InvariantCulture, ProjectAttribute.EnableMenuItem(30742), keywordsDisposed.FillAlpha));
			// Flags & 2 shifted right by 1 picks the fill-rule entry. For example, Flags = 6 gives
			// 2 >> 1 = 1.
			lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(30991), DeviceLoader.filterID[((int)previousLock.Flags & 2) >> 1]);
			lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(30947), DisableRegistry(mm));

			lockID.WriteEndElement();

			previousLock = fontEnabled;
		}

		/// <summary>
		/// Handles a clip path. When the flag is false, it writes a definition element with a fresh
		/// id that holds the clip path. It then opens a second element that refers to that id and
		/// leaves it open. The counter on top of the stack is incremented so that ListPane later
		/// closes it. When the flag is true, only the base call and the state update run.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ChangeNode(ExtensibleGraphicPath activeName, PdfRenderingGraphicsState keywordsDisposed, PdfFillMode filterID, bool cancelCollection)
		{
			base.ChangeNode(activeName, keywordsDisposed, filterID, cancelCollection);

			PdfMatrix mm = new PdfMatrix(queryCollection);
			mm.Multiply(previousLock.CTM);

			string d = InsertProcess(activeName);

			if (!cancelCollection)
			{
				int[] t = address.Peek();
				t[0]++;
				// timerSet++ uses the current value and then advances it, so successive clips get
				// increasing suffixes.
				string id = ProjectAttribute.EnableMenuItem(31010) + timerSet++;
				lockID.WriteStartElement(ProjectAttribute.EnableMenuItem(31010));
				lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(31027), id);

				// clip attribute
				lockID.WriteStartElement(ProjectAttribute.EnableMenuItem(30625));
				lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(30634), d);
				lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(30991), DeviceLoader.filterID[((int)previousLock.Flags & 2) >> 1]);
				lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(30947), DisableRegistry(mm));
				lockID.WriteEndElement();
				// clip attribute

				lockID.WriteEndElement();
				lockID.WriteStartElement(ProjectAttribute.EnableMenuItem(31032));
				lockID.WriteAttributeString(ProjectAttribute.EnableMenuItem(31035), ProjectAttribute.EnableMenuItem(31054) + id + ProjectAttribute.EnableMenuItem(31065));
			}

			previousLock = fontEnabled;
		}

		/// <summary>
		/// Opens an element with no attributes and counts it on the top level, so ListPane closes
		/// it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisconnectBookmark(ExtensibleGraphicPath activeName, PdfRenderingGraphicsState keywordsDisposed)
		{
			base.DisconnectBookmark(activeName, keywordsDisposed);

			int[] items = address.Peek();
			items[0]++;
			lockID.WriteStartElement(ProjectAttribute.EnableMenuItem(31032));

			previousLock = fontEnabled;
		}

		/// <summary>
		/// Handles a shading when graphics are enabled and the shading has a colour space. The
		/// target box starts as the page rectangle and is clipped to the shading Bbox when that
		/// Bbox has positive extent. An empty intersection returns early. A surface of the clipped
		/// size is then filled with any background colour and painted by shading types 1 to 5.
		/// Types 6, 7 and others leave the surface unpainted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ResolvePath(GraphicShading activeName, PdfRenderingGraphicsState keywordsDisposed, bool filterID, bool cancelCollection)
		{
			if (!valuesHandle.RenderGraphics)
			{
				return;
			}
			base.ResolvePath(activeName, keywordsDisposed, filterID, cancelCollection);

			if (activeName.ColorSpace == null)
			{
				return;
			}

			PdfMatrix surfaceMatrix = new PdfMatrix(queryCollection);
			surfaceMatrix.Multiply(activeName.CTM);

			BoundingBox dBox = new BoundingBox(
				(int)lockCount.Left,
				(int)lockCount.Top,
				(int)(lockCount.Left + lockCount.Width),
				(int)(lockCount.Top + lockCount.Height));
			byte[] bgColor = null;

			if (activeName.UseBackground)
			{
				bgColor = new byte[3];
				activeName.ColorSpace.ConvertToRgb(activeName.Background, 0, bgColor, 0);
			}

			if (activeName.Bbox[0] < activeName.Bbox[2])
			{
				if (activeName.Bbox[1] < activeName.Bbox[3])
				{
					double[] bboxd = surfaceMatrix.TransformRectangle(activeName.Bbox[0], activeName.Bbox[1], activeName.Bbox[2], activeName.Bbox[3]);
					BoundingBox bbox = new BoundingBox(bboxd[0], bboxd[1], bboxd[2], bboxd[3]);
					dBox = BoundingBox.Intersect(dBox, bbox);
					if (dBox.Width == 0 || dBox.Height == 0)
					{
						// out of clip box
						return;
					}
				}
			}

			// Shifting by the clipped box origin makes surface pixel (0,0) match the box's
			// top-left corner.
			PdfMatrix surfaceMatrix2 = PdfMatrix.TranslatedMatrix(-dBox.X1, -dBox.Y1);
			double[] dBoxd = surfaceMatrix2.TransformRectangle(dBox.X1, dBox.Y1, dBox.X2, dBox.Y2);
			BoundingBox dBox2 = new BoundingBox(dBoxd[0], dBoxd[1], dBoxd[2], dBoxd[3]);

			PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(dBox2.Width, dBox2.Height);
			surfaceMatrix2.Multiply(surfaceMatrix);

			if (bgColor != null)
			{
				// The cast is unchecked because 0xff000000 exceeds int.MaxValue. The sum builds
				// opaque ARGB; for example, r=255, g=128, b=0 gives 0xFFFF8000.
				int bgArgbColor = unchecked((Int32)0xff000000) + (bgColor[0] << 16) + (bgColor[1] << 8) + bgColor[2];
				for (int i = 0; i < surface.Bitmap.Length; i++)
				{
					surface.Bitmap[i] = bgArgbColor;
				}
			}

			switch ((int)activeName.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
			{
				case 1:
					// Alpha is scaled to 0 to 255 and rounded; for example, 0.5 gives 127.5 + 0.5
					// = 128.
					StoreInvoker.LoadImage(activeName, surface, surfaceMatrix2, (int)(previousLock.Alpha * 255 + 0.5), 0);
					break;
				case 2:
					StoreInvoker.ResolveNode(activeName, surface, surfaceMatrix2, (int)(previousLock.Alpha * 255 + 0.5), 0);
					break;
				case 3:
					StoreInvoker.ProcessReference(activeName, surface, surfaceMatrix2, (int)(previousLock.Alpha * 255 + 0.5), 0);
					break;
				case 4:
					StoreInvoker.RebuildStore(activeName, surface, surfaceMatrix2, (int)(previousLock.Alpha * 255 + 0.5), 0);
					break;
				case 5:
					StoreInvoker.ExtractReference(activeName, surface, surfaceMatrix2, (int)(previousLock.Alpha * 255 + 0.5), 0);
					break;
				case 6:
					break;
				case 7:
					break;
				default:
					break;
			}

			previousLock = fontEnabled;
		}

		/// <summary>
		/// Runs only when images are enabled. The cast throws InvalidCastException if the image is
		/// not an ImageRenderingSurface.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RemoveSolution(GraphicImage activeName, PdfRenderingGraphicsState keywordsDisposed)
		{
			if (!valuesHandle.RenderImages)
			{
				return;
			}
			base.RemoveSolution(activeName, keywordsDisposed);

			PdfMatrix imageMatrix = new PdfMatrix(queryCollection);
			imageMatrix.Multiply(previousLock.CTM);

			PdfStream stream = ((ImageRenderingSurface)activeName.Image).VisualImage.ImageStream;

			previousLock = fontEnabled;
		}

		/// <summary>
		/// Gated on RenderImages like RemoveSolution. It also converts the current colour into the
		/// scratch buffer.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AttachPartition(GraphicImage activeName, PdfRenderingGraphicsState keywordsDisposed)
		{
			if (!valuesHandle.RenderImages)
			{
				return;
			}
			base.AttachPartition(activeName, keywordsDisposed);

			PdfMatrix surfaceMatrix = new PdfMatrix(queryCollection);
			surfaceMatrix.Multiply(previousLock.CTM);

			previousLock.ColorSpace.ConvertToRgb(previousLock.Color, 0, activeVariable, 0);

			PdfStream stream = ((ImageRenderingSurface)activeName.Image).VisualImage.ImageStream;

			previousLock = fontEnabled;
		}

		/// <summary>
		/// Sets the device matrix for drawing a pattern cell. It measures the pattern Bbox in
		/// output space moved to the origin, and also as transformed by the pattern matrix and then
		/// the device matrix. EnableAddin maps the second rectangle onto the first, and that result
		/// times the old device matrix becomes queryCollection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SelectMethod(GraphicPattern activeName, PdfRenderingGraphicsState keywordsDisposed)
		{
			base.SelectMethod(activeName, keywordsDisposed);

			PdfMatrix matrix = new PdfMatrix(activeName.Matrix);
			matrix.Multiply(queryCollection);

			double[] c = activeName.Bbox;
			double[] bbox = matrix.TransformRectangle(c[0], c[1], c[2], c[3]);
			bbox[2] -= bbox[0];
			bbox[0] = 0;
			bbox[3] -= bbox[1];
			bbox[1] = 0;

			c = activeName.Bbox;
			double[] ctm = activeName.Matrix.TransformRectangle(c[0], c[1], c[2], c[3]);
			ctm = queryCollection.TransformRectangle(ctm[0], ctm[1], ctm[2], ctm[3]);

			PdfMatrix m = EnableAddin(ctm, bbox);

			m.Multiply(queryCollection);

			queryCollection = m;

			previousLock = fontEnabled;
		}

		/// <summary>
		/// Returns a scale-and-translate matrix with no rotation that maps rectangle dst onto
		/// rectangle bbox along each axis. For example, dst [10,20,110,70] and bbox [0,0,100,50]
		/// give M11 = -100/-100 = 1, M22 = 1, TX = -10 and TY = -20, so (10,20) maps to (0,0).
		/// </summary>
		private PdfMatrix EnableAddin(double[] dst, double[] bbox)
		{
			const int lftIdx = 0;
			const int topIdx = 1;
			const int rgtIdx = 2;
			const int botIdx = 3;

			PdfMatrix matrix = new PdfMatrix();

			double den = (dst[lftIdx] - dst[rgtIdx]);
			// A span under 0.001 would make the division blow up, so the scale falls back to 1.
			matrix.M11 = Math.Abs(den) < .001f ? 1 : (bbox[lftIdx] - bbox[rgtIdx]) / den;
			den = (dst[topIdx] - dst[botIdx]);
			matrix.M22 = Math.Abs(den) < .001f ? 1 : (bbox[topIdx] - bbox[botIdx]) / den;
			matrix.TX = bbox[lftIdx] - dst[lftIdx] * matrix.M11;
			matrix.TY = bbox[topIdx] - dst[topIdx] * matrix.M22;

			matrix.M12 = matrix.M21 = 0;

			return matrix;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ClonePane(GraphicPattern activeName)
		{
			base.ClonePane(activeName);

			previousLock = fontEnabled;
		}

		/// <summary>
		/// Works out the range of tile indices a tiling pattern needs to cover the page box. It
		/// uses the stroke or fill pattern depending on the flag and returns early when the box is
		/// empty.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisconnectProject(ExtensibleGraphicPath activeName, PdfRenderingGraphicsState keywordsDisposed, PdfMatrix filterID, bool cancelCollection)
		{
			if (!valuesHandle.RenderGraphics)
			{
				return;
			}
			base.DisconnectProject(activeName, keywordsDisposed, filterID, cancelCollection);

			GraphicPattern p = cancelCollection ? keywordsDisposed.StrokePattern : keywordsDisposed.FillPattern;
			BoundingBox bbox = new BoundingBox((Int32)lockCount.Left, (Int32)lockCount.Top,
				(Int32)(lockCount.Left + lockCount.Width),
				(Int32)(lockCount.Top + lockCount.Height));
			if (bbox.Width <= 0 || bbox.Height <= 0)
			{
				return;
			}

			PdfMatrix m = new PdfMatrix(nameSet);
			m.Multiply(p.Matrix);

			// The simple case needs the pattern cell to start at the origin and span exactly one
			// step, with a matrix that only scales or turns by 90 degrees. That lets tiles be
			// placed on an integer pixel grid.
			bool simpleRotation =
				p.Bbox[0] == 0 && p.Bbox[1] == 0 && p.Bbox[2] == p.XStep && p.Bbox[3] == p.YStep &&
				(m.IsScaled() || m.Is90Rotated());

			double[] bboxd = m.TransformRectangle(p.Bbox[0], p.Bbox[1], p.Bbox[2], p.Bbox[3]);
			double width = bboxd[2] - bboxd[0];
			double height = bboxd[3] - bboxd[1];
			int xSize = (int)Math.Ceiling(bboxd[2] - bboxd[0]);
			int ySize = (int)Math.Ceiling(bboxd[3] - bboxd[1]);

			// Tile sizes are at least 1, which keeps the divisions below from dividing by zero.
			if (xSize == 0)
				xSize = 1;

			if (ySize == 0)
				ySize = 1;

			PdfMatrix idv = new PdfMatrix(m);
			idv.Invert();

			double[] boundsRect = idv.TransformRectangle(bbox.X1, bbox.Y1, bbox.X2, bbox.Y2);

			int xMinI, xMaxI, yMinI, yMaxI;

			// Indices come from the page bounds mapped back into pattern space. For example, a
			// left bound of 0, Bbox right of 10 and XStep of 10 give floor(-1) = -1.
			xMinI = (int)Math.Floor((boundsRect[0] - p.Bbox[2]) / p.XStep);
			xMaxI = (int)Math.Ceiling((boundsRect[2] - p.Bbox[0]) / p.XStep);
			yMinI = (int)Math.Floor((boundsRect[1] - p.Bbox[3]) / p.YStep);
			yMaxI = (int)Math.Ceiling((boundsRect[3] - p.Bbox[1]) / p.YStep);

			if (simpleRotation)
			{
				int xx1, yy1;

				xx1 = (int)Math.Round(m.TX);
				yy1 = (int)Math.Round(m.TY);

				// Integer division truncates toward zero, so the decrement turns it into a floor
				// for points left of the origin. For example, X1 = -5, xx1 = 0 and xSize = 10 give
				// 0, which becomes -1.
				xMinI = (bbox.X1 - xx1) / xSize;
				if (bbox.X1 < xx1)
				{
					--xMinI;
				}

				xMaxI = (bbox.X2 - xx1) / xSize;
				if (bbox.X2 <= xx1)
				{
					--xMaxI;
				}

				yMinI = (bbox.Y1 - yy1) / ySize;
				if (bbox.Y1 < yy1)
				{
					--yMinI;
				}

				yMaxI = (bbox.Y2 - yy1) / ySize;
				if (bbox.Y2 <= yy1)
				{
					--yMaxI;
				}
			}

			// Steps the first index back once more if the first tile's rounded start lies past the
			// page edge.
			if (((int)(m.TX + xMinI * width + 0.5)) > bbox.X1)
			{
				--xMinI;
			}
			if (((int)(m.TY + yMinI * height + 0.5)) > bbox.Y1)
			{
				--yMinI;
			}

			previousLock = fontEnabled;
		}

		/// <summary>
		/// Sets up a soft mask only when the state carries one. DisplayItem must be an object array
		/// with the mask at index 0 and its bbox at index 1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RebuildMemory(double[] activeName, PdfRenderingGraphicsState keywordsDisposed)
		{
			if (keywordsDisposed.DisableRegistry != null)
			{
				base.RebuildMemory(activeName, keywordsDisposed);

				object[] data = (object[])previousLock.DisplayItem;
				GraphicSoftMask maskData = (GraphicSoftMask)data[0];

				double[] bbox = (double[])data[1];
				double minx = Math.Min(bbox[0], bbox[2]);
				double maxx = Math.Max(bbox[0], bbox[2]);
				double miny = Math.Min(bbox[1], bbox[3]);
				double maxy = Math.Max(bbox[1], bbox[3]);

				PdfPoint p1 = new PdfPoint(minx, miny);
				PdfPoint p2 = new PdfPoint(maxx, miny);
				PdfPoint p3 = new PdfPoint(minx, maxy);
				PdfPoint p4 = new PdfPoint(maxx, maxy);

				// All four corners go through CTM and then the device matrix, because rotation can
				// reorder corners. Only the min and max of the results bound the mask.
				p1 = previousLock.CTM.TransformPoint(p1);
				p2 = previousLock.CTM.TransformPoint(p2);
				p3 = previousLock.CTM.TransformPoint(p3);
				p4 = previousLock.CTM.TransformPoint(p4);

				p1 = queryCollection.TransformPoint(p1);
				p2 = queryCollection.TransformPoint(p2);
				p3 = queryCollection.TransformPoint(p3);
				p4 = queryCollection.TransformPoint(p4);

				double minX = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
				double minY = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));
				double maxX = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
				double maxY = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));

				BoundingBox boundingBox = new BoundingBox(minX, minY, maxX, maxY);
				if (boundingBox.Width > 0 && boundingBox.Height > 0)
				{
					maskData.Bounds = new Int32[] { boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2 };

					// A new matrix is created so that earlier copies of the device matrix stay
					// unchanged. Shifting by the mask origin makes mask coordinates start at 0,
					// and nameSet is kept in step.
					queryCollection = new PdfMatrix(queryCollection);
					queryCollection.TX -= boundingBox.X1;
					queryCollection.TY -= boundingBox.Y1;
					nameSet = new PdfMatrix(queryCollection);
				}

				// A luminosity mask without its own colour space falls back to gray for converting
				// its backdrop colour.
				if (maskData.Luminosity && maskData.Canvas != null)
				{
					PdfColorSpace colorSpace = ((PdfTransparencyGroup)maskData.Mask.TransparencyGroup).ColorSpace;
					if (colorSpace == null)
					{
						colorSpace = new PdfGrayColorSpace();
					}

					byte[] rgbBd = new byte[3];
					colorSpace.ConvertToRgb(maskData.BackdropColor, 0, rgbBd, 0);
				}

				previousLock = fontEnabled;
			}
		}

		/// <summary>
		/// Passes through to the base only when the state has a soft mask.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SortEmulator(PdfRenderingGraphicsState activeName)
		{
			if (activeName.DisableRegistry != null)
			{
				base.SortEmulator(activeName);

				object dest = activeName.DisableRegistry.Canvas;

				previousLock = fontEnabled;
			}
		}

		/// <summary>
		/// Passes through to the base and updates the state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CheckFunction(PdfRenderingGraphicsState activeName)
		{
			base.CheckFunction(activeName);

			previousLock = fontEnabled;
		}

		/// <summary>
		/// Passes through to the base and updates the state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckDisk(double[] activeName, double[] keywordsDisposed, PdfRenderingGraphicsState filterID, PdfTransparencyGroup cancelCollection)
		{
			base.UncheckDisk(activeName, keywordsDisposed, filterID, cancelCollection);

			previousLock = fontEnabled;
		}

		/// <summary>
		/// Passes through to the base and updates the state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void Increase(PdfRenderingGraphicsState activeName, PdfTransparencyGroup keywordsDisposed)
		{
			base.Increase(activeName, keywordsDisposed);

			previousLock = fontEnabled;
		}

		#endregion
	}

	#endregion
}
