/*
 * Gives an image stream a uniform opacity through its SMask soft-mask entry. FindView reads the
 * image's Width and Height. It then either builds a new 8-bit DeviceGray mask with one byte per
 * pixel, all set to the opacity, or rewrites the decoded bytes of the existing mask. In both paths
 * the result is stored as FlateDecode, with Length updated from the new stream.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.iOS
{
	internal class MemoryOptions
	{
		public MemoryOptions()
		{
		}

		internal static void FindView(PdfCosStream previousOutput, double activeLock)
		{
			//read width and height properties
            int graybytesWidth = previousOutput.RemovePackage("Width", 0);
			int graybytesHeight = previousOutput.RemovePackage("Height", 0);

			//try find existing SMask 
			PdfCosStream maskStream = previousOutput[PdfNames.SMask] as PdfCosStream;

			if (maskStream == null)
			{
				PdfBlockStream graybytes = new PdfBlockStream();

				//allocate new byte array for gray image
				for (int i = 0; i < graybytesWidth * graybytesHeight; ++i)
				{
					// Opacity becomes a byte by rounding: 0.5 gives 255 * 0.5 + 0.5 = 128, and 1.0
					// gives 255. A missing Width or Height reads as 0, so this loop writes
					// nothing.
					graybytes.WriteByte((byte)(255.0 * activeLock + 0.5));
				}

				//create new PdfCosStream
				maskStream = new PdfCosStream();

				//must set at least following properties
				maskStream[PdfNames.Width] = new PdfCosNumber(graybytesWidth);
				maskStream[PdfNames.Height] = new PdfCosNumber(graybytesHeight);
				maskStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
				maskStream[PdfNames.Filter] = PdfNames.FlateDecode;
				maskStream[PdfNames.Subtype] = PdfNames.Image;
				maskStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                maskStream.InternalStream = Filter.RegisterAssembly(graybytes);
                maskStream[PdfNames.Length] = new PdfCosNumber(maskStream.Stream.Length);//set dictionary length

				previousOutput[PdfNames.SMask] = maskStream;

				return;
			}
			else
			{
                PdfStream graybytes = maskStream.DecodedStream;

                byte graymask = (byte)(255.0 * activeLock + 0.5);

				// Nonzero bytes get the new value, while zero bytes are only read past, so pixels
				// the old mask hid stay hidden.
				for (int i = 0; i < graybytes.Length; ++i)
				{
					int gray = graybytes.Peek();

					if (gray != 0)
					{
                        graybytes.WriteByte(graymask);
					}
					else
					{
						graybytes.ReadByte();
					}
				}

                maskStream.InternalStream = Filter.RegisterAssembly(graybytes);
                maskStream[PdfNames.Filter] = PdfNames.FlateDecode;
                // The old decode parameters described the previous encoding and would not fit the
                // re-encoded data.
                maskStream[PdfNames.DecodeParms] = null;
                maskStream[PdfNames.Length] = new PdfCosNumber(maskStream.Stream.Length);//set dictionary length
			}
		}
	}
}
