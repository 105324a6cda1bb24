/*
 * Holds the settings for a pattern fill: bounding box, area, tile surface, canvas object, shading,
 * x and y step, matrix and fill color. The internal constructor leaves each of these at its
 * default value, and they are then set and read through plain properties. GetBboxClippedByPage
 * derives from the stored box a copy limited by the page size.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using System.ComponentModel;

namespace MivaFen.Rendering.Core
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GraphicPattern
	{
		double[] bbox;
		double[] area;
		PdfRenderingSurface tile;
		object canvas;
		GraphicShading shading;
		Double xStep;
		Double yStep;
		PdfMatrix matrix;
		int argbFill;

		internal GraphicPattern()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Double[] Bbox
		{
			get
			{
				return this.bbox;
			}
			set
			{
				this.bbox = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Double[] Area
		{
			get
			{
				return this.area;
			}
			set
			{
				this.area = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRenderingSurface Tile
		{
			get
			{
				return this.tile;
			}
			set
			{
				this.tile = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object Canvas
		{
			get
			{
				return this.canvas;
			}
			set
			{
				this.canvas = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public GraphicShading Shading
		{
			get
			{
				return this.shading;
			}
			set
			{
				this.shading = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Double XStep
		{
			get
			{
				return this.xStep;
			}
			set
			{
				this.xStep = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Double YStep
		{
			get
			{
				return this.yStep;
			}
			set
			{
				this.yStep = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfMatrix Matrix
		{
			get
			{
				return this.matrix;
			}
			set
			{
				this.matrix = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int ArgbFill
		{
			get
			{
				return argbFill;
			}
			set
			{
				argbFill = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] GetBboxClippedByPage(PdfStandardRectangle pageBox)
		{
			double[] bboxClippedByPageBox = new double[4];

			bboxClippedByPageBox[0] = this.bbox[0];
			bboxClippedByPageBox[1] = this.bbox[1];

            // Only the upper corner is capped, at four times the page's upper-right coordinate;
            // the lower corner is copied unchanged. Example: an upper x of 5000 on a page with URX
            // 612 becomes 2448.
            const int pageSizeFactor = 4;
			bboxClippedByPageBox[2] = this.bbox[2];

			if (bboxClippedByPageBox[2] > pageSizeFactor * pageBox.URX)
			{
				bboxClippedByPageBox[2] = pageSizeFactor * pageBox.URX;
			}

			bboxClippedByPageBox[3] = this.bbox[3];
			if (bboxClippedByPageBox[3] > pageSizeFactor * pageBox.URY)
			{
				bboxClippedByPageBox[3] = pageSizeFactor * pageBox.URY;
			}
			return bboxClippedByPageBox;
		}
	}
}
