/*
 * Holds eight byte values given at construction and exposes each one through a read-only property,
 * plus one property computed from width, height and depth.
 */
namespace MivaFen.Wpf
{
	internal class DiskDesigner
	{
		#region Constructors

		/// <summary>
		/// Parameter order is height before width, while AllocateStub returns width and
		/// UncheckPlugin returns height, so callers must pass the arguments in this order.
		/// </summary>
		public DiskDesigner(byte height, byte width, byte depth, byte colorType, byte compression, byte filterMethod, byte interlaceMethod, byte reserved)
		{
			this.height = height;
			this.width = width;
			this.depth = depth;
			this.colorType = colorType;

			this.compression = compression;
			this.filterMethod = filterMethod;
			this.interlaceMethod = interlaceMethod;

			this.reserved = reserved;
		}

		#endregion

		#region Public Properties

		public byte AllocateStub
		{
			get
			{
				return this.width;
			}
		}

		public byte UncheckPlugin
		{
			get
			{
				return this.height;
			}
		}

		public byte QuoteMethod
		{
			get
			{
				// The product is computed as an int and then truncated to a byte, so it wraps
				// modulo 256: width 20, height 20 and depth 8 give 400 - 8 = 392, stored as 136.
				return (byte)((this.width*this.height) - this.depth);
			}
		}

		public byte AllocateProject
		{
			get
			{
				return this.depth;
			}
		}

		public byte ChangeDialog
		{
			get
			{
				return this.colorType;
			}
		}

		public byte EditRegistry
		{
			get
			{
				return this.compression;
			}
		}

		public byte FormatRegistry
		{
			get
			{
				return this.filterMethod;
			}
		}

		public byte EnablePath
		{
			get
			{
				return this.interlaceMethod;
			}
		}

		public byte CloseActivity
		{
			get
			{
				return this.reserved;
			}
		}

		#endregion

		#region Private Fields

		/// <summary>
		/// No field is written after construction, since there are no setters, so an instance never
		/// changes.
		/// </summary>
		private byte width;
		private byte height;
		private byte depth;
		private byte colorType;
		private byte compression;
		private byte filterMethod;
		private byte interlaceMethod;
		private byte reserved;

		#endregion
	}
}
