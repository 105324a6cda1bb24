using System;
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using System.ComponentModel;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Represents an ARGB rendering surface that uses 8 bit byte components to store a color.
	/// </summary>
	internal class EmulatorTree : PdfByteRenderingSurface
	{
		/// <summary>
		/// Initializes new instance of <see cref="EmulatorTree"/> class.
		/// </summary>
		/// <param name="width">The width of the surface.</param>
		/// <param name="height">The height of the surface.</param>
		internal EmulatorTree(int width, int height)
			: this(0, 0, width, height)
		{ }

		/// <summary>
		/// Initializes new instance of <see cref="EmulatorTree"/> class.
		/// </summary>
		internal EmulatorTree()
		{
			// Zero size gives an empty buffer and empty bounds.
			UncheckCondition(0, 0, 0, 0);
		}

		/// <summary>
		/// Initializes new instance of <see cref="EmulatorTree"/> class.
		/// </summary>
		/// <param name="x">The x coordinate of the point.</param>
		/// <param name="y">The y coordinate of the point.</param>
		/// <param name="width">The width of the surface.</param>
		/// <param name="height">The height of the surface.</param>
		internal EmulatorTree(int x, int y, int width, int height)
		{
			UncheckCondition(x, y, width, height);
		}

		/// <summary>
		/// Initializes the surface with the specified parameters.
		/// </summary>
		/// <param name="x">The x coordinate of the point.</param>
		/// <param name="y">The y coordinate of the point.</param>
		/// <param name="width">The width of the surface.</param>
		/// <param name="height">The height of the surface.</param>
		internal override void UncheckCondition(int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			firstVariable = width;
			handlerToken = height;
			// Four bytes per pixel: a 100x50 surface takes 20000 bytes.
			bitmap = new byte[width * height * 4];
			channelCount = 4;
			type = PdfRenderingSurfaceType.ArgbByte;
			Bounds = new BoundingBox(x, y, x + firstVariable, y + handlerToken);
		}

		/// <summary>
		/// Sets the number of rendering strip areas (tasks for multiple asynchronous threads processing area rendering task.
		/// </summary>
		/// <param name="count">The number of rendering strip areas.</param>
		internal override void TogglePartition(int count)
		{
			EmulatorTree surface = this;
			// The array is created as StoreSite[], so only StoreSite instances can be stored in
			// it.
			PathTable[] partitions = new StoreSite[count];
			surface.filterCollection = partitions;
			for (int i = 0; i < count; i++)
				filterCollection[i] = new StoreSite(this);
		}
		/// <summary>
		/// Converts the surface data from RGBA to ARGB order.
		/// </summary>
		public override void ConvertFromRgba()
		{
			byte aux;
			// Rotates each pixel right by one byte so alpha, last in RGBA, becomes byte 0; the
			// blend below reads it there.
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				aux = bitmap[i + 3];
				bitmap[i + 3] = bitmap[i + 2];
				bitmap[i + 2] = bitmap[i + 1];
				bitmap[i + 1] = bitmap[i];
				bitmap[i] = aux;
			}
			// Flattens onto white: alpha 0 becomes opaque white, alpha 255 is left as is. Here b
			// holds the alpha byte.
			if (LoadSymbol)
				{
					byte r, g, b;
					int tmpValue;
					for (int i = 0; i < bitmap.Length; i += 4)
					{
						b = bitmap[i];

						if (b < 255)
						{
							if (b == 0)
								bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
							else
							{
								r = bitmap[i + 1];
								g = bitmap[i + 2];
								b = bitmap[i + 3];

								// Each channel becomes (a*c + (256-a)*255) >> 8, which never
								// exceeds 255. With a=128, c=0: 32640 >> 8 = 127.
								tmpValue = (256 - bitmap[i]) * 255;

								// bitmap[i] must still hold alpha here; it is set to 255 only
								// after all three channels are computed.
								r = (byte)(((bitmap[i] * r) + tmpValue) >> 8);
								g = (byte)(((bitmap[i] * g) + tmpValue) >> 8);
								b = (byte)(((bitmap[i] * b) + tmpValue) >> 8);

								bitmap[i] = 255;
								bitmap[i + 1] = r;
								bitmap[i + 2] = g;
								bitmap[i + 3] = b;
							}
						}
					}
				}
		}

		/// <summary>
		/// Creates compatible surface.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			EmulatorTree surface = new EmulatorTree(x, y, width, height);

			if (copyData)
			{
				for (int i = 0; i < height; ++i)
					Array.Copy(bitmap, (((y - Bounds.Y1 + i) * firstVariable) + (x - Bounds.X1)) * 4, surface.bitmap, i * width * 4, width * 4);
			}
			return surface;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				bitmap[i + 0] = r;
				bitmap[i + 1] = g;
				bitmap[i + 2] = b;
				bitmap[i + 3] = a;
			}
		}

		internal override void DeployRegistry(Stream stream)
		{
			int j = 0;
			byte[] bytes = new byte[4 * firstVariable];
			for (int i = 0; i < handlerToken; i++)
			{
				j = 4 * i * firstVariable;

				for (int k = 0; k < firstVariable; k++)
				{
					// Each row is written as RGBA, moving byte 0 to the end.
					bytes[4 * k] = bitmap[j + 1];
					bytes[4 * k + 1] = bitmap[j + 2];
					bytes[4 * k + 2] = bitmap[j + 3];
					bytes[4 * k + 3] = bitmap[j + 0];

					j += 4;
				}

				stream.Write(bytes, 0, bytes.Length);
			}
		}

		internal override bool ToggleDomain(int width, int height)
		{
			// True when the current buffer can be reused for the new size.
			return (width * height * 4 <= bitmap.Length);
		}

		internal override void SaveRegistry(object data)
		{
			bitmap = (byte[])data;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Copies row y and rotates each pixel left by one byte; buffer must hold offset plus
			// Width*4 bytes.
			int length = Bounds.Width * 4;
			Buffer.BlockCopy(Bitmap, y * length, buffer, offset, length);

			byte aux;
			for (int i = offset; i < length + offset; i += 4)
			{
				aux = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = aux;
			}
		}
	}
}
