/*
 * Keeps a four-bytes-per-pixel surface in one flat array, stored row after row, with width
 * lineInstance and height parentMessage. TestTeltanex sizes and allocates the array.
 * ConvertFromRgba reorders the bytes so alpha comes first and can flatten transparency onto white.
 * CopyComponent and ReadProcessedImageLine turn rows back into red, green, blue, alpha order for
 * output.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class DeploymentEditor : PdfByteRenderingSurface
	{
		/// <summary>
		/// The two arguments are width and height, with the origin at 0, 0: (640, 480) allocates
		/// 640 * 480 * 4 = 1,228,800 bytes.
		/// </summary>
		internal DeploymentEditor(Int32 x, Int32 y) : this(0, 0, x, y)
		{

		}

		internal DeploymentEditor()
		{
			TestTeltanex(0, 0, 0, 0);
		}

		internal DeploymentEditor(Int32 x, Int32 y, Int32 width, Int32 height)
		{
			TestTeltanex(x, y, width, height);
		}

		internal override void TestTeltanex(Int32 x, Int32 y, Int32 width, Int32 height)
		{
			hasAlphaChannel = true;
			lineInstance = width;
			parentMessage = height;
			bitmap = new Byte [width * height * 4];
			channelCount = 4;
			type = PdfRenderingSurfaceType.ArgbByte;
			Bounds = new BoundingBox(x, y, x + lineInstance, y + parentMessage);
		}

		internal override void ResolveMenu(Int32 length)
		{
			childName = new PartitionStream[length];

			for(Int32 i = 0; i < length; i++)
			{
				childName[i] = new PartitionStream(this);
			}
		}

		public override void ConvertFromRgba()
		{
			Byte temp;

			// Moves the fourth byte of each pixel to the front, so R, G, B, A becomes A, R, G, B.
			for (Int32 index = 0; index < bitmap.Length; index += 4)
			{
				temp = bitmap[index + 3];
				bitmap[index + 3] = bitmap[index + 2];
				bitmap[index + 2] = bitmap[index + 1];
				bitmap[index + 1] = bitmap[index];
				bitmap[index] = temp;
			}

			if(SearchVector)
			{
				Byte pm;
				Byte r;
				Byte g;
				Byte b;

				Int32 t;

				for (Int32 index = 0; index < bitmap.Length; index += 4)
				{
					pm = bitmap[index];
					if (pm < 255)
					{
						if (pm == 0)
						{
							bitmap[index] = bitmap[index + 1] = bitmap[index + 2] = 255; bitmap[index + 3] = 255;
						}
						else
						{
							r = bitmap[index + 1]; g = bitmap[index + 2]; b = bitmap[index + 3];
							// Blends with white: each channel becomes (pm * c + (256 - pm) * 255)
							// >> 8, so pm 128 and red 0 give 32640 >> 8 = 127. Fully transparent
							// pixels become opaque white, and opaque pixels are left alone.
							t = (256 - pm) * 255;
							r = (Byte)(((pm * r) + t) >> 8);
							g = (Byte)(((pm * g) + t) >> 8);
							b = (Byte)(((pm * b) + t) >> 8);
							bitmap[index] = 255; bitmap[index + 1] = r; bitmap[index + 2] = g; bitmap[index + 3] = b;
						}
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(Int32 x, Int32 y, Int32 width, Int32 height, Boolean copyData)
		{
			DeploymentEditor result = new DeploymentEditor(x, y, width, height);
			if(copyData)
			{
				for(Int32 row = 0; row < height; ++row)
				{
					//Y_Pos of src image = y - Bounds.Y1 + row;
					//X_Pos of src image = x - Bounds.X1;

					Array.Copy(bitmap, (((y - Bounds.Y1 + row) * lineInstance) + (x - Bounds.X1)) * 4, result.bitmap, row * width * 4, width * 4);
				}
			}
			return result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(Byte r, Byte g, Byte b, Byte a)
		{
			// Writes the arguments, in the order given, into byte slots 0 to 3 of every pixel,
			// without reordering them.
			for (Int32 index = 0; index < bitmap.Length; index += 4)
			{
				bitmap[index] = r; bitmap[index + 1] = g; bitmap[index + 2] = b; bitmap[index + 3] = a;
			}
		}

		internal override void CopyComponent(System.IO.Stream stream)
		{
			Int32 index = 0;

			// One row buffer is reused, so the stream receives parentMessage writes of 4 *
			// lineInstance bytes each.
			Byte[] buffer = new Byte[4 * lineInstance];

			for (Int32 row = 0; row < parentMessage; ++row)
			{
				index = 4 * row * lineInstance;
				for (Int32 col = 0; col < lineInstance; col++)
				{
					buffer[4 * col] = bitmap[index + 1]; buffer[4 * col + 1] = bitmap[index + 2]; buffer[4 * col + 2] = bitmap[index + 3]; buffer[4 * col + 3] = bitmap[index];
					index += 4;
				}
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		internal override Boolean ReduceAssistant(Int32 width, Int32 height)
		{
			return (width * height * 4) <= bitmap.Length;
		}

		internal override void RebuildNetwork(Object bitmap)
		{
			// Throws InvalidCastException when the object is not a Byte array; width, height and
			// Bounds stay unchanged.
			this.bitmap = (Byte[])bitmap;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(Int32 y, Byte[] buffer, Int32 offset, Int32 count)
		{
			Int32 lineSize = Bounds.Width * 4;
			Buffer.BlockCopy(Bitmap, y * lineSize, buffer, offset, lineSize);

			Byte temp;
			for (Int32 index = offset; index < lineSize + offset; index += 4)
			{
				temp = buffer[index];
				buffer[index] = buffer[index + 1];
				buffer[index + 1] = buffer[index + 2];
				buffer[index + 2] = buffer[index + 3];
				buffer[index + 3] = temp;
			}
		}
	}
}
