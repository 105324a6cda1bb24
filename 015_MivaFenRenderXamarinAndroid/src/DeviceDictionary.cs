/*
 * Tracks the device position for a horizontal run of pixels, in fixed point with 8 fraction bits.
 * DeleteAction transforms the run's two ends through the matrix and builds one stepper per axis
 * over count pixels. The pixel loops read the current position with CopyAddin, then call QuotePath
 * once per pixel.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class DeviceDictionary
	{
		private const int FractionBits = 8;
		private const int FixedScale = 256;
		private MivaFen.Graphics.PdfMatrix matrix;
		private BuilderResolver xStepper;
		private BuilderResolver yStepper;
		internal DeviceDictionary(MivaFen.Graphics.PdfMatrix matrix)
		{
			this.matrix = matrix;
		}
		private DeviceDictionary(MivaFen.Graphics.PdfMatrix matrix, double x, double y, int count) : this(matrix)
		{
			this.DeleteAction(x, y, count);
		}
		internal MivaFen.Graphics.PdfMatrix OpenBitmap
		{
			get
			{
				return this.matrix;
			}
		}
		internal void DeleteAction(double x, double y, int count)
		{
			double transformedX = x;
			double transformedY = y;
			this.matrix.TransformPoint(ref transformedX, ref transformedY);
			// The value is scaled by 256 with 0.5 added before truncation; for example, 3.5
			// becomes 896, whose integer part (896 >> 8) is 3 and whose fraction byte is 128.
			int startX = (int)(transformedX * 256.0 + 0.5);
			int startY = (int)(transformedY * 256.0 + 0.5);
			// The end point is count units along x in source space, so the transformed run can
			// slant in both device axes.
			transformedX = x + count;
			transformedY = y;
			this.matrix.TransformPoint(ref transformedX, ref transformedY);
			int endX = (int)(transformedX * 256.0 + 0.5);
			int endY = (int)(transformedY * 256.0 + 0.5);
			this.xStepper = new BuilderResolver(startX, endX, count);
			this.yStepper = new BuilderResolver(startY, endY, count);
		}
		/// <summary>
		/// Restarts both steppers from their current values towards the transformed point over
		/// count steps.
		/// </summary>
		internal void InsertResource(double x, double y, int count)
		{
			this.matrix.TransformPoint(ref x, ref y);
			this.xStepper = new BuilderResolver(this.xStepper.QuotePath, (int)(x * 256.0 + 0.5), count);
			this.yStepper = new BuilderResolver(this.yStepper.QuotePath, (int)(y * 256.0 + 0.5), count);
		}
		/// <summary>
		/// Changes the given object in place and returns that same instance.
		/// </summary>
		public static DeviceDictionary QuotePath(DeviceDictionary mapping)
		{
			mapping.xStepper = BuilderResolver.CopyAddin(mapping.xStepper);
			mapping.yStepper = BuilderResolver.CopyAddin(mapping.yStepper);
			return mapping;
		}
		internal void CopyAddin(ref int x, ref int y)
		{
			x = this.xStepper.QuotePath;
			y = this.yStepper.QuotePath;
		}
	}
}
