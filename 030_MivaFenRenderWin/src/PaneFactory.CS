using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen;
using MivaFen.Rendering.RenderingSurfaces;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Globalization;

namespace MivaFen.Render.Win
{
	internal class PaneFactory : MemoryContext
	{
		private static string[] lineJoins = new string[] { "miter", "round", "bevel" };
		private static string[] lineCaps = new string[] { "butt", "round", "square" };
		private static string[] fillRules = new string[] { "nonzero", "evenodd" };
		private byte[] tempColor;
		private Stack<int[]> stack;
		private PdfRendererSettings rendererSettings;
		private PdfVisualRectangle pageSize;
		private double viewBoxHeight;
		private double viewBoxWidth;
		private XmlTextWriter xvgWriter;
		private int idCounter;
		private PdfMatrix renderMatrixLast;
		private PdfMatrix renderMatrix;

		internal PaneFactory(XmlTextWriter writer, PdfRendererSettings rendererSettings, PdfStandardRectangle pageRectangles, int pageRotation)
		{
			this.rendererSettings = rendererSettings;
			this.xvgWriter = writer;

			if (pageRotation == 0 ||
				pageRotation == 180 ||
				pageRotation == -180)
			{
				this.viewBoxWidth = pageRectangles.Width;
				this.viewBoxHeight = pageRectangles.Height;
			}
			else
			{
				this.viewBoxWidth = pageRectangles.Height;
				this.viewBoxHeight = pageRectangles.Width;
			}

			this.renderMatrix = CalculateRenderMatrix(pageRectangles.LLX, pageRectangles.LLY, pageRectangles.URX, pageRectangles.URY, pageRotation);
			this.renderMatrixLast = new PdfMatrix(this.renderMatrix);
			this.tempColor = new byte[16 * 1024];
			this.stack = new Stack<int[]>();
			this.stack.Push(new int[1]);
			this.idCounter = 0;
			this.pageSize = new PdfVisualRectangle(0, 0, this.viewBoxWidth, this.viewBoxHeight);
		}

		internal PdfMatrix CalculateRenderMatrix(double lowerLeftX, double lowerLeftY, double upperRightX, double upperRightY, int pageRotation)
		{
			double sx = 1;
			double sy = 1;

			PdfMatrix mtx = new PdfMatrix();

			switch (pageRotation)
			{
				case 90:
				case -270:
					mtx.Rotate(90);
					mtx.Scale(sx, -sy);
					mtx.Translate(-lowerLeftX, -lowerLeftY);
					break;
				case 180:
				case -180:
					mtx.Scale(-sx, sy);
					mtx.Translate(-upperRightX, -lowerLeftY);
					break;
				case -90:
				case 270:
					mtx.Rotate(-90);
					mtx.Scale(sx, -sy);
					mtx.Translate(-upperRightX, -upperRightY);
					break;
				case 0:
					mtx.Translate(-lowerLeftX, upperRightY);
					mtx.Scale(sx, -sy);
					break;
				default:
					break;
			}

			return mtx;
		}

		internal override void SaveGraphicsState(PdfRenderingGraphicsState state)
		{
			base.SaveGraphicsState(state);
			stack.Push(new int[1]);
			renderContext = baseContext;
		}

		internal override void RestoreGraphicsState(PdfRenderingGraphicsState state)
		{
			base.RestoreGraphicsState(state);

			if (stack.Count > 0)
			{
				int[] item = this.stack.Pop();
				while (item[0] > 0)
				{
					this.xvgWriter.WriteEndElement();
					item[0]--;
				}
			}

			this.pageSize = new PdfVisualRectangle(0, 0, this.viewBoxWidth, this.viewBoxHeight);
			renderContext = baseContext;
		}

		internal override void Transform(PdfRenderingGraphicsState state)
		{
			base.Transform(state);
			renderContext = baseContext;
		}

		internal override void DrawPath(GraphicPath path, PdfRenderingGraphicsState state, bool useStroke)
		{
			if (!rendererSettings.RenderGraphics)
			{
				return;
			}
			base.DrawPath(path, state, useStroke);
			renderContext.ColorSpace.ConvertToRgb(renderContext.Color, 0, this.tempColor, 0);

			//http://www.w3.org/TR/SVGMobile12/coords.html#TransformMatrixDefined.

			PdfMatrix svgMatrix = new PdfMatrix(this.renderMatrix);
			svgMatrix.Multiply(renderContext.CTM);

			this.xvgWriter.WriteStartElement("path");

			this.xvgWriter.WriteAttributeString("d", GetSvgPath(path));

			this.xvgWriter.WriteAttributeString("fill", "none");
			this.xvgWriter.WriteAttributeString("stroke", string.Format("rgb({0},{1},{2})", this.tempColor[0], this.tempColor[1], this.tempColor[2]));
			this.xvgWriter.WriteAttributeString("stroke-opacity", string.Format(CultureInfo.InvariantCulture, "{0}", state.StrokeAlpha));

			//The default value for this property is 1.
			this.xvgWriter.WriteAttributeString("stroke-width", string.Format(CultureInfo.InvariantCulture, "{0}", state.LineWidth));

			this.xvgWriter.WriteAttributeString("stroke-linecap", PaneFactory.lineCaps[(int)state.LineCap]);
			this.xvgWriter.WriteAttributeString("stroke-linejoin", PaneFactory.lineJoins[(int)state.LineJoin]);

			if (state.DashPattern != null && state.DashPattern.Length > 0)
			{
				string str = string.Format(CultureInfo.InvariantCulture, "{0}", state.DashPattern[0]);
				int i = 1;
				while (i < state.DashPattern.Length)
				{
					str += string.Format(CultureInfo.InvariantCulture, " {0}", state.DashPattern[i]);
					i++;
				}

				//The default value for this property is "none".
				this.xvgWriter.WriteAttributeString("stroke-dasharray", str);

				//The default value for this property is "0".
				this.xvgWriter.WriteAttributeString("stroke-dashoffset", string.Format(CultureInfo.InvariantCulture, "{0}", state.DashPhase));
			}

			this.xvgWriter.WriteAttributeString("transform", GetSvgTransformMatrixString(svgMatrix));

			this.xvgWriter.WriteEndElement();
			renderContext = baseContext;
		}

		internal override void FillPath(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool autoClose)
		{
			if (!rendererSettings.RenderGraphics && !autoClose)
			{ return; }
			if (!rendererSettings.RenderText && autoClose)
			{ return; }
			base.FillPath(path, state, fillMode, autoClose);
			renderContext.ColorSpace.ConvertToRgb(renderContext.Color, 0, this.tempColor, 0);

			//http://www.w3.org/TR/SVGMobile12/coords.html#TransformMatrixDefined.

			PdfMatrix svgMatrix = new PdfMatrix(this.renderMatrix);
			svgMatrix.Multiply(renderContext.CTM);

			this.xvgWriter.WriteStartElement("path");

			this.xvgWriter.WriteAttributeString("d", GetSvgPath(path));

			//The default value for this property is black.
			this.xvgWriter.WriteAttributeString("fill", string.Format("rgb({0},{1},{2})", this.tempColor[0], this.tempColor[1], this.tempColor[2]));
			this.xvgWriter.WriteAttributeString("fill-opacity", string.Format(CultureInfo.InvariantCulture, "{0}", state.FillAlpha));

			this.xvgWriter.WriteAttributeString("fill-rule", PaneFactory.fillRules[((int)renderContext.Flags >> 1) & 1]);
			this.xvgWriter.WriteAttributeString("transform", GetSvgTransformMatrixString(svgMatrix));

			this.xvgWriter.WriteEndElement();
			renderContext = baseContext;
		}

		internal override void EoClip(GraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isTextOnly)
		{
			base.EoClip(path, state, fillMode, isTextOnly);

			PdfMatrix clipMatrix = new PdfMatrix(this.renderMatrix);
			clipMatrix.Multiply(renderContext.CTM);

			string d = GetSvgPath(path);

			if (!isTextOnly)
			{
				this.stack.Peek()[0]++;

				string clipId = "clipPath" + this.idCounter++;

				this.xvgWriter.WriteStartElement("clipPath");
				this.xvgWriter.WriteAttributeString("id", clipId);

				this.xvgWriter.WriteStartElement("path");
				this.xvgWriter.WriteAttributeString("d", d);
				this.xvgWriter.WriteAttributeString("fill-rule", PaneFactory.fillRules[((int)renderContext.Flags >> 1) & 1]);
				this.xvgWriter.WriteAttributeString("transform", GetSvgTransformMatrixString(clipMatrix));
				this.xvgWriter.WriteEndElement();

				this.xvgWriter.WriteEndElement();

				this.xvgWriter.WriteStartElement("g");

				this.xvgWriter.WriteAttributeString("clip-path", "url(#" + clipId + ")");
			}

			renderContext = baseContext;
		}

		internal override void ClipText(GraphicPath path, PdfRenderingGraphicsState state)
		{
			base.ClipText(path, state);
			this.stack.Peek()[0]++;
			renderContext = baseContext;
		}

		internal override void PaintShading(GraphicShading pattern, PdfRenderingGraphicsState state, bool hasOpacity, bool isTextOnly)
		{
			if (!rendererSettings.RenderGraphics)
			{
				return;
			}
			base.PaintShading(pattern, state, hasOpacity, isTextOnly);

			if (pattern.ColorSpace == null)
			{ return; }

			PdfMatrix renderingMatrix = new PdfMatrix(this.renderMatrix);
			renderingMatrix.Multiply(pattern.CTM);
			BoundingBox bounds = new BoundingBox((int)this.pageSize.Left, (int)this.pageSize.Top, (int)(this.pageSize.Left + this.pageSize.Width), (int)(this.pageSize.Top + this.pageSize.Height));

			byte[] bgColor = null;
			if (pattern.UseBackground)
			{
				bgColor = new byte[3];
				pattern.ColorSpace.ConvertToRgb(pattern.Background, 0, bgColor, 0);
			}

			if (pattern.Bbox[0] < pattern.Bbox[2] && pattern.Bbox[1] < pattern.Bbox[3])
			{
				double[] coords = renderingMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
				BoundingBox bbox = new BoundingBox(coords[0], coords[1], coords[2], coords[3]);

				bounds = BoundingBox.Intersect(bounds, bbox);
				if (bounds.Width == 0 || bounds.Height == 0)
				{ return; }
			}

			PdfMatrix tempMtx = PdfMatrix.TranslatedMatrix(-bounds.X1, -bounds.Y1);
			double[] newCoords = tempMtx.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
			BoundingBox tempRect = new BoundingBox(newCoords[0], newCoords[1], newCoords[2], newCoords[3]);
			PdfArgbIntRenderingSurface device = new PdfArgbIntRenderingSurface(tempRect.Width, tempRect.Height);
			tempMtx.Multiply(renderingMatrix);
			if (bgColor != null)
			{
				int argb = unchecked((int)0xff000000 | (bgColor[0] << 16) | (bgColor[1] << 8) | bgColor[2]);

				for (int i = 0; i < device.Bitmap.Length; i++)
				{
					device.Bitmap[i] = argb;
				}
			}

			int paintType = (int)pattern.CosShading.GetKeyValueAsNumber(PdfNames.ShadingType, 0);

			switch (paintType)
			{
				case 1:
					Shadings.DrawFunctionBasedShading(pattern, device, tempMtx, (int)(renderContext.Alpha * 255 + 0.5), 0);
					break;
				case 2:
					Shadings.DrawAxialShading(pattern, device, tempMtx, (int)(renderContext.Alpha * 255 + 0.5), 0);
					break;
				case 3:
					Shadings.DrawRadialShading(pattern, device, tempMtx, (int)(renderContext.Alpha * 255 + 0.5), 0);
					break;
				case 4:
					Shadings.DrawFreeFormTriangleShading(pattern, device, tempMtx, (int)(renderContext.Alpha * 255 + 0.5), 0);
					break;
				case 5:
					Shadings.DrawLatticeTriangleShading(pattern, device, tempMtx, (int)(renderContext.Alpha * 255 + 0.5), 0);
					break;
			}

			renderContext = baseContext;
		}

		internal override void PaintImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			if (!rendererSettings.RenderImages)
			{
				return;
			}
			base.PaintImage(image, state);
			PdfMatrix imgMatrix = new PdfMatrix(this.renderMatrix);
			imgMatrix.Multiply(renderContext.CTM);
			PdfStream str = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;

			renderContext = baseContext;
		}

		internal override void ImageMask(GraphicImage image, PdfRenderingGraphicsState state)
		{
			if (!rendererSettings.RenderImages)
			{
				return;
			}
			base.ImageMask(image, state);
			PdfMatrix imgMatrix = new PdfMatrix(this.renderMatrix);
			imgMatrix.Multiply(renderContext.CTM);
			renderContext.ColorSpace.ConvertToRgb(renderContext.Color, 0, this.tempColor, 0);
			PdfStream str = (image.Image as ImageRenderingSurface).VisualImage.ImageStream;
			renderContext = baseContext;
		}

		internal override void PaintTilingPattern(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			base.PaintTilingPattern(pattern, state);
			PdfMatrix patternMatrix = new PdfMatrix(pattern.Matrix);
			patternMatrix.Multiply(this.renderMatrix);
			double[] bbox = pattern.Bbox;
			double[] coords = patternMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

			coords[2] -= coords[0];
			coords[0] = 0;
			coords[3] -= coords[1];
			coords[1] = 0;

			bbox = pattern.Bbox;
			bbox = pattern.Matrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);
			bbox = this.renderMatrix.TransformRectangle(bbox[0], bbox[1], bbox[2], bbox[3]);

			PdfMatrix delta = LinearTransform(bbox, coords);
			delta.Multiply(this.renderMatrix);

			this.renderMatrix = delta;

			renderContext = baseContext;
		}

		private PdfMatrix LinearTransform(double[] src, double[] dst)
		{
			int minx = 0;
			int miny = 1;
			int maxx = 2;
			int maxy = 3;

			PdfMatrix result = new PdfMatrix();

			double factor = src[minx] - src[maxx];
			result.M11 = Math.Abs(factor) < 0.001f ? 1 : (dst[minx] - dst[maxx]) / factor;

			factor = src[miny] - src[maxy];
			result.M22 = Math.Abs(factor) < 0.001f ? 1 : (dst[miny] - dst[maxy]) / factor;

			result.TX = dst[minx] - src[minx] * result.M11;
			result.TY = dst[miny] - src[miny] * result.M22;

			result.M12 = 0;
			result.M21 = 0;

			return result;
		}

		internal override void ShowText(GraphicPattern pattern)
		{
			base.ShowText(pattern);
			renderContext = baseContext;
		}

		internal override void ShowText(GraphicPath path, PdfRenderingGraphicsState state, PdfMatrix textMatrix, bool isStroke)
		{
			if (!rendererSettings.RenderGraphics)
			{
				return;
			}
			base.ShowText(path, state, textMatrix, isStroke);
			GraphicPattern pattern = isStroke ? state.StrokePattern : state.FillPattern;

			BoundingBox clipBox = new BoundingBox((int)this.pageSize.Left, (int)this.pageSize.Top, (int)(this.pageSize.Left + this.pageSize.Width), (int)(this.pageSize.Top + this.pageSize.Height));
			if (clipBox.Width <= 0 || clipBox.Height <= 0)
			{ return; }
			PdfMatrix ctm = new PdfMatrix(this.renderMatrixLast);
			ctm.Multiply(pattern.Matrix);

			bool mirror;
			if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 &&
				 pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep)
			{
				mirror = (ctm.IsScaled()) || (ctm.Is90Rotated());
			}
			else
			{
				mirror = false;
			}

			double[] bbox = ctm.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double xWidth = bbox[2] - bbox[0];
			double yWidth = bbox[3] - bbox[1];
			int xCanvasWidth = (int)Math.Ceiling(bbox[2] - bbox[0]);
			int yCanvasWidth = (int)Math.Ceiling(bbox[3] - bbox[1]);

			if (xCanvasWidth == 0) { xCanvasWidth = 1; }
			if (yCanvasWidth == 0) { yCanvasWidth = 1; }

			PdfMatrix invert = new PdfMatrix(ctm);
			invert.Invert();
			double[] fieldBox = invert.TransformRectangle(clipBox.X1, clipBox.Y1, clipBox.X2, clipBox.Y2);

			int xi1 = (int)Math.Floor((double)(fieldBox[0] - pattern.Bbox[2]) / pattern.XStep);
			int xi2 = (int)Math.Ceiling((double)(fieldBox[2] - pattern.Bbox[0]) / pattern.XStep);
			int yi1 = (int)Math.Floor((double)(fieldBox[1] - pattern.Bbox[3]) / pattern.YStep);
			int yi2 = (int)Math.Ceiling((double)(fieldBox[3] - pattern.Bbox[1]) / pattern.YStep);

			if (mirror)
			{
				int x = (int)Math.Round(ctm.TX);
				int y = (int)Math.Round(ctm.TY);

				xi1 = (clipBox.X1 - x) / xCanvasWidth; if (clipBox.X1 < x) { xi1--; }
				xi2 = (clipBox.X2 - x) / xCanvasWidth; if (clipBox.X2 <= x) { xi2--; }
				yi1 = (clipBox.Y1 - y) / yCanvasWidth; if (clipBox.Y1 < y) { yi1--; }
				yi2 = (clipBox.Y2 - y) / yCanvasWidth; if (clipBox.Y2 <= y) { yi2--; }
			}

			if ((int)(ctm.TX + xi1 * xWidth + 0.5) > clipBox.X1)
			{
				xi1--;
			}

			if ((int)(ctm.TY + yi1 * yWidth + 0.5) > clipBox.Y1)
			{
				yi1--;
			}

			renderContext = baseContext;
		}

		internal override void ClipTilingPattern(double[] bbox, PdfRenderingGraphicsState state)
		{
			if (state.RebuildBitmap != null)
			{
				base.ClipTilingPattern(bbox, state);

				object[] obj = renderContext.DisplayItem as object[];
				GraphicSoftMask softMask = obj[0] as GraphicSoftMask;
				double[] maskBbox = obj[1] as double[];

				double minX = Math.Min(maskBbox[0], maskBbox[2]);
				double maxX = Math.Max(maskBbox[0], maskBbox[2]);
				double minY = Math.Min(maskBbox[1], maskBbox[3]);
				double maxY = Math.Max(maskBbox[1], maskBbox[3]);

				PdfPoint p0 = new PdfPoint(minX, minY);
				PdfPoint p1 = new PdfPoint(maxX, minY);
				PdfPoint p2 = new PdfPoint(minX, maxY);
				PdfPoint p3 = new PdfPoint(maxX, maxY);

				p0 = renderContext.CTM.TransformPoint(p0);
				p1 = renderContext.CTM.TransformPoint(p1);
				p2 = renderContext.CTM.TransformPoint(p2);
				p3 = renderContext.CTM.TransformPoint(p3);

				p0 = this.renderMatrix.TransformPoint(p0);
				p1 = this.renderMatrix.TransformPoint(p1);
				p2 = this.renderMatrix.TransformPoint(p2);
				p3 = this.renderMatrix.TransformPoint(p3);

				double x1 = Math.Min(Math.Min(p0.X, p1.X), Math.Min(p2.X, p3.X));
				double y1 = Math.Min(Math.Min(p0.Y, p1.Y), Math.Min(p2.Y, p3.Y));
				double x2 = Math.Max(Math.Max(p0.X, p1.X), Math.Max(p2.X, p3.X));
				double y2 = Math.Max(Math.Max(p0.Y, p1.Y), Math.Max(p2.Y, p3.Y));

				BoundingBox softMaskBounds = new BoundingBox(x1, y1, x2, y2);

				if (softMaskBounds.Width > 0 && softMaskBounds.Height > 0)
				{
					softMask.Bounds = new int[] { softMaskBounds.X1, softMaskBounds.Y1, softMaskBounds.X2, softMaskBounds.Y2 };

					renderMatrix = new PdfMatrix(renderMatrix);
					renderMatrix.TX -= softMaskBounds.X1;
					renderMatrix.TY -= softMaskBounds.Y1;
					renderMatrixLast = new PdfMatrix(renderMatrix);
				}

				if (softMask.Luminosity)
				{
					if (softMask.Canvas != null)
					{
						PdfColorSpace colorSpace = (softMask.Mask.TransparencyGroup as PdfTransparencyGroup).ColorSpace;
						if (colorSpace == null)
							colorSpace = new PdfGrayColorSpace();

						byte[] color = new byte[3];
						colorSpace.ConvertToRgb(softMask.BackdropColor, 0, color, 0);
					}
				}

				renderContext = baseContext;
			}
		}

		internal override void EndSoftMask(PdfRenderingGraphicsState state)
		{
			if (state.RebuildBitmap != null)
			{
				base.EndSoftMask(state);

				PdfRenderingSurface softMask = state.RebuildBitmap.Canvas;
				renderContext = baseContext;
			}
		}

		internal override void BeginSoftMask(PdfRenderingGraphicsState state)
		{
			base.BeginSoftMask(state);
			renderContext = baseContext;
		}

		internal override void BeginTransparencyGroupClipping(double[] bbox, double[] xform, PdfRenderingGraphicsState state, PdfTransparencyGroup tg)
		{
			base.BeginTransparencyGroupClipping(bbox, xform, state, tg);
			renderContext = baseContext;
		}

		internal override void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup tg)
		{
			base.EndTransparencyGroup(state, tg);
			renderContext = baseContext;
		}

		internal static string GetSvgPath(GraphicPath graphicPath)
		{
			double startPointX = 0;
			double startPointY = 0;

			double x0;
			double y0;
			double x1;
			double y1;
			double x2;
			double y2;

			StringBuilder path = new StringBuilder();
			for (GraphicPathItem item = graphicPath.Start; item != null; item = item.Next)
			{
				switch (item.ItemCommand)
				{
					case 1:
						x0 = item.Points[0];
						y0 = item.Points[1];

						path.AppendFormat("M{0:0.######} {1:0.######}", x0, y0);

						startPointX = x0;
						startPointY = y0;
						break;
					case 2:
						x0 = item.Points[0];
						y0 = item.Points[1];

						path.AppendFormat("L{0:0.######} {1:0.######}", x0, y0);

						startPointX = x0;
						startPointY = y0;
						break;
					case 3:
						x0 = item.Points[0];
						y0 = item.Points[1];
						x1 = item.Points[2];
						y1 = item.Points[3];
						x2 = item.Points[4];
						y2 = item.Points[5];

						path.AppendFormat("C{0:0.######} {1:0.######} {2:0.######} {3:0.######} {4:0.######} {5:0.######}", x0, y0, x1, y1, x2, y2);

						startPointX = x2;
						startPointY = y2;
						break;
					case 4:
						x0 = item.Points[0];
						y0 = item.Points[1];
						x1 = item.Points[2];
						y1 = item.Points[3];

						path.AppendFormat("C{0:0.######} {1:0.######} {2:0.######} {3:0.######} {4:0.######} {5:0.######}", startPointX, startPointY, x0, y0, x1, y1);

						startPointX = x1;
						startPointY = y1;
						break;
					case 5:
						x0 = item.Points[0];
						y0 = item.Points[1];
						x1 = item.Points[2];
						y1 = item.Points[3];

						path.AppendFormat("C{0:0.######} {1:0.######} {2:0.######} {3:0.######} {4:0.######} {5:0.######}", x0, y0, x1, y1, x1, y1);

						startPointX = x1;
						startPointY = y1;
						break;
					case 6:
						path.Append("Z");
						break;
				}
			}

			return path.ToString();
		}

		private static string GetSvgTransformMatrixString(PdfMatrix mtx)
		{
			return string.Format("matrix({0:0.######} {1:0.######} {2:0.######} {3:0.######} {4:0.######} {5:0.######})",
				mtx.M11,
				mtx.M12,
				mtx.M21,
				mtx.M22,
				mtx.TX,
				mtx.TY);
		}
	}
}
