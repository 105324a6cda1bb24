/*
 * Writes each PDF page operator that draws paths, fills, strokes or clips as XML elements through
 * a shared XmlTextWriter, with element and attribute names taken from ActivityQueue.FindBitmap.
 * Each element carries path data from ReplaceFile, an RGB colour from the current colour space,
 * and a transform that combines pageMatrix with the current CTM, formatted by FormatMatrix.
 * Clipping opens elements that stay open, and clipCounters ties them to graphics-state saves so a
 * restore closes exactly the ones opened since the matching save. Forms and soft masks move
 * pageMatrix, and the shading and tiling-pattern handlers size their work from clipRectangle. Most
 * overrides call the base operator first, then read the inherited messageSet, then set it back to
 * lockID.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text;
using System.Xml;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Serves one page and one writer: the constructor fixes the page size and base matrix, and the
	/// base class then drives the overrides below as content-stream operators are run.
	/// </summary>
	internal class DirectoryAttribute : DeploymentFactory
	{
		/// <summary>
		/// Page size after rotation, so for 90 and 270 these hold the crop box height and width
		/// swapped.
		/// </summary>
		private double pageWidth;
		private double pageHeight;
		/// <summary>
		/// Scratch target for ConvertToRgb; only bytes 0 to 2 are read here.
		/// </summary>
		private byte[] rgbBuffer;
		/// <summary>
		/// Clip area in page pixels, read by the shading and tiling-pattern handlers; it is reset
		/// to the whole page at construction and on every restore.
		/// </summary>
		private PdfVisualRectangle clipRectangle;
		private XmlTextWriter xmlWriter;
		private PdfRendererSettings rendererSettings;
		/// <summary>
		/// One single-element counter per open save level, holding how many clip elements were
		/// opened at that level and are still open.
		/// </summary>
		private Stack<int[]> clipCounters;
		/// <summary>
		/// Grows by one for each clip mask written, so mask ids stay distinct within one instance.
		/// </summary>
		private int clipMaskIndex;
		/// <summary>
		/// Maps user space to output space; forms and soft masks replace it.
		/// </summary>
		private PdfMatrix pageMatrix;
		/// <summary>
		/// Copy of pageMatrix taken at construction and in SplitSymbol, used as the starting point
		/// for tiling patterns, so form nesting in UnregisterDeployment does not move it.
		/// </summary>
		private PdfMatrix patternBaseMatrix;

		/// <summary>
		/// Indexed by (int)gs.LineJoin, so only values 0 to 2 are valid; the middle entry is the
		/// same string as the middle entry of lineCapNames.
		/// </summary>
		static readonly string[] lineJoinNames =
		{
			ActivityQueue.FindBitmap(29687),
			ActivityQueue.FindBitmap(29698),
			ActivityQueue.FindBitmap(29709)
		};

		/// <summary>
		/// Indexed by (int)gs.LineCap, valid for 0 to 2.
		/// </summary>
		static readonly string[] lineCapNames =
		{
			ActivityQueue.FindBitmap(29720),
			ActivityQueue.FindBitmap(29698),
			ActivityQueue.FindBitmap(29729)
		};

		/// <summary>
		/// Two entries, chosen by bit 1 of messageSet.Flags in the fill and clip handlers.
		/// </summary>
		static readonly string[] fillRuleNames =
		{
			ActivityQueue.FindBitmap(29742),
			ActivityQueue.FindBitmap(29757)
		};

		/// <summary>
		/// Initializes a new instance of the <see cref="DirectoryAttribute" /> class.
		/// Constructor for regular page output
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="settings">The settings.</param>
		/// <param name="cropBox">The crop box.</param>
		/// <param name="rotate">The rotate.</param>
		internal DirectoryAttribute(XmlTextWriter writer, PdfRendererSettings settings, PdfStandardRectangle cropBox, int rotate) : base(null)
		{
			rendererSettings = settings;
			xmlWriter = writer;

			// Only an upright or upside-down page keeps its crop box proportions; any other value
			// swaps them, so a 612 by 792 box with rotate 90 gives pageWidth 792 and pageHeight
			// 612.
			if (rotate == 0 || rotate == 180 || rotate == -180)
			{
				pageWidth = cropBox.Width;
				pageHeight = cropBox.Height;
			}
			else
			{
				pageWidth = cropBox.Height;
				pageHeight = cropBox.Width;
			}

			// The pattern base starts as a separate matrix object equal to the page matrix, so
			// later edits to one leave the other unchanged.
			pageMatrix = SortTeltanex(cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, rotate);
			patternBaseMatrix = new PdfMatrix(pageMatrix);

			rgbBuffer = new byte[16384];

			// Base counter for clips opened outside any save; CheckAspect never pops it.
			clipCounters = new Stack<int[]>();
			clipCounters.Push(new int[1]);
			clipMaskIndex = 0;

			clipRectangle = new PdfVisualRectangle(0, 0, pageWidth, pageHeight);
		}

		/// <summary>
		/// Builds the crop-box-to-page matrix for a /Rotate value; every case includes a negative Y
		/// scale, and the equivalent positive and negative angles share a case.
		/// </summary>
		internal PdfMatrix SortTeltanex(double llx, double lly, double urx, double ury, int rotate)
		{
			double sx = 1;
			double sy = 1;
			PdfMatrix matrix = new PdfMatrix();

			// A rotation outside the listed cases returns the matrix exactly as new PdfMatrix()
			// built it.
			switch (rotate)
			{
				case 0:
					matrix.Translate(-llx, ury);
					matrix.Scale(sx, -sy);
					break;

				case 90:
				case -270:
					matrix.Rotate(90);
					matrix.Scale(sx, -sy);
					matrix.Translate(-llx, -lly);
					break;

				case 180:
				case -180:
					matrix.Scale(-sx, sy);
					matrix.Translate(-urx, -lly);
					break;

				case 270:
				case -90:
					matrix.Rotate(-90);
					matrix.Scale(sx, -sy);
					matrix.Translate(-urx, -ury);
					break;
			}
			return matrix;
		}


		#region Graphics State Operators
		/// <summary>
		/// Saves the graphics state.
		/// </summary>
		/// <param name="gs">The gs.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BatchBuildDeployment(PdfRenderingGraphicsState gs)
		{
			// Each save starts a new counter at 0, so clips made after it are closed by its
			// matching restore.
			base.BatchBuildDeployment(gs);

			clipCounters.Push(new int[1]);

			this.messageSet = lockID;
		}

		/// <summary>
		/// Restores the graphics state.
		/// </summary>
		/// <param name="gs">The gs.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CheckAspect(PdfRenderingGraphicsState gs)
		{
			base.CheckAspect(gs);
			// The base entry pushed in the constructor is never popped, so the stack is not empty
			// even when a restore has no matching save.
			if (clipCounters.Count > 1)
			{
				// Example: a save followed by two clips leaves 2 in the top counter, so this loop
				// writes two end elements and the counter reaches 0.
				int[] counters = clipCounters.Pop();
				while (counters[0] > 0)
				{
					xmlWriter.WriteEndElement();
					--counters[0];
				}
			}
			// The clip area goes back to the whole page rather than to whatever was in force at
			// the matching save.
			clipRectangle = new PdfVisualRectangle(0, 0, pageWidth, pageHeight);
			this.messageSet = lockID;
		}

		#endregion Graphics State Operators

		#region Path Construction Operators
		/// <summary>
		/// Ends the path object.
		/// </summary>
		/// <param name="gs">The gs.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void AllocateDevice(PdfRenderingGraphicsState gs)
		{
			base.AllocateDevice(gs);
			this.messageSet = lockID;
		}

		#endregion Path Construction Operators

		#region Path Painting Operators
		/// <summary>
		/// Strokes the path.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="gs">The gs.</param>
		/// <param name="evenOdd">if set to <c>true</c> [even odd].</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void EditDomain(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool evenOdd)
		{
			// With graphics rendering off, strokes write nothing and the base operator is not run.
			if (!rendererSettings.RenderGraphics)
			{
				return;
			}

			base.EditDomain(path, gs, evenOdd);
			// The current colour is converted into rgbBuffer, whose first three bytes become the
			// colour text below.
			this.messageSet.ColorSpace.ConvertToRgb(this.messageSet.Color, 0, rgbBuffer, 0);
			// Output transform is the page matrix combined with the CTM, so the path data stays in
			// user space.
			PdfMatrix p2 = new PdfMatrix(pageMatrix);
			p2.Multiply(this.messageSet.CTM);
			xmlWriter.WriteStartElement(ActivityQueue.FindBitmap(28803));
			xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(28812), ReplaceFile(path));
			xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(28815), ActivityQueue.FindBitmap(28824));
			// The three bytes are formatted without a culture argument; integers give the same
			// digits in any culture.
			xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(28833), string.Format(ActivityQueue.FindBitmap(28846), this.rgbBuffer[0], this.rgbBuffer[1], this.rgbBuffer[2]));
			xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(28891), string.Format(CultureInfo.InvariantCulture, ActivityQueue.FindBitmap(28920), gs.StrokeAlpha));
			xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(28945), string.Format(CultureInfo.InvariantCulture, ActivityQueue.FindBitmap(28920), gs.LineWidth));
			// The enum values index the three-entry tables directly.
			xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(28970), lineCapNames[(int)gs.LineCap]);
			xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(28999), lineJoinNames[(int)gs.LineJoin]);

			// Dash attributes are written only for a non-null, non-empty array; for [3, 2] the
			// first value uses one format and the 2 is appended with a second format.
			if (gs.DashPattern != null)
			{
				if (gs.DashPattern.Length != 0)
				{
					string s = string.Format(CultureInfo.InvariantCulture, ActivityQueue.FindBitmap(28920), gs.DashPattern[0]);
					for (int i = 1, L = gs.DashPattern.Length; i < L; ++i)
					{
						s += string.Format(CultureInfo.InvariantCulture, ActivityQueue.FindBitmap(29030), gs.DashPattern[i]);
					}
					xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(29057), s);
					xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(29090),
						string.Format(CultureInfo.InvariantCulture, ActivityQueue.FindBitmap(28920), gs.DashPhase));
				}
			}
			// The transform is written last, after the optional dash attributes.
			xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(29125), FormatMatrix(p2));

			xmlWriter.WriteEndElement();
			this.messageSet = lockID;
		}

		/// <summary>
		/// Fills the path.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="gs">The gs.</param>
		/// <param name="bitFields1">The fill mode.</param>
		/// <param name="stroke">if set to <c>true</c> [stroke].</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ToggleGroup(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode bitFields1, bool stroke)
		{
			// With stroke false the fill needs RenderGraphics; with stroke true it needs
			// RenderText instead, so with RenderText off and RenderGraphics on, a call with stroke
			// true still writes nothing.
			if (!rendererSettings.RenderGraphics && !stroke)
			{
				return;
			}

			if((!rendererSettings.RenderText) && stroke)
            {
				return;
            }

			base.ToggleGroup(path, gs, bitFields1, stroke);
			this.messageSet.ColorSpace.ConvertToRgb(this.messageSet.Color, 0, rgbBuffer, 0);
			PdfMatrix p2 = new PdfMatrix(pageMatrix);
			p2.Multiply(this.messageSet.CTM);
			xmlWriter.WriteStartElement(ActivityQueue.FindBitmap(28803));
			xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(28812), ReplaceFile(path));
			xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(28815), string.Format(ActivityQueue.FindBitmap(28846), this.rgbBuffer[0], this.rgbBuffer[1], this.rgbBuffer[2]));
			xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(29144), string.Format(CultureInfo.InvariantCulture, ActivityQueue.FindBitmap(28920), gs.FillAlpha));
			// Bit 1 of Flags picks the rule: Flags 6 gives (6 & 2) >> 1 = 1, Flags 5 gives 0.
			xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(29169), fillRuleNames[((int)this.messageSet.Flags & 2) >> 1 & 1]);
			xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(29125), FormatMatrix(p2));
			xmlWriter.WriteEndElement();
			this.messageSet = lockID;
		}

		/// <summary>
		/// Clips the path.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="gs">The gs.</param>
		/// <param name="bitFields1">The fill mode.</param>
		/// <param name="stroke">if set to <c>true</c> [stroke].</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UnregisterCondition(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode bitFields1, bool stroke)
		{
			// Clips whose stroke flag is true only run the base operator and write nothing.
			base.UnregisterCondition(path, gs, bitFields1, stroke);
			PdfMatrix p2 = new PdfMatrix(pageMatrix);
			p2.Multiply(this.messageSet.CTM);
			string t = ReplaceFile(path);
			if (!stroke)
			{
				// The group element opened at the end of this branch is left open, so it is
				// counted now for CheckAspect to close.
				++clipCounters.Peek()[0];
				// The id is the element name followed by the running index, giving suffixes 0, 1,
				// 2 for the first three masks.
				string s = ActivityQueue.FindBitmap(29188) + (this.clipMaskIndex++).ToString();
				xmlWriter.WriteStartElement(ActivityQueue.FindBitmap(29188));
				xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(29205), s);

				xmlWriter.WriteStartElement(ActivityQueue.FindBitmap(28803));
				xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(28812), t);
				xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(29169), fillRuleNames[((int)this.messageSet.Flags & 2) >> 1 & 1]);
				xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(29125), FormatMatrix(p2));
				xmlWriter.WriteEndElement();

				// Closes the mask definition; the path inside it uses the same fill-rule bit as
				// ToggleGroup.
				xmlWriter.WriteEndElement();

				// This group refers to the mask by id placed between two fixed strings, and stays
				// open until the next restore.
				xmlWriter.WriteStartElement(ActivityQueue.FindBitmap(29210));
				xmlWriter.WriteAttributeString(ActivityQueue.FindBitmap(29213), ActivityQueue.FindBitmap(29232) + s + ActivityQueue.FindBitmap(29243));
			}
			this.messageSet = lockID;
		}
		#endregion Path Painting Operators

		#region Clipping Path Operators
		/// <summary>
		/// Opens a new clipping level in the current graphics state.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="gs">The gs.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void InsertDisk(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs)
		{
			// Opens an element with no attributes and counts it, so the matching restore closes
			// it.
			base.InsertDisk(path, gs);
			xmlWriter.WriteStartElement(ActivityQueue.FindBitmap(29210));
			clipCounters.Peek()[0]++;
			this.messageSet = lockID;
		}

		#endregion Clipping Path Operators

		#region Shading Pattern Operators
		/// <summary>
		/// Paints a shading.
		/// </summary>
		/// <param name="shading">The shading.</param>
		/// <param name="gs">The gs.</param>
		/// <param name="evenOdd">if set to <c>true</c> [even odd].</param>
		/// <param name="stroke">if set to <c>true</c> [stroke].</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DisableFile(GraphicShading shading, PdfRenderingGraphicsState gs, bool evenOdd, bool stroke)
		{
			// With graphics rendering off the shading is skipped, base operator included.
			if (!rendererSettings.RenderGraphics)
			{
				return;
			}

			base.DisableFile(shading, gs, evenOdd, stroke);
			// The check comes after the base call, so a shading without a colour space still runs
			// the base operator.
			if (shading.ColorSpace == null)
			{
				return;
			}
			PdfMatrix p2 = new PdfMatrix(pageMatrix);
			p2.Multiply(shading.CTM);

			// Casting to int truncates the clip edges, so a left edge of 10.7 becomes 10.
			BoundingBox clipBox = new BoundingBox((int)clipRectangle.Left, (int)clipRectangle.Top, (int)(clipRectangle.Left + clipRectangle.Width), (int)(clipRectangle.Top + clipRectangle.Height));
			byte[] backgroundColor = null;
			if (shading.UseBackground)
			{
				backgroundColor = new byte[3];
				shading.ColorSpace.ConvertToRgb(shading.Background, 0, backgroundColor, 0);
			}

			// Only a bounding box with x0 < x2 and y0 < y1 narrows the clip; otherwise the whole
			// clip area is used, and an empty intersection ends the call with nothing drawn.
			if (shading.Bbox[0] < shading.Bbox[2] && shading.Bbox[1] < shading.Bbox[3])
			{
				double[] points = p2.TransformRectangle(shading.Bbox[0], shading.Bbox[1], shading.Bbox[2], shading.Bbox[3]);
				BoundingBox shadingBoundingBox = new BoundingBox(points[0], points[1], points[2], points[3]);
				clipBox = BoundingBox.Intersect(clipBox, shadingBoundingBox);
				if (clipBox.Width == 0 || clipBox.Height == 0)
				{
					return;
				}
			}

			// Shifting by the clip box's top-left corner makes the bitmap start at 0,0: a clip
			// from (100,50) to (300,150) gives a 200 by 100 surface.
			PdfMatrix invCtm = PdfMatrix.TranslatedMatrix(-clipBox.X1, -clipBox.Y1);
			double[] outputRect = invCtm.TransformRectangle(clipBox.X1, clipBox.Y1, clipBox.X2, clipBox.Y2);

			BoundingBox bitmapBox = new BoundingBox(outputRect[0], outputRect[1], outputRect[2], outputRect[3]);


			PdfArgbIntRenderingSurface bitmap = new PdfArgbIntRenderingSurface(bitmapBox.Width, bitmapBox.Height);
			// After this, invCtm maps shading space straight into bitmap pixels.
			invCtm.Multiply(p2);
			if (backgroundColor != null)
			{
				// Packs opaque ARGB, with -0x01000000 as the 0xFF alpha byte: RGB 255, 128, 0
				// gives 0xFFFF8000.
				int backgroundColorValue = -0x01000000 | backgroundColor[0] << 0x10 | backgroundColor[1] << 8 | backgroundColor[2];
				for (int t = 0; t < bitmap.Bitmap.Length; t++)
				{
					bitmap.Bitmap[t] = backgroundColorValue;
				}
			}

			// ShadingType defaults to 0 when absent; 0, 6, 7 and any other unlisted value draw
			// nothing.
			switch ((int)shading.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0))
			{
				case 1:
					// Alpha is rounded to 0..255, so 0.5 gives (int)(127.5 + 0.5) = 128.
					MenuItemProvider.ExitDialog(shading, bitmap, invCtm, (int)(messageSet.Alpha * 0xff + 0.5), 0);
					break;

				case 2:
					MenuItemProvider.SortDrive(shading, bitmap, invCtm, (int)(messageSet.Alpha * 0xff + 0.5), 0);
					break;


				case 3:
					MenuItemProvider.ListBitmap(shading, bitmap, invCtm, (int)(messageSet.Alpha * 0xff + 0.5), 0);
					break;


				case 4:
					MenuItemProvider.AttachLine(shading, bitmap, invCtm, (int)(messageSet.Alpha * 0xff + 0.5), 0);
					break;
				case 5:
					MenuItemProvider.Join(shading, bitmap, invCtm, (int)(messageSet.Alpha * 0xff + 0.5), 0);
					break;
				case 6:
					break;
				case 7:
					break;
			}

			this.messageSet = lockID;
		}

		#endregion Shading Pattern Operators

		#region Inline Image Operators
		/// <summary>
		/// Handles an image.
		/// </summary>
		/// <param name="image">The image.</param>
		/// <param name="gs">The gs.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FormatToolbar(GraphicImage image, PdfRenderingGraphicsState gs)
		{
			// With image rendering off, the image is skipped, base operator included.
			if (!rendererSettings.RenderImages)
			{
				return;
			}

			base.FormatToolbar(image, gs);

			PdfMatrix p2 = new PdfMatrix(pageMatrix);
			p2.Multiply(this.messageSet.CTM);

			PdfStream imgStrm = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;
			this.messageSet = lockID;
		}

		/// <summary>
		/// Handles an image painted with the current color.
		/// </summary>
		/// <param name="image">The image.</param>
		/// <param name="gs">The gs.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DisposeCommand(GraphicImage image, PdfRenderingGraphicsState gs)
		{
			// Same RenderImages gate as FormatToolbar; here the current colour is also converted
			// into rgbBuffer.
			if (!rendererSettings.RenderImages)
			{
				return;
			}

			base.DisposeCommand(image, gs);
			PdfMatrix p2 = new PdfMatrix(pageMatrix);
			p2.Multiply(this.messageSet.CTM);

			this.messageSet.ColorSpace.ConvertToRgb(this.messageSet.Color, 0, rgbBuffer, 0);
			PdfStream imgStrm = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;
			this.messageSet = lockID;
		}

		#endregion Inline Image Operators

		#region XObject Operators

		/// <summary>
		/// Begins a form and maps its bounding box into the page matrix.
		/// </summary>
		/// <param name="form">The form.</param>
		/// <param name="gs">The gs.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UnregisterDeployment(GraphicPattern form, PdfRenderingGraphicsState gs)
		{
			// The form box is transformed through form.Matrix and pageMatrix, then moved so its
			// corner sits at 0,0, keeping only its width and height.
			base.UnregisterDeployment(form, gs);
			PdfMatrix p2 = new PdfMatrix(form.Matrix);
			p2.Multiply(pageMatrix);
			double[] f1 = form.Bbox;
			double[] bbox = p2.TransformRectangle(f1[0], f1[1], f1[2], f1[3]);
			bbox[2] -= bbox[0];
			bbox[0] = 0;
			bbox[3] -= bbox[1];
			bbox[1] = 0;
			// The same box is transformed a second time, one matrix after the other, as the source
			// rectangle for the fit.
			double[] ctm1 = form.Bbox;
			ctm1 = form.Matrix.TransformRectangle(ctm1[0], ctm1[1], ctm1[2], ctm1[3]);
			ctm1 = pageMatrix.TransformRectangle(ctm1[0], ctm1[1], ctm1[2], ctm1[3]);
			// Example: a source of [50,30,150,80] and a target of [0,0,100,50] give scale 1 and
			// offset -50,-30, moving the form's corner to the origin.
			PdfMatrix ctm = ComputeFitMatrix(ctm1, bbox);
			ctm.Multiply(pageMatrix);

			// Operators inside the form now draw through the shifted matrix.
			pageMatrix = ctm;
			this.messageSet = lockID;
		}

		/// <summary>
		/// Builds a scale-and-translate matrix, with no rotation or shear, that maps rect1 onto
		/// rect2 axis by axis. Example: rect1 [10,20,110,70] and rect2 [0,0,200,100] give M11 =
		/// -200 / -100 = 2, M22 = 2, TX = 0 - 10 × 2 = -20 and TY = -40.
		/// </summary>
		private PdfMatrix ComputeFitMatrix(double[] rect1, double[] rect2)
		{
			int x0 = 0;
			int y0 = 1;
			int x1 = 2;
			int y1 = 3;

			PdfMatrix m = new PdfMatrix();

			double divisor = rect1[x0] - rect1[x1];
			// An axis narrower than 0.001 keeps scale 1, avoiding division by a near-zero width.
			m.M11 = (Math.Abs(divisor) < 0.001f) ? 1.0 : (rect2[x0] - rect2[x1]) / divisor;

			divisor = rect1[y0] - rect1[y1];
			m.M22 = (Math.Abs(divisor) < 0.001f) ? 1.0 : (rect2[y0] - rect2[y1]) / divisor;
			m.TX = rect2[x0] - rect1[x0] * m.M11;
			m.TY = rect2[y0] - rect1[y0] * m.M22;
			m.M12 = 0; m.M21 = 0;

			return m;
		}
		#endregion

		#region Tiling Pattern Operators

		/// <summary>
		/// Returns to the parent stream at the end of a form or pattern.
		/// </summary>
		/// <param name="form">The form.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CloseLine(GraphicPattern form)
		{
			// Runs the base operator and resets messageSet; pageMatrix is not changed here.
			base.CloseLine(form);
			this.messageSet = lockID;
		}

		/// <summary>
		/// Paints the path with a tiling pattern.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="gs">The gs.</param>
		/// <param name="ctm">The ctm.</param>
		/// <param name="stroke">if set to <c>true</c> [stroke].</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void GenerateToolbar(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfMatrix ctm, bool stroke)
		{
			// With graphics rendering off, tiling-pattern paint is skipped, base operator
			// included.
			if (!rendererSettings.RenderGraphics)
			{
				return;
			}

			base.GenerateToolbar(path, gs, ctm, stroke);
			// The stroke flag chooses between the stroke and fill pattern.
			GraphicPattern pattern = stroke == true ? gs.StrokePattern : gs.FillPattern;

			BoundingBox clipBox = new BoundingBox((int)clipRectangle.Left, (int)clipRectangle.Top, (int)(clipRectangle.Left + clipRectangle.Width), (int)(clipRectangle.Top + clipRectangle.Height));

			// A clip with no area ends the call before any tile maths.
			if (clipBox.Width <= 0 || clipBox.Height <= 0)
			{
				return;
			}

			// Pattern space is taken from patternBaseMatrix, not the current pageMatrix, then from
			// pattern.Matrix.
			PdfMatrix pom = new PdfMatrix(patternBaseMatrix);
			pom.Multiply(pattern.Matrix);
			bool isAxisAligned;
			// The integer tile path is used only when the pattern box starts at 0,0, matches one
			// step exactly, and the matrix is a pure scale or a 90-degree rotation.
			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep)
			{
				isAxisAligned = pom.IsScaled() || pom.Is90Rotated();
			}
			else
			{
				isAxisAligned = false;
			}

			double[] patternBBox = pom.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double xstepInPixels = patternBBox[2] - patternBBox[0];
			double ystepInPixels = patternBBox[3] - patternBBox[1];

			// Tile steps in whole pixels round up, with 1 as the minimum, so a 0.4-pixel step
			// becomes 1.
			int bitmapXStep = (int)Math.Ceiling(patternBBox[2] - patternBBox[0]);
			int bitmapYStep = (int)Math.Ceiling(patternBBox[3] - patternBBox[1]);

			if (bitmapXStep == 0) bitmapXStep = 1;
			if (bitmapYStep == 0) bitmapYStep = 1;

			PdfMatrix inv = new PdfMatrix(pom);
			inv.Invert();

			// The clip box is mapped back into pattern space to find which tiles it touches.
			double[] ctmPoints = inv.TransformRectangle(clipBox.X1, clipBox.Y1, clipBox.X2, clipBox.Y2);

			// Example: a clip left of 35 in pattern space, Bbox[2] 10 and XStep 10 give floor(25 /
			// 10) = 2 as the first column.
			int firstXIdx = ((int)Math.Floor((ctmPoints[0] - pattern.Bbox[2]) / pattern.XStep));
			int firstYIdx = ((int)Math.Floor((ctmPoints[1] - pattern.Bbox[3]) / pattern.YStep));
			int lastXIdx = ((int)Math.Ceiling((ctmPoints[2] - pattern.Bbox[0]) / pattern.XStep));
			int lastYIdx = ((int)Math.Ceiling((ctmPoints[3] - pattern.Bbox[1]) / pattern.YStep));

			if (isAxisAligned)
			{
				// Integer division truncates toward zero, so a negative offset is moved down one
				// step: clip X1 5, translation 12 and step 10 give (-7) / 10 = 0, then -1.
				double translationX = Math.Round(pom.TX);
				double translationY = Math.Round(pom.TY);

				firstXIdx = (int)(clipBox.X1 - translationX) / bitmapXStep;
				if (clipBox.X1 < translationX)
					firstXIdx--;

				lastXIdx = (int)(clipBox.X2 - translationX) / bitmapXStep;
				if (clipBox.X2 <= translationX)
					lastXIdx--;

				firstYIdx = (int)(clipBox.Y1 - translationY) / bitmapYStep;
				if (clipBox.Y1 < translationY)
					firstYIdx--;

				lastYIdx = (int)(clipBox.Y2 - translationY) / bitmapYStep;
				if (clipBox.Y2 <= translationY)
					lastYIdx--;
			}

			// If the rounded start of the first tile is still right of or below the clip edge, one
			// more tile is taken before it.
			if((int)(pom.TX + firstXIdx * xstepInPixels + 0.5) > clipBox.X1)
			{
				firstXIdx--;
			}
			if ((int)(pom.TY + firstYIdx * ystepInPixels + 0.5) > clipBox.Y1)
			{
				firstYIdx--;
			}

			// Total size covers every tile column and row: indices -1 to 2 with a 10-pixel step
			// give 4 × 10 = 40.
			int fixW = (lastXIdx - firstXIdx + 1) * bitmapXStep;
			int fixH = (lastYIdx - firstYIdx + 1) * bitmapYStep;

			if (fixW <= 0 || fixH <= 0)
			{
				this.messageSet = lockID;
				return;
			}


			this.messageSet = lockID;
		}

		#endregion Tiling Pattern Operators

		#region Color Operators

		/// <summary>
		/// Begins a soft mask and moves the page matrix to the mask bounds.
		/// </summary>
		/// <param name="rect">The rect.</param>
		/// <param name="gs1">The gs1.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SplitSymbol(double[] rect, PdfRenderingGraphicsState gs1)
        {
			// Runs only when a soft mask is present; otherwise the base operator is not called
			// either.
			if(gs1.EnableSelection != null)
            {
				base.SplitSymbol(rect, gs1);
				// DisplayItem is read as an array holding the soft mask at index 0 and its box at
				// index 1.
				object[] d = this.messageSet.DisplayItem as object[];
				GraphicSoftMask gsm = d[0] as GraphicSoftMask;
				double[] bbox = d[1] as double[];
				// Corners are sorted first, so a box given as [100,0,0,50] is handled like
				// [0,0,100,50].
				var x0 =  Math.Min(bbox[0], bbox[2]); var x1 = Math.Max(bbox[0], bbox[2]);
				var y0 =  Math.Min(bbox[1], bbox[3]); var y1 = Math.Max(bbox[1], bbox[3]);

				PdfPoint p0 = new PdfPoint(x0, y0);
				PdfPoint p1 = new PdfPoint(x1, y0);
				PdfPoint p2 = new PdfPoint(x0, y1);
				PdfPoint p3 = new PdfPoint(x1, y1);

				// All four corners pass through the CTM and then the page matrix, so a rotated box
				// still gives a correct axis-aligned extent.
				p0 = this.messageSet.CTM.TransformPoint(p0);
				p1 = this.messageSet.CTM.TransformPoint(p1);
				p2 = this.messageSet.CTM.TransformPoint(p2);
				p3 = this.messageSet.CTM.TransformPoint(p3);

				p0 = pageMatrix.TransformPoint(p0);
				p1 = pageMatrix.TransformPoint(p1);
				p2 = pageMatrix.TransformPoint(p2);
				p3 = pageMatrix.TransformPoint(p3);

				var minX = Math.Min(Math.Min(p0.X, p1.X), Math.Min(p2.X, p3.X));
				var minY = Math.Min(Math.Min(p0.Y, p1.Y), Math.Min(p2.Y, p3.Y));
				var maxX = Math.Max(Math.Max(p0.X, p1.X), Math.Max(p2.X, p3.X));
				var maxY = Math.Max(Math.Max(p0.Y, p1.Y), Math.Max(p2.Y, p3.Y));

				BoundingBox bbox1 = new BoundingBox(minX, minY, maxX, maxY);
				// A box with no area leaves the page matrix and the mask bounds unchanged.
				if (bbox1.Width > 0 && bbox1.Height > 0)
				{
					gsm.Bounds = new int[] { bbox1.X1, bbox1.Y1, bbox1.X2, bbox1.Y2 };
					// A fresh matrix is edited rather than the previous instance, and the pattern
					// base follows it so patterns inside the mask use the same origin.
					pageMatrix = new PdfMatrix(pageMatrix);
					pageMatrix.TX -= bbox1.X1;
					pageMatrix.TY -= bbox1.Y1;

					patternBaseMatrix = new PdfMatrix(pageMatrix);
				}

				if (gsm.Luminosity)
				{
					if (gsm.Canvas != null)
					{
						// A transparency group without a colour space falls back to grey for the
						// backdrop colour.
						PdfColorSpace ucr = (gsm.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
						if (ucr == null)
							ucr = new PdfGrayColorSpace();

						byte[] backdrop = new byte[3];
						ucr.ConvertToRgb(gsm.BackdropColor, 0, backdrop, 0);
					}
				}
				this.messageSet = lockID;
			}
		}

		/// <summary>
		/// Ends the soft mask.
		/// </summary>
		/// <param name="gs">The gs.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CloseMenu(PdfRenderingGraphicsState gs)
		{
			// Without a soft mask, ending one does nothing, not even the base call.
			if (gs.EnableSelection != null)
			{
				base.CloseMenu(gs);
				var canvas = gs.EnableSelection.Canvas;
				this.messageSet = lockID;
			}
		}

		#endregion Color Operators



		#region Text Operators

		/// <summary>
		/// Updates the text state.
		/// </summary>
		/// <param name="gs">The gs.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ViewOutline(PdfRenderingGraphicsState gs)
		{
			// Runs the base text-state update and resets messageSet.
			base.ViewOutline(gs);
			this.messageSet = lockID;
		}


		/// <summary>
		/// These two group handlers run the base operator and reset messageSet.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ExtractQueue(double[] rect, double[] ctm, PdfRenderingGraphicsState gs, PdfTransparencyGroup group)
		{
			base.ExtractQueue(rect, ctm, gs, group);
			this.messageSet = lockID;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ListDockingPane(PdfRenderingGraphicsState gs, PdfTransparencyGroup group)
		{
			base.ListDockingPane(gs, group);
			this.messageSet = lockID;
		}

		#endregion Text Operators
		#region public utility methods
		/// <summary>
		/// Builds path text from the path's operator codes, reading numbers from Points starting at
		/// PointsStart and tracking the current point. Invariant culture keeps '.' as the decimal
		/// mark.
		/// </summary>
		internal static string ReplaceFile(GraphicPath path)
		{
			double cpX = 0, cpY = 0;
			StringBuilder sb = new StringBuilder();

			double[] cPoints = path.Points;
			int cPointsIdx = path.PointsStart;
			byte[] cOperators = path.Operators;

			// Only OperatorsCount codes from OperatorsStart are read; an unknown code writes
			// nothing and uses no points.
			for (int i = path.OperatorsStart, end = path.OperatorsStart + path.OperatorsCount; i < end; i++)
			{
				switch (cOperators[i])
				{
					// Codes 0 and 1 each use two numbers with different formats; after ops [0, 1]
					// the point index has moved by 4.
					case 0:
						sb.AppendFormat(CultureInfo.InvariantCulture, ActivityQueue.FindBitmap(29246), cPoints[cPointsIdx], cPoints[cPointsIdx + 1]);
						cpX = cPoints[cPointsIdx++];
						cpY = cPoints[cPointsIdx++];
						break;

					case 1:
						sb.AppendFormat(CultureInfo.InvariantCulture, ActivityQueue.FindBitmap(29299), cPoints[cPointsIdx], cPoints[cPointsIdx + 1]);
						cpX = cPoints[cPointsIdx++];
						cpY = cPoints[cPointsIdx++];
						break;

					// Code 2 uses six numbers, and its last pair becomes the current point.
					case 2:
						sb.AppendFormat(CultureInfo.InvariantCulture, ActivityQueue.FindBitmap(29352), cPoints[cPointsIdx], cPoints[cPointsIdx + 1], cPoints[cPointsIdx + 2],
							cPoints[cPointsIdx + 3], cPoints[cPointsIdx + 4], cPoints[cPointsIdx + 5]);
						cpX = cPoints[cPointsIdx + 4];
						cpY = cPoints[cPointsIdx + 5];
						cPointsIdx += 6;
						break;

					// Code 3 uses four numbers and is written as a six-value curve whose first
					// control point is the current point.
					case 3:
						sb.AppendFormat(CultureInfo.InvariantCulture, ActivityQueue.FindBitmap(29352), cpX, cpY, cPoints[cPointsIdx], cPoints[cPointsIdx + 1],
							cPoints[cPointsIdx + 2], cPoints[cPointsIdx + 3]);
						cpX = cPoints[cPointsIdx + 2];
						cpY = cPoints[cPointsIdx + 3];
						cPointsIdx += 4;
						break;

					// Code 4 uses four numbers and repeats its end point as the second control
					// point.
					case 4:
						sb.AppendFormat(CultureInfo.InvariantCulture, ActivityQueue.FindBitmap(29352), cPoints[cPointsIdx], cPoints[cPointsIdx + 1], cPoints[cPointsIdx + 2],
							cPoints[cPointsIdx + 3], cPoints[cPointsIdx + 2], cPoints[cPointsIdx + 3]);
						cpX = cPoints[cPointsIdx + 2];
						cpY = cPoints[cPointsIdx + 3];
						cPointsIdx += 4;
						break;

					// Code 5 appends a fixed token and uses no numbers.
					case 5:
						sb.Append(ActivityQueue.FindBitmap(29510));
						break;
				}
			}
			return sb.ToString();
		}
		#endregion public utility methods

		#region private utility methods


		/// <summary>
		/// Writes the six components in M11, M12, M21, M22, TX, TY order with invariant culture.
		/// </summary>
		private static string FormatMatrix(PdfMatrix m)
		{
			return string.Format(CultureInfo.InvariantCulture, ActivityQueue.FindBitmap(29515),
				m.M11, m.M12, m.M21, m.M22, m.TX, m.TY);
		}


		#endregion private utility methods
	}
}
