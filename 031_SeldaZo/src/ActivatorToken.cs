/*
 * Turns a page's drawing callbacks into XML elements written to an XmlTextWriter. The constructor
 * builds pageMatrix from the page box and rotation. Each stroke, fill or clip override then
 * combines that matrix with the current transform and converts the current color into the shared
 * rgbBuffer. It writes an element whose path text comes from SelectStub and whose matrix text
 * comes from FormatMatrix. Clip groups left open are counted in groupStack: SortBuilder pushes a
 * counter, and ShowLine pops it and closes that many elements. PrintNode and AddToolbar replace
 * pageMatrix, so every later call uses the changed matrix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System.ComponentModel;
using System.Xml;

using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class ActivatorToken : AssemblyEventArgs
	{
		#region cap, join, fill rule

		/// <summary>
		/// These tables are indexed by the integer value of the state's line join and line cap, so
		/// those values must stay within 0 to 2. The two tables share the same middle entry string.
		/// </summary>
		static string[] lineJoins = new string[] { FormInvoker.ViewDomain(31509), FormInvoker.ViewDomain(31520), FormInvoker.ViewDomain(31531) };
		static string[] lineCaps = new string[] { FormInvoker.ViewDomain(31542), FormInvoker.ViewDomain(31520), FormInvoker.ViewDomain(31551) };
		/// <summary>
		/// Two entries, chosen in FreeMemory and ShowComponent by bit 1 of logSet.Flags.
		/// </summary>
		static string[] fillRules = new string[] { FormInvoker.ViewDomain(31564), FormInvoker.ViewDomain(31579) };

		#endregion

		#region field

		// size of the page
		private double pageWidth;
		/// <summary>
		/// Holds the page height after rotation; with pageWidth it sets the full-page clip
		/// rectangle used by the constructor and ShowLine.
		/// </summary>
		private double pageHeight;
		/// <summary>
		/// Scratch buffer reused by every color conversion; only the first three bytes are read
		/// afterwards.
		/// </summary>
		private byte[] rgbBuffer;

		/// <summary>
		/// Page-space rectangle that limits shading and pattern work; it is reset to the whole page
		/// in the constructor and in ShowLine.
		/// </summary>
		private PdfVisualRectangle clipBounds;

		private System.Xml.XmlTextWriter writer;
		private PdfRendererSettings settings;
		/// <summary>
		/// Each entry is a one-element array used as a mutable counter, so Peek()[0]++ raises the
		/// count held on the stack without popping and pushing again.
		/// </summary>
		private Stack<int[]> groupStack;
		/// <summary>
		/// Raised once per non-text clip path so each clip definition gets a distinct id.
		/// </summary>
		private int clipPathIndex;
		/// <summary>
		/// Maps user space to output space; PrintNode and AddToolbar assign a new matrix here.
		/// </summary>
		private PdfMatrix pageMatrix;
		/// <summary>
		/// Starts from the page matrix and is refreshed by AddToolbar; ClearConnection uses it as
		/// the base for pattern tiling.
		/// </summary>
		private PdfMatrix
			contextMatrix;

		#endregion

		#region constructor

		internal ActivatorToken(System.Xml.XmlTextWriter writer, PdfRendererSettings settings, PdfStandardRectangle pageBox, int rotation)
			: base(null)
		{
			this.settings = settings;
			this.writer = writer;
			// Only 0, 180 and -180 keep the box's width and height; any other value swaps them.
			// For example, a 612 by 792 box with rotation 90 gives pageWidth 792 and pageHeight
			// 612.
			if (rotation == 0 || rotation == 180 || rotation == -180)
			{
				this.pageWidth = pageBox.Width;
				this.pageHeight = pageBox.Height;
			}
			else
			{
				this.pageWidth = pageBox.Height;
				this.pageHeight = pageBox.Width;
			}

			this.pageMatrix = SplitDirectory(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
			this.contextMatrix = new PdfMatrix(this.pageMatrix);
			this.rgbBuffer = new byte[16384];
			this.groupStack = new Stack<int[]>();
			// This base counter lets ShowComponent and ListDevice call Peek before any SortBuilder
			// push, because Peek on an empty Stack throws InvalidOperationException.
			this.groupStack.Push(new int[1]);
			this.clipPathIndex = 0;

			this.clipBounds = new PdfVisualRectangle(0, 0, this.pageWidth, this.pageHeight);
		}

		#endregion

		#region page matrix

		/// <summary>
		/// Builds the page matrix with a sign flip on one axis and a translation taken from the
		/// page box corners, chosen per rotation. dx and dy are fixed at 1, so the only scaling is
		/// a sign change. Any rotation other than 0, ±90, ±180 or ±270 returns an identity matrix.
		/// </summary>
		internal PdfMatrix SplitDirectory(double llx, double lly, double urx, double ury, int rotation)
		{
			// setting up matrix to transform
			double dx = 1.0;
			double dy = 1.0;
			PdfMatrix matrix = new PdfMatrix();
			switch (rotation)
			{
				case 90:
				case -270:
					matrix.Rotate(90);
					matrix.Scale(dx, -dy);
					matrix.Translate(-llx, -lly);
					break;

				case 180:
				case -180:
					matrix.Scale(-dx, dy);
					matrix.Translate(-urx, -lly);
					break;

				case 270:
				case -90:
					matrix.Rotate(-90);
					matrix.Scale(dx, -dy);
					matrix.Translate(-urx, -ury);
					break;

				case 0:
					matrix.Translate(-llx, ury);
					matrix.Scale(dx, -dy);
					break;

				default:
					break;
			}

			return matrix;
		}

		#endregion

		#region overridden methods

		/// <summary>
		/// Pushes a fresh zero counter, so clip groups opened after this call are closed by the
		/// matching ShowLine and not earlier.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SortBuilder(PdfRenderingGraphicsState state)
		{
			base.SortBuilder(state);

			this.groupStack.Push(new int[1]);
			this.logSet = optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ShowLine(PdfRenderingGraphicsState state)
		{
			// Pops the current counter and writes one end element per group opened at that level.
			// For example, after two clip paths the counter is 2 and two end elements are written.
			// The clip rectangle then returns to the full page.
			base.ShowLine(state);
			if (this.groupStack.Count > 0)
			{
				int[] stack = this.groupStack.Pop();
				while (stack[0] > 0)
				{
					this.writer.WriteEndElement();
					stack[0]--;
				}
			}

			this.clipBounds = new PdfVisualRectangle(0, 0, this.pageWidth, this.pageHeight);
			this.logSet = optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReplaceProcess(PdfRenderingGraphicsState state)
		{
			base.ReplaceProcess(state);
			this.logSet = optionsLength;
		}

		/// <summary>
		/// Writes a stroke element only when graphics rendering is on. The color comes from logSet
		/// through its color space, and the matrix is the page matrix multiplied by logSet.CTM.
		/// Stroke alpha, line width, cap and join are written from the state.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestCommand(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
		{
			if (!this.settings.RenderGraphics) return;

			base.TestCommand(path, state, flag);

			byte[] rgb = this.rgbBuffer;

			this.logSet.ColorSpace.ConvertToRgb(this.logSet.Color, 0, rgb, 0);
			PdfMatrix transform = new PdfMatrix(this.pageMatrix);
			transform.Multiply(this.logSet.CTM);

			this.writer.WriteStartElement(FormInvoker.ViewDomain(30625));
			this.writer.WriteAttributeString(FormInvoker.ViewDomain(30634), ActivatorToken.SelectStub(path));
			this.writer.WriteAttributeString(FormInvoker.ViewDomain(30637), FormInvoker.ViewDomain(30646));
			// The color format is used without a culture because its three arguments are bytes.
			this.writer.WriteAttributeString(FormInvoker.ViewDomain(30655), string.Format(FormInvoker.ViewDomain(30668), rgb[0], rgb[1], rgb[2]));
			this.writer.WriteAttributeString(FormInvoker.ViewDomain(30713), string.Format(CultureInfo.InvariantCulture, FormInvoker.ViewDomain(30742), state.StrokeAlpha));
			this.writer.WriteAttributeString(FormInvoker.ViewDomain(30767), string.Format(CultureInfo.InvariantCulture, FormInvoker.ViewDomain(30742), state.LineWidth));
			this.writer.WriteAttributeString(FormInvoker.ViewDomain(30792), ActivatorToken.lineCaps[(int)state.LineCap]);
			this.writer.WriteAttributeString(FormInvoker.ViewDomain(30821), ActivatorToken.lineJoins[(int)state.LineJoin]);
			// Dash attributes are written only for a non-null, non-empty pattern. The first value
			// is formatted alone and each later value is appended with its own format, so a
			// pattern of 3 and 2 gives the first string followed by one appended piece.
			if (state.DashPattern != null && state.DashPattern.Length > 0)
			{
				string v = string.Format(CultureInfo.InvariantCulture, FormInvoker.ViewDomain(30742), state.DashPattern[0]);
				for (int i = 1; i < state.DashPattern.Length; i++)
				{
					v += string.Format(CultureInfo.InvariantCulture, FormInvoker.ViewDomain(30852), state.DashPattern[i]);
				}

				this.writer.WriteAttributeString(FormInvoker.ViewDomain(30879), v);
				this.writer.WriteAttributeString(FormInvoker.ViewDomain(30912), string.Format(CultureInfo.InvariantCulture, FormInvoker.ViewDomain(30742), state.DashPhase));
			}


			this.writer.WriteAttributeString(FormInvoker.ViewDomain(30947), ActivatorToken.FormatMatrix(transform));
			this.writer.WriteEndElement();

			this.logSet = optionsLength;
		}

		/// <summary>
		/// Text and non-text fills are filtered separately: non-text is dropped when RenderGraphics
		/// is off, and text is dropped when RenderText is off.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FreeMemory(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			if (!this.settings.RenderGraphics && !isText) return;
			if (!this.settings.RenderText && isText) return;

			base.FreeMemory(path, state, fillMode, isText);

			byte[] rgb = this.rgbBuffer;

			this.logSet.ColorSpace.ConvertToRgb(this.logSet.Color, 0, rgb, 0);
			PdfMatrix transform = new PdfMatrix(this.pageMatrix);
			transform.Multiply(this.logSet.CTM);

			this.writer.WriteStartElement(FormInvoker.ViewDomain(30625));
			this.writer.WriteAttributeString(FormInvoker.ViewDomain(30634), ActivatorToken.SelectStub(path));
			this.writer.WriteAttributeString(FormInvoker.ViewDomain(30637), string.Format(FormInvoker.ViewDomain(30668), rgb[0], rgb[1], rgb[2]));
			this.writer.WriteAttributeString(FormInvoker.ViewDomain(30966), string.Format(CultureInfo.InvariantCulture, FormInvoker.ViewDomain(30742), state.FillAlpha));
			// Bit 1 of Flags picks the rule: a Flags value of 2 or 3 selects entry 1, and 0 or 1
			// selects entry 0.
			this.writer.WriteAttributeString(FormInvoker.ViewDomain(30991), ActivatorToken.fillRules[(((int)this.logSet.Flags) >> 1 & 1)]);
			this.writer.WriteAttributeString(FormInvoker.ViewDomain(30947), ActivatorToken.FormatMatrix(transform));
			this.writer.WriteEndElement();

			this.logSet = optionsLength;
		}

		/// <summary>
		/// Text clips only call the base. A non-text clip writes a definition element holding the
		/// path and fill rule, closes it, then opens a group that references the definition by id
		/// and stays open.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ShowComponent(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
		{
			base.ShowComponent(path, state, fillMode, isText);

			PdfMatrix transform = new PdfMatrix(this.pageMatrix);
			transform.Multiply(this.logSet.CTM);

			string pathData = ActivatorToken.SelectStub(path);
			if (!isText)
			{
				// The group opened below stays open, so the counter is raised here for ShowLine to
				// close it later.
				this.groupStack.Peek()[0]++;

				// The id is a fixed prefix plus the running index, so the first clip gets index 0
				// and the next gets 1.
				string entryId = FormInvoker.ViewDomain(31010) + (this.clipPathIndex++);

				this.writer.WriteStartElement(FormInvoker.ViewDomain(31010));
				this.writer.WriteAttributeString(FormInvoker.ViewDomain(31027), entryId);

				this.writer.WriteStartElement(FormInvoker.ViewDomain(30625));
				this.writer.WriteAttributeString(FormInvoker.ViewDomain(30634), pathData);
				this.writer.WriteAttributeString(FormInvoker.ViewDomain(30991), ActivatorToken.fillRules[(((int)this.logSet.Flags) >> 1 & 1)]);
				this.writer.WriteAttributeString(FormInvoker.ViewDomain(30947), ActivatorToken.FormatMatrix(transform));
				this.writer.WriteEndElement();

				this.writer.WriteEndElement();

				this.writer.WriteStartElement(FormInvoker.ViewDomain(31032));
				this.writer.WriteAttributeString(FormInvoker.ViewDomain(31035), FormInvoker.ViewDomain(31054) + entryId + FormInvoker.ViewDomain(31065));
			}

			this.logSet = optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ListDevice(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			base.ListDevice(path, state);

			// The counter is raised and a group element is opened, so the end element written by
			// the restore for this count has a matching start.
			this.groupStack.Peek()[0]++;
			this.writer.WriteStartElement(FormInvoker.ViewDomain(31032));
			this.logSet = optionsLength;
		}

		/// <summary>
		/// Rasterizes a shading into an ARGB surface sized to the clip rectangle, after
		/// intersecting that rectangle with the shading's own bbox. It returns early when graphics
		/// are off, when there is no color space, or when the intersection has zero width or
		/// height.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ShowDomain(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag)
		{
			if (!this.settings.RenderGraphics) return;

			base.ShowDomain(shading, state, firstFlag, secondFlag);

			if (shading.ColorSpace == null) return;

			// compute color matrix
			PdfMatrix shadingMatrix = new PdfMatrix(this.pageMatrix);
			shadingMatrix.Multiply(shading.CTM);

			BoundingBox bounds = new BoundingBox((int)this.clipBounds.Left, (int)this.clipBounds.Top, (int)(this.clipBounds.Left + this.clipBounds.Width), (int)(this.clipBounds.Top + this.clipBounds.Height));

			byte[] background = null;
			if (shading.UseBackground)
			{
				background = new byte[3];
				shading.ColorSpace.ConvertToRgb(shading.Background, 0, background, 0);
			}

			#region intersect shading bbox

			// The bbox is intersected only when it is well ordered, meaning x0 < x2 and y0 < y2;
			// otherwise the whole clip rectangle is used.
			if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
			{
				double[] bbox = shadingMatrix.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
				BoundingBox bbox2 = new BoundingBox(bbox[0], bbox[1], bbox[2], bbox[3]);
				bounds = BoundingBox.Intersect(bounds, bbox2);

				if (bounds.Width == 0 || bounds.Height == 0) return;
			}

			#endregion

			// translate rendering matrix to target bitmap
			PdfMatrix surfaceMatrix = PdfMatrix.TranslatedMatrix(-bounds.X1, -bounds.Y1);

			// compute surface size
			double[] bboxMore = surfaceMatrix.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
			BoundingBox bbox3 = new BoundingBox(bboxMore[0], bboxMore[1], bboxMore[2], bboxMore[3]);

			PdfArgbIntRenderingSurface bitmap = new PdfArgbIntRenderingSurface(bbox3.Width, bbox3.Height);
			surfaceMatrix.Multiply(shadingMatrix); // multiply with shading matrix

			// fill with background
			if (background != null)
			{
				// Packs the background as opaque ARGB. For example, RGB 255, 128, 0 gives
				// 0xFFFF8000.
				int n = background[0] << 16 | background[1] << 8 | background[2] | unchecked((int)0xFF000000);
				for (int i = 0; i < bitmap.Bitmap.Length; i++)
					bitmap.Bitmap[i] = n;
			}

			// draw shading based on type
			switch ((int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
			{
				case 1:
					{
						PluginType.ExtractIcon(shading, bitmap, surfaceMatrix, (int)(this.logSet.Alpha * 255 + 0.5), 0);
					}
					break;
				case 2:
					{
						PluginType.AddDatabase(shading, bitmap, surfaceMatrix, (int)(this.logSet.Alpha * 255 + 0.5), 0);
					}
					break;
				case 3:
					{
						PluginType.ChangeGroup(shading, bitmap, surfaceMatrix, (int)(this.logSet.Alpha * 255 + 0.5), 0);
					}
					break;
				case 4:
					{
						PluginType.CloneXmlFile(shading, bitmap, surfaceMatrix, (int)(this.logSet.Alpha * 255 + 0.5), 0);
					}
					break;
				case 5:
					{
						PluginType.HideActivity(shading, bitmap, surfaceMatrix, (int)(this.logSet.Alpha * 255 + 0.5), 0);
					}
					break;
				case 6: // not supported
					break;
				case 7: // not supported
					break;
			}
			this.logSet = optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]

		internal override void JoinToolbox(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// Skipped when image rendering is off; otherwise the base is called before logSet is
			// reset.
			if (!this.settings.RenderImages) return;

			base.JoinToolbox(image, state);

			new PdfMatrix(this.pageMatrix).Multiply(this.logSet.CTM);
			PdfStream imageStream = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;

			this.logSet = optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ExitProject(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// Skipped when image rendering is off. The current color is converted into the shared
			// buffer before logSet is reset.
			if (!this.settings.RenderImages) return;

			base.ExitProject(image, state);

			new PdfMatrix(this.pageMatrix).Multiply(this.logSet.CTM);

			byte[] rgb = this.rgbBuffer;
			this.logSet.ColorSpace.ConvertToRgb(this.logSet.Color, 0, rgb, 0);

			PdfStream imageStream = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;

			this.logSet = optionsLength;
		}

		/// <summary>
		/// Replaces pageMatrix with an axis-aligned mapping for pattern space. The pattern bbox is
		/// mapped through the pattern and page matrices, and tmp takes that box's size shifted to
		/// the origin. ComputeBoxMatrix then maps the mapped bbox onto tmp, and the result is
		/// composed with the old page matrix.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PrintNode(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			base.PrintNode(pattern, state);

			// calculate pattern matrix
			PdfMatrix patternMatrix = new PdfMatrix(pattern.Matrix);
			patternMatrix.Multiply(this.pageMatrix);

			// calculate pattern bounds
			double[] bbox = pattern.Bbox;
			double[] tmp = patternMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			tmp[2] -= tmp[0]; tmp[0] = 0.0;
			tmp[3] -= tmp[1]; tmp[1] = 0.0;

			// compute new pattern matrix without rotation
			bbox = pattern.Bbox;
			bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			bbox = this.pageMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

			PdfMatrix matrix = this.ComputeBoxMatrix(bbox, tmp);
			matrix.Multiply(this.pageMatrix);

			this.pageMatrix = matrix;
			this.logSet = optionsLength;
		}

		/// <summary>
		/// Returns a scale-and-translate matrix that maps the source rectangle's first corner to
		/// the target's first corner and its span to the target's span. A source span under 0.001
		/// keeps scale 1 to avoid dividing by near zero. For example, source x from 10 to 30 and
		/// target x from 0 to 40 give M11 = -40 / -20 = 2 and TX = 0 - 10 * 2 = -20, so 10 maps to
		/// 0 and 30 maps to 40.
		/// </summary>
		PdfMatrix ComputeBoxMatrix(double[] source, double[] target)
		{
			int dstx0 = 0;
			int dsty0 = 1;
			int dstx1 = 2;
			int dsty1 = 3;

			PdfMatrix transform = new PdfMatrix();

			double dw = source[dstx0] - source[dstx1];
			transform.M11 = Math.Abs(dw) < 0.001f ? 1 : (target[dstx0] - target[dstx1]) / dw;
			double dh = source[dsty0] - source[dsty1];
			transform.M22 = Math.Abs(dh) < 0.001f ? 1 : (target[dsty0] - target[dsty1]) / dh;
			transform.TX = target[dstx0] - source[dstx0] * transform.M11;
			transform.TY = target[dsty0] - source[dsty0] * transform.M22;

			// Shear terms are zeroed, so any rotation in the inputs is dropped.
			transform.M12 = 0;
			transform.M21 = 0;
			return transform;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestProcess(GraphicPattern pattern)
		{
			base.TestProcess(pattern);
			this.logSet = optionsLength;
		}

		/// <summary>
		/// Works out the range of pattern tile indices i1..i2 and j1..j2 that can touch the clip
		/// rectangle. The pattern is the stroke or fill pattern, chosen by isStroke, and nothing is
		/// done when the clip rectangle is empty.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ClearConnection(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
		{
			if (!this.settings.RenderGraphics) return;

			base.ClearConnection(path, state, matrix, isStroke);

			GraphicPattern pattern = isStroke ? state.StrokePattern : state.FillPattern;

			BoundingBox bounds = new BoundingBox((int)this.clipBounds.Left, (int)this.clipBounds.Top, (int)(this.clipBounds.Left + this.clipBounds.Width), (int)(this.clipBounds.Top + this.clipBounds.Height));

			if (bounds.Width <= 0 || bounds.Height <= 0) return;

			PdfMatrix tmpMatrix = new PdfMatrix(this.contextMatrix);	// matrix context * CTM
			tmpMatrix.Multiply(pattern.Matrix);	// matrix pattern * (context * CTM)

			// The simple case covers a bbox that starts at the origin and spans exactly one step,
			// under a matrix that IsScaled or Is90Rotated accepts; tiles are then counted in whole
			// device pixels.
			bool isSimpleOp = (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep &&
				(tmpMatrix.IsScaled() || tmpMatrix.Is90Rotated()));

			// compute bounding box in surface
			double[] box = tmpMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

			double cx = box[2] - box[0];
			double cy = box[3] - box[1];
			int dx = (int)Math.Ceiling(box[2] - box[0]);
			int dy = (int)Math.Ceiling(box[3] - box[1]);
			// Keeps the pixel tile size at least 1, so the integer divisions below never divide by
			// zero.
			if (dx == 0) dx = 1;
			if (dy == 0) dy = 1;

			// get (i,j) max effected coordinates
			PdfMatrix tmpMatrix2 = new PdfMatrix(tmpMatrix);
			tmpMatrix2.Invert();
			double[] f1 = tmpMatrix2.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
			// The general range maps the clip rectangle back into pattern space through the
			// inverse matrix. With XStep 10, a bbox from 0 to 10 and clip x from 25 to 47, i1 =
			// floor((25 - 10) / 10) = 1 and i2 = ceil((47 - 0) / 10) = 5.
			int i1 = (int)Math.Floor((f1[0] - pattern.Bbox[2]) / pattern.XStep);
			int i2 = (int)Math.Ceiling((f1[2] - pattern.Bbox[0]) / pattern.XStep);
			int j1 = (int)Math.Floor((f1[1] - pattern.Bbox[3]) / pattern.YStep);
			int j2 = (int)Math.Ceiling((f1[3] - pattern.Bbox[1]) / pattern.YStep);

			if (isSimpleOp)
			{
				int c3 = (int)Math.Round(tmpMatrix.TX);
				int f3 = (int)Math.Round(tmpMatrix.TY);

				// C# integer division truncates toward zero, so one is subtracted for coordinates
				// below the origin. For example, X1 = -5 with c3 = 0 and dx = 10 gives 0, then -1.
				i1 = (bounds.X1 - c3) / dx; if (bounds.X1 < c3) i1--;
				i2 = (bounds.X2 - c3) / dx; if (bounds.X2 <= c3) i2--;

				j1 = (bounds.Y1 - f3) / dy; if (bounds.Y1 < f3) j1--;
				j2 = (bounds.Y2 - f3) / dy; if (bounds.Y2 <= f3) j2--;
			}

			// adjust i1 and j1 boundaries
			if ((int)(tmpMatrix.TX + i1 * cx + 0.5) > bounds.X1) i1--;
			if ((int)(tmpMatrix.TY + j1 * cy + 0.5) > bounds.Y1) j1--;

			this.logSet = optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AddToolbar(double[] bbox, PdfRenderingGraphicsState state)
		{
			// Only runs when the state carries a soft mask. logSet.DisplayItem must then be an
			// object array with the soft mask at index 0 and the mask box at index 1.
			if (state.SelectStub != null)
			{
				base.AddToolbar(bbox, state);

				object[] pars = this.logSet.DisplayItem as object[];
				GraphicSoftMask softMask = pars[0] as GraphicSoftMask;
				double[] maskBox = pars[1] as double[];

				// compute mask bounding box, with group matrix
				double m1 = Math.Min(maskBox[0], maskBox[2]);
				double m2 = Math.Max(maskBox[0], maskBox[2]);
				double m3 = Math.Min(maskBox[1], maskBox[3]);
				double m4 = Math.Max(maskBox[1], maskBox[3]);
				PdfPoint ctx = new PdfPoint(m1, m3);
				PdfPoint
					c1x = new PdfPoint(m2, m3);
				PdfPoint
					c2x = new PdfPoint(m1, m4);
				PdfPoint c3x = new PdfPoint(m2, m4);
				ctx = this.logSet.CTM.TransformPoint(ctx);
				c1x = this.logSet.CTM.TransformPoint(c1x);
				c2x = this.logSet.CTM.TransformPoint(c2x);
				c3x = this.logSet.CTM.TransformPoint(c3x);

				ctx = this.pageMatrix.TransformPoint(ctx);
				c1x = this.pageMatrix.TransformPoint(c1x);
				c2x = this.pageMatrix.TransformPoint(c2x);
				c3x = this.pageMatrix.TransformPoint(c3x);

				double md1 = Math.Min(Math.Min(ctx.X, c1x.X), Math.Min(c2x.X, c3x.X));
				double md2 = Math.Min(Math.Min(ctx.Y, c1x.Y), Math.Min(c2x.Y, c3x.Y));
				double md3 = Math.Max(Math.Max(ctx.X, c1x.X), Math.Max(c2x.X, c3x.X));
				double md4 = Math.Max(Math.Max(ctx.Y, c1x.Y), Math.Max(c2x.Y, c3x.Y));

				// compute group bounding box
				BoundingBox bounds = new BoundingBox(md1, md2, md3, md4);

				// compute soft mask matrix, and redefine bbox and matrix
				if (bounds.Width > 0 && bounds.Height > 0)
				{
					softMask.Bounds = new int[] { bounds.X1, bounds.Y1, bounds.X2, bounds.Y2 };
					this.pageMatrix = new PdfMatrix(this.pageMatrix);
					this.pageMatrix.TX -= bounds.X1;
					this.pageMatrix.TY -= bounds.Y1;
					this.contextMatrix = new PdfMatrix(this.pageMatrix);
				}

				// compute backdrop color for luminosity
				if (softMask.Luminosity && softMask.Canvas != null)
				{
					PdfColorSpace cs = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
					// Falls back to gray when the transparency group declares no color space.
					if (cs == null) cs = PdfGrayColorSpace.Instance;

					byte[] backdrop = new byte[3];
					cs.ConvertToRgb(softMask.BackdropColor, 0, backdrop, 0);
				}

				this.logSet = optionsLength;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EditRegistry(PdfRenderingGraphicsState state)
		{
			// The base call and the logSet reset happen only when the state carries a soft mask.
			if (state.SelectStub != null)
			{
				base.EditRegistry(state);
				PdfArgbIntRenderingSurface s = state.SelectStub.Canvas;
				this.logSet = optionsLength;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SearchTemplate(PdfRenderingGraphicsState state)
		{
			// Forwards to the base and resets logSet; DisposeSelection and EnableClient below do
			// the same.
			base.SearchTemplate(state);
			this.logSet = optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisposeSelection(double[] first, double[] second, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			base.DisposeSelection(first, second, state, group);
			this.logSet = optionsLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EnableClient(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			base.EnableClient(state, group);
			this.logSet = optionsLength;
		}

		#endregion

		#region method

		/// <summary>
		/// Builds path text by walking OperatorsCount operator codes from OperatorsStart while
		/// consuming coordinates from PointsStart, with invariant culture so the decimal separator
		/// is always a period. Codes 0 and 1 use two numbers and code 2 uses six. Code 3 uses four,
		/// with the current point as the first control point; code 4 uses four, with its end point
		/// repeated as the second control point. Code 5 uses none. For example, codes 0, 1, 5 with
		/// points 0,0,10,0 move ptsStart from 0 to 2 to 4.
		/// </summary>
		internal static string SelectStub(GraphicPath path)
		{
			double lastX = 0;
			double lastY = 0;

			StringBuilder stringBuilderPath = new StringBuilder();
			double[] pts = path.Points;
			int ptsStart = path.PointsStart;
			byte[] ops = path.Operators;
			int opsStart = path.OperatorsStart;
			for (int i = opsStart, operatorsCount = path.OperatorsCount, opsEnd = opsStart + operatorsCount; i < opsEnd; i++)
			{
				switch (ops[i])
				{
					case 0:
						{
							stringBuilderPath.AppendFormat(CultureInfo.InvariantCulture, FormInvoker.ViewDomain(31068), pts[ptsStart], pts[ptsStart + 1]);
							lastX = pts[ptsStart++]; lastY = pts[ptsStart++];
						}
						break;

					case 1:
						{
							stringBuilderPath.AppendFormat(CultureInfo.InvariantCulture, FormInvoker.ViewDomain(31121), pts[ptsStart], pts[ptsStart + 1]);
							lastX = pts[ptsStart++]; lastY = pts[ptsStart++];
						}
						break;

					case 2:
						{
							stringBuilderPath.AppendFormat(CultureInfo.InvariantCulture, FormInvoker.ViewDomain(31174), pts[ptsStart], pts[ptsStart + 1], pts[ptsStart + 2], pts[ptsStart + 3], pts[ptsStart + 4], pts[ptsStart + 5]);
							// lastX and lastY track the current point, which case 3 needs as its
							// implicit first control point.
							lastX = pts[ptsStart + 4]; lastY = pts[ptsStart + 5];
							ptsStart += 6;
						}
						break;

					case 3:
						{
							stringBuilderPath.AppendFormat(CultureInfo.InvariantCulture, FormInvoker.ViewDomain(31174), lastX, lastY, pts[ptsStart], pts[ptsStart + 1], pts[ptsStart + 2], pts[ptsStart + 3]);
							lastX = pts[ptsStart + 2]; lastY = pts[ptsStart + 3];
							ptsStart += 4;
						}
						break;

					case 4:
						{
							stringBuilderPath.AppendFormat(CultureInfo.InvariantCulture, FormInvoker.ViewDomain(31174), pts[ptsStart], pts[ptsStart + 1], pts[ptsStart + 2], pts[ptsStart + 3], pts[ptsStart + 2], pts[ptsStart + 3]);
							lastX = pts[ptsStart + 2]; lastY = pts[ptsStart + 3];
							ptsStart += 4;
						}
						break;

					case 5:

						stringBuilderPath.Append(FormInvoker.ViewDomain(31332));
						break;
				}
			}
			return stringBuilderPath.ToString();
		}

		/// <summary>
		/// Formats the six components in the order M11, M12, M21, M22, TX, TY, with invariant
		/// culture.
		/// </summary>
		private static string FormatMatrix(PdfMatrix matrix)
		{
			return string.Format(CultureInfo.InvariantCulture, FormInvoker.ViewDomain(31337), matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.TX, matrix.TY);
		}

		#endregion
	}
}
