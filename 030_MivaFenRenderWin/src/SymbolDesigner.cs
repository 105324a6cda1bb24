/*
 * Converts rendering callbacks from the OutlineList base into XML written through an
 * XmlTextWriter, with one element for each stroked or filled path and with clip and group elements
 * left open until the matching restore. The constructor builds a page-to-output matrix from the
 * page box and rotation. The stroke and fill callbacks combine that matrix with the current CTM,
 * then serialize the path with ProcessBuilder and the matrix with FormatMatrix. openElements keeps
 * one counter per saved graphics state: clip and group callbacks raise the top counter, and
 * RemoveTeltanex closes that many elements, so the XML nests correctly only when saves and
 * restores pair up. CopySymbol and DisposeNode replace transform, which changes how every later
 * callback maps coordinates.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

using System;
using System.Text;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;


namespace MivaFen.Render.Win
{
	internal class SymbolDesigner : OutlineList
	{
		/// <summary>
		/// Page size after rotation. Together with pageHeight, it gives the full-page clip that the
		/// constructor and every restore reset clipRectangle to.
		/// </summary>
		private double pageWidth;
		private double pageHeight;
		/// <summary>
		/// Receives RGB output from ConvertToRgb. Only its first three bytes are read back as the
		/// red, green and blue components.
		/// </summary>
		private byte[] rgbBuffer;
		private PdfVisualRectangle clipRectangle;
		private XmlTextWriter writer;
		private PdfRendererSettings settings;
		/// <summary>
		/// One single-element array per graphics-state level, used as a mutable counter of elements
		/// still open at that level, so Peek()[0]++ changes the counter in place.
		/// </summary>
		private Stack<int[]> openElements;
		/// <summary>
		/// Appended to clip identifiers so each clip written by this instance gets a distinct tag
		/// (0, 1, 2, ...).
		/// </summary>
		private int clipCounter;
		/// <summary>
		/// Current output matrix. CopySymbol and DisposeNode can replace it, while baseTransform
		/// changes only in the constructor and DisposeNode.
		/// </summary>
		private PdfMatrix transform;
		private PdfMatrix baseTransform;

		internal SymbolDesigner(XmlTextWriter writer, PdfRendererSettings settings, PdfStandardRectangle pageBox, int rotation)
			: base(null)
		{
			this.settings = settings;

			this.writer = writer;
			// Quarter-turn rotations swap the sides. For example, a 612 by 792 box at rotation 90
			// gives pageWidth 792 and pageHeight 612. Any value other than 0 or ±180 takes the
			// swapping branch.
			switch (rotation)
			{
				case 0:
				case 180:
				case -180:
					pageWidth = pageBox.Width;
					pageHeight = pageBox.Height;
					break;
				default:
					pageWidth = pageBox.Height;
					pageHeight = pageBox.Width;
					break;
			}

			transform = DeleteCommand(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
			// Kept apart from transform so pattern tiling in UnregisterCondition starts from a
			// matrix that CopySymbol does not change.
			baseTransform = new PdfMatrix(transform);

			// Sized well beyond the three bytes read back from it.
			rgbBuffer = new byte[128 * 128];
			openElements = new Stack<int[]>();
			// Base counter for elements opened before any save. RemoveTeltanex pops only while
			// more than one entry remains, so Peek always has an entry.
			openElements.Push(new int[1]);

			clipCounter = 0;

			clipRectangle = new PdfVisualRectangle(0, 0, pageWidth, pageHeight);
		}

		/// <summary>
		/// Lookup tables indexed by the integer value of the state's line join, line cap and
		/// fill-rule bit. The order of the entries must match those values.
		/// </summary>
		private static string[] lineJoins = new string[] { Pane.SplitSolution(29687), Pane.SplitSolution(29698), Pane.SplitSolution(29709) };
		private static string[] lineCaps = new string[] { Pane.SplitSolution(29720), Pane.SplitSolution(29698), Pane.SplitSolution(29729) };
		private static string[] fillRules = new string[] { Pane.SplitSolution(29742), Pane.SplitSolution(29757) };

		/// <summary>
		/// Builds the page matrix from a translation by the box corners and a y-axis flip, plus a
		/// ±90° rotation for quarter turns. Rotations not listed in the switch return an
		/// untransformed new matrix.
		/// </summary>
		internal PdfMatrix DeleteCommand(double llx, double lly, double urx, double ury, int rotation)
		{
			// Both factors are 1, so the scales only flip axes by their sign.
			double d = 1;
			double scale = 1;

			PdfMatrix m = new MivaFen.Graphics.PdfMatrix();

			switch (rotation)
			{
				case 0:
					m.Translate(-llx, ury);
					m.Scale(d, -scale);
					break;

				case 90:
				case -270:
					m.Rotate(90);
					m.Scale(d, -scale);
					m.Translate(-llx, -lly);
					break;

				case 180:
				case -180:
					m.Scale(-d, scale);
					m.Translate(-urx, -lly);
					break;

				case -90:
				case 270:
					m.Rotate(-90);
					m.Scale(d, -scale);
					m.Translate(-urx, -ury);
					break;
			}

			return m;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestDeployment(PdfRenderingGraphicsState state)
		{
			base.TestDeployment(state);

			// Starts a fresh counter for this save level so the matching restore closes exactly
			// the elements opened after it.
			openElements.Push(new int[1]);

			syncObjectEnabled = cancelCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RemoveTeltanex(PdfRenderingGraphicsState state)
		{
			base.RemoveTeltanex(state);

			// Guards against a restore without a matching save. The constructor's base entry is
			// never popped here.
			if (openElements.Count > 1)
			{
				int[] n = openElements.Pop();
				// Closes the elements opened at the popped level, innermost first, through the
				// writer's own element stack.
				while (n[0] > 0)
				{
					writer.WriteEndElement();
					n[0]--;
				}
			}

			// A restore resets the clip area to the full rotated page, whatever clip was in force
			// before.
			clipRectangle = new PdfVisualRectangle(0, 0, pageWidth, pageHeight);
			syncObjectEnabled = cancelCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DetachCondition(PdfRenderingGraphicsState state)
		{
			base.DetachCondition(state);

			syncObjectEnabled = cancelCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UnregisterEditor(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool option)
		{
			// Strokes are dropped entirely when graphics rendering is disabled, including the
			// base-class handling.
			if (!settings.RenderGraphics)
				return;

			base.UnregisterEditor(path, state, option);

			// Fills rgbBuffer[0..2] from the current colour, which the colour attribute below
			// formats.
			this.syncObjectEnabled.ColorSpace.ConvertToRgb(syncObjectEnabled.Color, 0, rgbBuffer, 0);

			// Combines the page matrix with the current CTM and writes it as an attribute, so path
			// coordinates stay in user space.
			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Multiply(syncObjectEnabled.CTM);

			writer.WriteStartElement(Pane.SplitSolution(28803));
			writer.WriteAttributeString(Pane.SplitSolution(28812), ProcessBuilder(path));
			writer.WriteAttributeString(Pane.SplitSolution(28815), Pane.SplitSolution(28824));
			writer.WriteAttributeString(Pane.SplitSolution(28833), string.Format(Pane.SplitSolution(28846), this.rgbBuffer[0], this.rgbBuffer[1], this.rgbBuffer[2]));
			writer.WriteAttributeString(Pane.SplitSolution(28891), string.Format(CultureInfo.InvariantCulture, Pane.SplitSolution(28920), state.StrokeAlpha));
			writer.WriteAttributeString(Pane.SplitSolution(28945), string.Format(CultureInfo.InvariantCulture, Pane.SplitSolution(28920), state.LineWidth));
			// Casting the enum indexes the three-entry table. An enum value outside 0 to 2 would
			// throw.
			writer.WriteAttributeString(Pane.SplitSolution(28970), SymbolDesigner.lineCaps[(int)state.LineCap]);
			writer.WriteAttributeString(Pane.SplitSolution(28999), SymbolDesigner.lineJoins[(int)state.LineJoin]);
			// Dash attributes are written only for a non-empty pattern. The first value uses the
			// plain number format and each later value uses the separator format, so [3, 2] yields
			// "3" followed by the formatted 2.
			if (state.DashPattern != null && state.DashPattern.Length > 0)
			{
				string d = string.Format(CultureInfo.InvariantCulture, Pane.SplitSolution(28920), state.DashPattern[0]);
				for (int t = 1; t < state.DashPattern.Length; t++)
					d += string.Format(CultureInfo.InvariantCulture, Pane.SplitSolution(29030), state.DashPattern[t]);

				writer.WriteAttributeString(Pane.SplitSolution(29057), d);
				writer.WriteAttributeString(Pane.SplitSolution(29090), string.Format(CultureInfo.InvariantCulture, Pane.SplitSolution(28920), state.DashPhase));
			}
			writer.WriteAttributeString(Pane.SplitSolution(29125), FormatMatrix(matrix));
			writer.WriteEndElement();

			syncObjectEnabled = cancelCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ShowTextFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			// Text fills are gated by RenderText and other fills by RenderGraphics. Either way, a
			// disabled kind returns before the base call.
			if (!settings.RenderGraphics && !isText)
				return;

			if (!settings.RenderText && isText)
				return;

			base.ShowTextFile(path, state, fillMode, isText);

			this.syncObjectEnabled.ColorSpace.ConvertToRgb(syncObjectEnabled.Color, 0, rgbBuffer, 0);
			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Multiply(syncObjectEnabled.CTM);

			writer.WriteStartElement(Pane.SplitSolution(28803));
			writer.WriteAttributeString(Pane.SplitSolution(28812), ProcessBuilder(path));
			writer.WriteAttributeString(Pane.SplitSolution(28815), string.Format(Pane.SplitSolution(28846), this.rgbBuffer[0], this.rgbBuffer[1], this.rgbBuffer[2]));
			writer.WriteAttributeString(Pane.SplitSolution(29144), string.Format(CultureInfo.InvariantCulture, Pane.SplitSolution(28920), state.FillAlpha));
			// Isolates bit 1 of the flags as 0 or 1. For example, flags 3 gives (3 & 2) >> 1 = 1,
			// which selects fillRules[1].
			writer.WriteAttributeString(Pane.SplitSolution(29169), SymbolDesigner.fillRules[((int)(this.syncObjectEnabled.Flags) & 2) >> 1 & 1]);
			writer.WriteAttributeString(Pane.SplitSolution(29125), FormatMatrix(matrix));
			writer.WriteEndElement();

			syncObjectEnabled = cancelCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ChangeImage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			base.ChangeImage(path, state, fillMode, isText);

			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Multiply(syncObjectEnabled.CTM);

			string p = ProcessBuilder(path);

			// Text clips update only the base-class state and write nothing here.
			if (!isText)
			{
				// Counts the group opened below at this save level so the next restore closes it.
				openElements.Peek()[0]++;

				// The post-increment makes tags unique in writer order, so the first clip gets
				// suffix 0 and the next gets 1.
				string tag = Pane.SplitSolution(29188) + clipCounter++;
				writer.WriteStartElement(Pane.SplitSolution(29188));
				writer.WriteAttributeString(Pane.SplitSolution(29205), tag);
				writer.WriteStartElement(Pane.SplitSolution(28803));
				writer.WriteAttributeString(Pane.SplitSolution(28812), p);
				writer.WriteAttributeString(Pane.SplitSolution(29169), SymbolDesigner.fillRules[((int)(this.syncObjectEnabled.Flags) & 2) >> 1 & 1]);
				writer.WriteAttributeString(Pane.SplitSolution(29125), FormatMatrix(matrix));
				writer.WriteEndElement();
				// Closes both the path and its enclosing definition element, so only the group
				// opened next stays open.
				writer.WriteEndElement();
				writer.WriteStartElement(Pane.SplitSolution(29210));
				// The group refers to the clip definition by wrapping its tag between two fixed
				// strings.
				writer.WriteAttributeString(Pane.SplitSolution(29213), Pane.SplitSolution(29232) + tag + Pane.SplitSolution(29243));
			}

			syncObjectEnabled = cancelCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void LoadDomain(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			base.LoadDomain(path, state);

			// Opens a group counted like a clip, so the restore closes it together with the
			// elements opened at this level.
			writer.WriteStartElement(Pane.SplitSolution(29210));
			openElements.Peek()[0]++;

			syncObjectEnabled = cancelCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ResolveResource(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag)
		{
			if (!settings.RenderGraphics)
				return;

			base.ResolveResource(shading, state, firstFlag, secondFlag);

			// Shadings without a colour space produce nothing.
			if (shading.ColorSpace == null)
				return;

			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Multiply(shading.CTM);

			// The drawing area starts as the current clip rectangle, truncated to integers.
			BoundingBox b = new BoundingBox((int)clipRectangle.Left, (int)clipRectangle.Top, (int)(clipRectangle.Left + clipRectangle.Width), (int)(clipRectangle.Top + clipRectangle.Height));

			byte[] background = null;
			if (shading.UseBackground)
			{
				background = new byte[3];
				shading.ColorSpace.ConvertToRgb(shading.Background, 0, background, 0);
			}

			// A bounding box with positive width and height narrows the area to its transformed
			// extent. Any other box leaves the whole clip area.
			if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
			{
				double[] coords = matrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
				BoundingBox boundingBox = new BoundingBox(coords[0], coords[1], coords[2], coords[3]);
				b = BoundingBox.Intersect(b, boundingBox);
				// A zero-width or zero-height intersection leaves nothing to paint.
				if (b.Width == 0 || b.Height == 0)
					return;
			}

			// Moves the area's top-left corner to the origin, so the surface holds only the area's
			// pixels and m maps shading space into it.
			PdfMatrix m = PdfMatrix.TranslatedMatrix(-b.X1, -b.Y1);
			double[] newCoords = m.TransformRectangle(b.X1, b.Y1, b.X2, b.Y2);
			BoundingBox boundingBox2 = new BoundingBox(newCoords[0], newCoords[1], newCoords[2], newCoords[3]);
			PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(boundingBox2.Width, boundingBox2.Height);

			m.Multiply(matrix);

			if (background != null)
			{
				// Packs the background as an opaque ARGB integer. For example, RGB (255, 128, 0)
				// gives 0xFFFF8000.
				int clr = unchecked((int)0xFF000000) | background[0] << 16 | background[1] << 8 | background[2];
				for (int i = 0; i < surface.Bitmap.Length; i++)
					surface.Bitmap[i] = clr;
			}

			// Dispatches on the shading dictionary's type number, which defaults to 0. Types 6 and
			// 7, and any unlisted value, paint nothing.
			switch ((int)(shading.CosShading.GetKeyValueAsNumber(MivaFen.Core.PdfNames.ShadingType, 0)))
			{
				case 1:
					// Alpha is scaled to 0–255 and rounded. For example, 0.5 × 255 + 0.5 = 128.
					Aspect.BuildProcess(shading, surface, m, (int)(syncObjectEnabled.Alpha * 255 + 0.5d), 0);
					break;
				case 2:
					Aspect.ExitGroup(shading, surface, m, (int)(syncObjectEnabled.Alpha * 255 + 0.5d), 0);
					break;
				case 3:
					Aspect.SaveNetwork(shading, surface, m, (int)(syncObjectEnabled.Alpha * 255 + 0.5d), 0);
					break;
				case 4:
					Aspect.HideTreeNode(shading, surface, m, (int)(syncObjectEnabled.Alpha * 255 + 0.5d), 0);
					break;
				case 5:
					Aspect.DisconnectSolution(shading, surface, m, (int)(syncObjectEnabled.Alpha * 255 + 0.5d), 0);
					break;
				case 6:
				case 7:
					break;
			}

			syncObjectEnabled = cancelCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ClearAspect(GraphicImage image, PdfRenderingGraphicsState state)
		{
			if (!settings.RenderImages)
				return;

			base.ClearAspect(image, state);

			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Multiply(syncObjectEnabled.CTM);

			var imageSurface = image.Image as ImageRenderingSurface;
			var imageStream = imageSurface.VisualImage.ImageStream;

			syncObjectEnabled = cancelCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void OrderDirectory(GraphicImage image, PdfRenderingGraphicsState state)
		{
			if (!settings.RenderImages)
				return;

			base.OrderDirectory(image, state);

			PdfMatrix matrix = new PdfMatrix(transform);
			matrix.Multiply(syncObjectEnabled.CTM);


			this.syncObjectEnabled.ColorSpace.ConvertToRgb(syncObjectEnabled.Color, 0, rgbBuffer, 0);
			var imageSurface = image.Image as ImageRenderingSurface;
			var imageStream = imageSurface.VisualImage.ImageStream;

			syncObjectEnabled = cancelCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CopySymbol(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			base.CopySymbol(pattern, state);

			// Maps the pattern box into output space through the pattern matrix and transform.
			PdfMatrix matrix = new PdfMatrix(pattern.Matrix);
			matrix.Multiply(transform);

			double[] bbox = pattern.Bbox;
			double[] boundBoxScreen = matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

			// Shifts the mapped box to the origin while keeping its width and height, giving the
			// target for the remapping.
			boundBoxScreen[2] -= boundBoxScreen[0];
			boundBoxScreen[0] = 0;

			boundBoxScreen[3] -= boundBoxScreen[1];
			boundBoxScreen[1] = 0;

			bbox = pattern.Bbox;
			// Maps the box again in two steps, first through the pattern matrix and then through
			// transform, to get the source rectangle.
			bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			bbox = transform.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

			PdfMatrix correctedMatrix = CreateMappingMatrix(bbox, boundBoxScreen);
			correctedMatrix.Multiply(transform);

			// Later callbacks use the corrected matrix until something else replaces transform.
			transform = correctedMatrix;
			syncObjectEnabled = cancelCollection;
		}

		/// <summary>
		/// Returns an axis-aligned scale and translation that send source corners 0/1 to target
		/// corners 0/1 and corners 2/3 to 2/3. For example, source [10, 20, 30, 60] and target [0,
		/// 0, 40, 80] give M11 = 2, M22 = 2, TX = -20 and TY = -40. An axis narrower than 0.001
		/// keeps scale 1.
		/// </summary>
		private PdfMatrix CreateMappingMatrix(double[] source, double[] target)
		{
			int index0 = 0;
			int index1 = 1;
			int index2 = 2;
			int index3 = 3;
			PdfMatrix q = new PdfMatrix();
			double ab = source[index0] - source[index2];
			q.M11 = Math.Abs(ab) < 1e-3f ? 1 : (target[index0] - target[index2]) / ab;
			ab = source[index1] - source[index3];
			q.M22 = Math.Abs(ab) < 1e-3f ? 1 : (target[index1] - target[index3]) / ab;
			q.TX = target[index0] - source[index0] * q.M11;
			q.TY = target[index1] - source[index1] * q.M22;
			q.M12 = 0;
			q.M21 = 0;

			return q;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TogglePlugin(GraphicPattern pattern)
		{
			base.TogglePlugin(pattern);

			syncObjectEnabled = cancelCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UnregisterCondition(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
		{
			if (!settings.RenderGraphics)
				return;

			base.UnregisterCondition(path, state, matrix, isStroke);

			// Fill patterns come from the fill slot and stroke patterns from the stroke slot.
			GraphicPattern pattern = !isStroke ? state.FillPattern : state.StrokePattern;

			BoundingBox clipBbox = new BoundingBox((int)clipRectangle.Left, (int)clipRectangle.Top, (int)(clipRectangle.Left + clipRectangle.Width), (int)(clipRectangle.Top + clipRectangle.Height));
			// A clip area that is empty after integer truncation stops before any tiling work.
			if (clipBbox.Width <= 0 || clipBbox.Height <= 0)
				return;

			PdfMatrix m = new PdfMatrix(baseTransform);
			m.Multiply(pattern.Matrix);

			bool simple = true;
			if (pattern.Bbox[0] != 0 || pattern.Bbox[1] != 0 || pattern.Bbox[2] != pattern.XStep || pattern.Bbox[3] != pattern.YStep || !(m.IsScaled() || m.Is90Rotated()))
				simple = false;

			double[] p = m.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double dx = p[2] - p[0];
			double dy = p[3] - p[1];

			int w = (int)Math.Ceiling(p[2] - p[0]);
			int h = (int)Math.Ceiling(p[3] - p[1]);

			if (w == 0)
				w = 1;

			if (h == 0)
				h = 1;

			PdfMatrix k = new PdfMatrix(m);
			k.Invert();
			double[] d = k.TransformRectangle(clipBbox.X1, clipBbox.Y1, clipBbox.X2, clipBbox.Y2);

			int j = (int)Math.Floor((d[0] - pattern.Bbox[2]) / pattern.XStep);
			int X = (int)Math.Ceiling((d[2] - pattern.Bbox[0]) / pattern.XStep);
			int ord = (int)Math.Floor((d[1] - pattern.Bbox[3]) / pattern.YStep);
			int c = (int)Math.Ceiling((d[3] - pattern.Bbox[1]) / pattern.YStep);

			if (simple)
			{
				int xres = (int)Math.Round(m.TX);
				int yres = (int)Math.Round(m.TY);

				j = (clipBbox.X1 - xres) / w;
				if (clipBbox.X1 < xres)
					j--;

				X = (clipBbox.X2 - xres) / w;
				if (clipBbox.X2 <= xres)
					X--;

				ord = (clipBbox.Y1 - yres) / h;
				if (clipBbox.Y1 < yres)
					ord--;

				c = (clipBbox.Y2 - yres) / h;
				if (clipBbox.Y2 <= yres)
					c--;
			}

			if ((int)(m.TX + j * dx + 0.5d) > clipBbox.X1)
				j--;

			if ((int)(m.TY + ord * dy + 0.5d) > clipBbox.Y1)
				ord--;

			syncObjectEnabled = cancelCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisposeNode(double[] values, PdfRenderingGraphicsState state)
		{
			// Without a soft mask in the state there is nothing to set up, and even the base call
			// is skipped.
			if (state.CloseMethod == null)
				return;

			base.DisposeNode(values, state);

			// DisplayItem is read as a pair: the soft mask first, then its base rectangle as four
			// numbers.
			object[] q = this.syncObjectEnabled.DisplayItem as Object[];
			GraphicSoftMask mask = q[0] as GraphicSoftMask;
			double[] baseRect = q[1] as double[];

			// Normalizes the rectangle so corner order does not matter.
			double xmin = Math.Min(baseRect[0], baseRect[2]);
			double xmax = Math.Max(baseRect[0], baseRect[2]);
			double ymin = Math.Min(baseRect[1], baseRect[3]);
			double ymax = Math.Max(baseRect[1], baseRect[3]);

			PdfPoint p1 = new PdfPoint(xmin, ymin);
			PdfPoint p2 = new PdfPoint(xmax, ymin);
			PdfPoint p3 = new PdfPoint(xmin, ymax);
			PdfPoint p4 = new PdfPoint(xmax, ymax);

			// All four corners are mapped because a rotated CTM can move any corner to an extreme.
			p1 = syncObjectEnabled.CTM.TransformPoint(p1);
			p2 = syncObjectEnabled.CTM.TransformPoint(p2);
			p3 = syncObjectEnabled.CTM.TransformPoint(p3);
			p4 = syncObjectEnabled.CTM.TransformPoint(p4);

			p1 = transform.TransformPoint(p1);
			p2 = transform.TransformPoint(p2);
			p3 = transform.TransformPoint(p3);
			p4 = transform.TransformPoint(p4);

			double minX = Math.Min(Math.Min(p1.X, p2.X), Math.Min(p3.X, p4.X));
			double minY = Math.Min(Math.Min(p1.Y, p2.Y), Math.Min(p3.Y, p4.Y));
			double maxX = Math.Max(Math.Max(p1.X, p2.X), Math.Max(p3.X, p4.X));
			double maxY = Math.Max(Math.Max(p1.Y, p2.Y), Math.Max(p3.Y, p4.Y));

			BoundingBox boundingBox = new BoundingBox(minX, minY, maxX, maxY);
			// For a non-empty box, the mask records its integer bounds, and both transform and
			// baseTransform are shifted so the box's top-left corner becomes the origin for later
			// drawing.
			if (boundingBox.Width > 0 && boundingBox.Height > 0)
			{
				mask.Bounds = new int[] { boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2 };
				// Builds a new matrix before adjusting TX and TY, so the earlier transform object
				// is not edited in place.
				transform = new PdfMatrix(transform);
				transform.TX -= boundingBox.X1;
				transform.TY -= boundingBox.Y1;
				baseTransform = new PdfMatrix(transform);
			}

			if (mask.Luminosity && mask.Canvas != null)
			{
				PdfColorSpace colorSpace = (mask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
				if (colorSpace == null)
					colorSpace = new MivaFen.Graphics.PdfGrayColorSpace();

				byte[] rgb = new byte[3];
				colorSpace.ConvertToRgb(mask.BackdropColor, 0, rgb, 0);
			}

			syncObjectEnabled = cancelCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SplitPartition(PdfRenderingGraphicsState state)
		{
			if (state.CloseMethod == null)
				return;

			base.SplitPartition(state);

			object currCanvas = state.CloseMethod.Canvas;

			syncObjectEnabled = cancelCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UpdateVector(PdfRenderingGraphicsState state)
		{
			base.UpdateVector(state);

			syncObjectEnabled = cancelCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ViewDeployment(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			base.ViewDeployment(firstValues, secondValues, state, group);

			syncObjectEnabled = cancelCollection;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BatchBuildAspect(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			base.BatchBuildAspect(state, group);

			syncObjectEnabled = cancelCollection;
		}

		/// <summary>
		/// Serializes path operators in order, consuming two, six or four coordinates per operator
		/// and tracking the current point in x and y. All three curve forms use one six-value
		/// format.
		/// </summary>
		internal static string ProcessBuilder(GraphicPath path)
		{
			double x = 0, y = 0;
			StringBuilder builder = new StringBuilder();

			double[] points = path.Points;
			int pointsStart = path.PointsStart;

			byte[] operators = path.Operators;
			int operatorsStart = path.OperatorsStart;
			int opCount = path.OperatorsCount;

			// Only the operator window [OperatorsStart, OperatorsStart + OperatorsCount) is read.
			// Coordinates are read from PointsStart onward in step with it.
			for (int i = operatorsStart; i < operatorsStart + opCount; i++)
			{
				switch (operators[i])
				{
					case 0:
						builder.AppendFormat(CultureInfo.InvariantCulture, Pane.SplitSolution(29246), points[pointsStart], points[pointsStart + 1]);
						x = points[pointsStart++];
						y = points[pointsStart++];
						break;

					case 1:
						builder.AppendFormat(CultureInfo.InvariantCulture, Pane.SplitSolution(29299), points[pointsStart], points[pointsStart + 1]);
						x = points[pointsStart++];
						y = points[pointsStart++];
						break;

					case 2:
						builder.AppendFormat(CultureInfo.InvariantCulture, Pane.SplitSolution(29352), points[pointsStart], points[pointsStart + 1], points[pointsStart + 2], points[pointsStart + 3], points[pointsStart + 4], points[pointsStart + 5]);
						x = points[pointsStart + 4];
						y = points[pointsStart + 5];
						pointsStart += 6;
						break;

					case 3:
						// This curve form takes the current point as its first control point, so x
						// and y must already hold the previous end point.
						builder.AppendFormat(CultureInfo.InvariantCulture, Pane.SplitSolution(29352), x, y, points[pointsStart], points[pointsStart + 1], points[pointsStart + 2], points[pointsStart + 3]);
						x = points[pointsStart + 2];
						y = points[pointsStart + 3];
						pointsStart += 4;
						break;

					case 4:
						// This curve form repeats its end point as the second control point.
						builder.AppendFormat(CultureInfo.InvariantCulture, Pane.SplitSolution(29352), points[pointsStart], points[pointsStart + 1], points[pointsStart + 2], points[pointsStart + 3], points[pointsStart + 2], points[pointsStart + 3]);
						x = points[pointsStart + 2];
						y = points[pointsStart + 3];
						pointsStart += 4;
						break;

					case 5:
						// The close operator consumes no coordinates and leaves x and y unchanged.
						builder.Append(Pane.SplitSolution(29510));
						break;
				}
			}
			return builder.ToString();

		}

		/// <summary>
		/// Writes the six components in the order M11, M12, M21, M22, TX, TY with invariant-culture
		/// numbers, so the output does not depend on the machine's locale.
		/// </summary>
		private static string FormatMatrix(PdfMatrix matrix)
		{
			return string.Format(CultureInfo.InvariantCulture, Pane.SplitSolution(29515), matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
		}
	}
}
