using System.Linq;

using MivaFen.Rendering.Core;
using MivaFen.Content;

namespace SeldaZo
{
	/// <summary>
	/// Base class for drawing an image into a run of destination pixels.
	/// The sampling position in the image is stepped in fixed point
	/// for each destination pixel.
	/// </summary>
	internal class ResourceInvoker
	{
		/// <summary>
		/// 256 is one pixel in 8.8 fixed point, 8 is the number of fraction bits, and 255 masks the
		/// fraction.
		/// </summary>
		protected const int shift = 256;
		protected const int shift5 = 8;
		protected const int reliability = 255;

		// steps through the sampling positions
		protected PageSerializer incrLine;

		// the source texture
		protected PdfVisualImage  nodeCollection;

		protected int ubase;
		protected int vbase;

		// half pixel offsets added to the destination position
		protected double umul;
		protected double vmul;

		// sample bitmap bytes per pixel
		protected int sampleSize;

		// the opacity of the source texture
		protected byte opacity;

		internal ResourceInvoker(PdfVisualImage image, PageSerializer genPt, byte ipoints)
		{
			this.nodeCollection = image;
			this.incrLine = genPt;
			this.opacity = ipoints;
			// Adding half a pixel samples the destination at pixel centres.
			this.umul = this.vmul = 0.5;

			// 128 is half a pixel in 8.8. Subtracting it measures the bilinear fractions from
			// texel centres.
			this.ubase = this.vbase = 128;
		}

		/// <summary>
		/// Gets or sets the object that steps through the sampling positions.
		/// </summary>
		internal PageSerializer IncreaseMenuItem
		{
			get { return this.incrLine; }
			set { this.incrLine = value; }
		}

		/// <summary>
		/// Get the source image.
		/// </summary>
		internal PdfVisualImage ReplaceIcon
		{
			get { return this.nodeCollection; }
		}


		internal virtual void CheckComponent()
		{
		}

		/// <summary>
		/// Filter a run of pixels.
		/// </summary>
		/// <param name="dstBuf">The destination bitmap.</param>
		/// <param name="index">The index inside the data array of the destination bitmap.</param>
		/// <param name="dx">The x coordinate of the first pixel.</param>
		/// <param name="dy">The y coordinate of the first pixel.</param>
		/// <param name="count">The number of pixels to write.</param>
		internal virtual void FormatDirectory(int[] dstBuf, int index, int dx, int dy, int count)
		{
		}
	}


	/// <summary>
	/// This class resamples a texture using bilinear interpolation.
	/// </summary>
	internal class OutlineOptions : ResourceInvoker
	{
		internal OutlineOptions(PdfVisualImage image, PageSerializer genPt, byte ipoints)
			: base(image, genPt, ipoints)
		{
			// Three bytes per pixel are read with no alpha. The output alpha comes from opacity
			// alone.
			this.sampleSize = 3;
		}

		/// <summary>
		/// Filter a run of pixels.
		/// </summary>
		/// <param name="dstBuf">The destination bitmap.</param>
		/// <param name="index">The index inside the data array of the destination bitmap.</param>
		/// <param name="dx">The x coordinate of the first pixel.</param>
		/// <param name="dy">The y coordinate of the first pixel.</param>
		/// <param name="count">The number of pixels to write.</param>
		internal override void FormatDirectory(int[] dstBuf, int index, int dx, int dy, int count)
		{
			incrLine.IncreaseIcon(dx + umul, dy + vmul, count);
			var data = (nodeCollection.ImageStream as PdfImageStream).Strips[0];
			int w = nodeCollection.Width;
			int h = nodeCollection.Height;
			int[] pixel = new int[3];
			do
			{
				int ind;
				int ui, vi;
				int idu, idv;
				int tmp;

				int ux = 0;
				int uy = 0;
				incrLine.ExtractControl(ref ux, ref uy);

				ux -= ubase;
				uy -= vbase;

				// The arithmetic shift floors, so a position just left of the image gives -1,
				// which is clamped to 0.
				ui = ux >> 8;
				vi = uy >> 8;

				// The four weights always add up to 65536, and 0x8000 rounds the final >> 16. For
				// example, with both fractions at 128, each texel gets 16384, which averages the
				// four. A channel cannot exceed 255 after the shift.
				pixel[0] = pixel[1] = pixel[2] = 0x8000;

				idu = ux & 0xff;
				idv = uy & 0xff;

				// Clamping makes border texels repeat outside the image.
				if (ui < 0) ui = 0;
				if (ui >= w) ui = (int)w - 1;
				if (vi < 0) vi = 0;
				if (vi >= h) vi = (int)h - 1;

				// Rows are flipped bottom-up, and each row is taken as exactly w * 3 bytes with no
				// padding.
				ind = (((int)nodeCollection.Height - vi - 1) * (int)w + ui) * this.sampleSize;
				tmp = (shift - idu) * (shift - idv);
				pixel[0] += tmp * data[ind++];
				pixel[1] += tmp * data[ind++];
				pixel[2] += tmp * data[ind];

				ui = (ux >> 8) + 1; if (ui < 0) ui = 0; if (ui >= w) ui = (int)w - 1;
				ind = (((int)nodeCollection.Height - vi - 1) * (int)w + ui) * this.sampleSize;
				tmp = idu * (shift - idv);
				pixel[0] += tmp * data[ind++];
				pixel[1] += tmp * data[ind++];
				pixel[2] += tmp * data[ind];

				ui = ux >> 8; if (ui < 0) ui = 0; if (ui >= w) ui = (int)w - 1;
				vi = (uy >> 8) + 1; if (vi < 0) vi = 0; if (vi >= h) vi = (int)h - 1;
				if (vi >= h) vi = (int)h - 1;
				ind = (((int)nodeCollection.Height - vi - 1) * (int)w + ui) * this.sampleSize;
				tmp = (shift - idu) * idv;
				pixel[0] += tmp * data[ind++];
				pixel[1] += tmp * data[ind++];
				pixel[2] += tmp * data[ind];

				ui = (ux >> 8) + 1; if (ui < 0) ui = 0; if (ui >= w) ui = (int)w - 1;
				ind = (((int)nodeCollection.Height - vi - 1) * (int)w + ui) * this.sampleSize;
				tmp = idu * idv;
				pixel[0] += tmp * data[ind++];
				pixel[1] += tmp * data[ind++];
				pixel[2] += tmp * data[ind];

				dstBuf[index] =
					(opacity << 24) +				// A
					((pixel[0] >> 16) << 16) +		// R
					((pixel[1] >> 16) << 8) +		// G
					((pixel[2] >> 16));				// B

				index++;
				// This updates the same object in place; the assignment keeps the same reference.
				incrLine = PageSerializer.SaveDomain(incrLine);
			}
			while (--count > 0);
		}
	}

	/// <summary>
	/// This class steps a (u,v) position through device space in
	/// fixed point with 8 fraction bits.  Each step moves one unit
	/// along u in span space, mapped to device space by the span
	/// transform.
	/// </summary>
	internal class PageSerializer
	{
		private const int shift = 8;
		private const int shift4 = 256;
		// the span transform
		private PdfMatrix spanTrans;
		// fixed point coordinates
		private DiskStack uf;
		private DiskStack vf;

		internal PageSerializer(PdfMatrix spanTrans)
		{
			this.spanTrans = spanTrans;
		}

		private PageSerializer(PdfMatrix spanTrans, double u, double v, int reliability)
			: this(spanTrans)
		{
			IncreaseIcon(u, v, reliability);
		}

		/// <summary>
		/// Get the span transform.
		/// </summary>
		internal PdfMatrix UpdateComponent
		{
			get { return spanTrans; }
		}

		/// <summary>
		/// Start stepping at (u, v); the given number of steps covers
		/// that many units along u.
		/// </summary>
		internal void IncreaseIcon(double u, double v, int reliability)
		{
			double deviceX = u;
			double deviceY = v;
			this.spanTrans.TransformPoint(ref deviceX, ref deviceY);
			// Converts to 8.8 fixed point. For example, 10.3 gives 2636.8 + 0.5, which is cast to
			// 2637.
			int deviceMinX = (int)(deviceX * shift4 + 0.5);
			int deviceMinY = (int)(deviceY * shift4 + 0.5);

			// The end point lies reliability units along u at the same v. Both device axes are
			// stepped, so a rotated or sheared span moves x and y together.
			deviceX = u + reliability;
			deviceY = v;
			this.spanTrans.TransformPoint(ref deviceX, ref deviceY);
			int deviceMaxX = (int)(deviceX * shift4 + 0.5);
			int deviceMaxY = (int)(deviceY * shift4 + 0.5);
			// Example: with an identity transform, u = 0 and reliability = 4, the x stepper goes
			// from 0 to 1024, 256 per step. A count of zero or less is stepped as one.
			this.uf = new DiskStack(deviceMinX, deviceMaxX, reliability);
			this.vf = new DiskStack(deviceMinY, deviceMaxY, reliability);
		}

		/// <summary>
		/// Continue stepping from the current position towards (u, v)
		/// in the given number of steps.
		/// </summary>
		internal void TestSelection(double u, double v, int reliability)
		{
			this.spanTrans.TransformPoint(ref u, ref v);
			// Continues from the current device value instead of recomputing the start.
			this.uf = new DiskStack(this.uf.SaveDomain, (int)(u * shift4 + 0.5), reliability);
			this.vf = new DiskStack(this.vf.SaveDomain, (int)(v * shift4 + 0.5), reliability);
		}

		/// <summary>
		/// Advance the position by one step.
		/// </summary>
		/// <param name="uv">The position to advance.</param>
		/// <returns>the same object.</returns>
		public static PageSerializer SaveDomain(PageSerializer uv)
		{
			// DiskStack is a class, so both steppers are changed in place.
			uv.uf = DiskStack.ExtractControl(uv.uf);
			uv.vf = DiskStack.ExtractControl(uv.vf);

			return uv;
		}

		/// <summary>
		/// Get the current fixed point position.
		/// </summary>
		/// <param name="u">the current u position.</param>
		/// <param name="v">the current v position.</param>
		internal void ExtractControl(ref int u, ref int v)
		{
			u = this.uf.SaveDomain;
			v = this.vf.SaveDomain;
		}
	}
}
