namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Local transformation tool for rendering
	/// </summary>
	internal class ProcessFactory
	{
		#region fields

		private const int FIXED_16_8_SHIFT = 8;
		private const int FIXED_16_8_ONE = 256;

		private Graphics.PdfMatrix sampleMatrix;
		private ResourceToken pullX;
		private ResourceToken pullY;

		#endregion fields

		internal ProcessFactory(Graphics.PdfMatrix sampleMatrix)
		{
			this.sampleMatrix = sampleMatrix;
		}

		private ProcessFactory(Graphics.PdfMatrix sampleMatrix, double startX, double startY, int length) : this(sampleMatrix)
		{
			ClearBitmap(startX, startY, length);
		}

		/// <summary>
		/// Returns local transform matrix
		/// </summary>
		internal Graphics.PdfMatrix SearchTemplate
		{
			get { return sampleMatrix; }
		}

		/// <summary>
		/// Begin a row at point (startX, startY) and interpolate along X for the given number of pixels
		/// </summary>
		/// <param name="startX">Start position X</param>
		/// <param name="startY">Start position Y</param>
		/// <param name="length">Length in X direction</param>
		internal void ClearBitmap(double startX, double startY, int length)
		{
			double x0 = startX;
			double y0 = startY;

			sampleMatrix.TransformPoint(ref x0, ref y0);

			int fixed_x0 = (int)(x0 * FIXED_16_8_ONE + 0.5);
			int fixed_y0 = (int)(y0 * FIXED_16_8_ONE + 0.5);

			double x1 = startX + length;
			double y1 = startY;

			sampleMatrix.TransformPoint(ref x1, ref y1);

			int fixed_x1 = (int)(x1 * FIXED_16_8_ONE + 0.5);
			int fixed_y1 = (int)(y1 * FIXED_16_8_ONE + 0.5);

			pullX = new ResourceToken(fixed_x0, fixed_x1, length);
			pullY = new ResourceToken(fixed_y0, fixed_y1, length);
		}

		/// <summary>
		/// Continue current row
		/// </summary>
		/// <param name="offsetX">Offset X</param>
		/// <param name="offsetY">Offset Y</param>
		/// <param name="length">Length</param>
		internal void FindContext(double offsetX, double offsetY, int length)
		{
			sampleMatrix.TransformPoint(ref offsetX, ref offsetY);

			pullX = new ResourceToken(pullX.EnablePath, (int)(offsetX * FIXED_16_8_ONE + 0.5), length);
			pullY = new ResourceToken(pullY.EnablePath, (int)(offsetY * FIXED_16_8_ONE + 0.5), length);
		}

		/// <summary>
		/// Advance to the next pixel in current row
		/// </summary>
		public static ProcessFactory EnablePath(ProcessFactory filterManager)
		{
			filterManager.pullX = ResourceToken.UpdateTreeNode(filterManager.pullX);
			filterManager.pullY = ResourceToken.UpdateTreeNode(filterManager.pullY);

			return filterManager;
		}

		/// <summary>
		/// Gets current pixel position in transformed plane
		/// </summary>
		/// <param name="x">x position</param>
		/// <param name="y">y position</param>
		internal void UpdateTreeNode(ref int x, ref int y)
		{
			x = pullX.EnablePath;
			y = pullY.EnablePath;
		}
	}
}
