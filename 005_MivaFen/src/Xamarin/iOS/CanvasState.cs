/*
 * Holds five values of types ProcessContext, DiskOptions, uint, double and int in a mutable
 * object. Its internal properties read and write the backing fields directly, with no validation.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class CanvasState
	{
		private ProcessContext clippingArea;

		private DiskOptions transformationMatrix;

		private uint graphicsState;

		private double color;

		private int lineWidth;

		/// <summary>
		/// Leaves each field at its type's default until a setter assigns it, so GraphicsState,
		/// Color and LineWidth start at zero.
		/// </summary>
		internal CanvasState()
		{
		}

		internal ProcessContext ClippingArea
		{
			get
			{
				return this.clippingArea;
			}
			set
			{
				this.clippingArea = value;
			}
		}

		internal DiskOptions TransformationMatrix
		{
			get
			{
				return this.transformationMatrix;
			}
			set
			{
				this.transformationMatrix = value;
			}
		}

		internal uint GraphicsState
		{
			get
			{
				return this.graphicsState;
			}
			set
			{
				this.graphicsState = value;
			}
		}

		internal double Color
		{
			get
			{
				return this.color;
			}
			set
			{
				this.color = value;
			}
		}

		internal int LineWidth
		{
			get
			{
				return this.lineWidth;
			}
			set
			{
				this.lineWidth = value;
			}
		}
	}
}
