using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Wpf
{
/// <summary>  
    /// Pfb file parser  
    /// Segment Type  
    /// 0x80 0x01     ---- Is a PFB text section   
    /// 0x80 0x02     ---- Is a PFB section containing binary data   
    /// 0x80 0x01     ---- Is a PFB text section  
    /// </summary>  
    internal class DatabaseEditor
    {
		/// <summary>  
		/// Reads the three segments of a PFB stream.  
		/// </summary>  
		internal static PdfBlockStream QuoteAction(Stream stream, out int[] segements)
		{
			// The file length is cast to int, so streams of 2 GB or more are not supported. The
			// stream must be seekable and positioned at offset 0.
			int fileLen = (int)stream.Length;
			int size = 0;
			byte[] bytes;
			PdfBlockStream data = new PdfBlockStream();
			// segements receives the length field from each of the three headers.
			segements = new int[3];
			// Aceptable PFB Files may only contain these three segment types, in this order the given number of times  
			byte[] secondByte = {
									1,2,1
								};
			for (int i = 0; i < 3; i++)
			{
				// Read off the first byte - should be 128  
				if (stream.ReadByte() != 128) { throw new Exception(FunctionContext.SearchEditor(74440) + i + FunctionContext.SearchEditor(74457)); }

				// Read off the second byte - is the archtype  
				if (stream.ReadByte() != secondByte[i]) { throw new Exception(FunctionContext.SearchEditor(74440) + i + FunctionContext.SearchEditor(74530)); }

				// Create and populate an int32 from the next four bytes, the length of the segment  
				size = stream.ReadByte();
				// The length is stored little-endian; the bytes 0x10 0x27 0x00 0x00 give 10000. A
				// ReadByte that returns -1 at end of stream corrupts the sum, and the range check
				// below catches it.
				size += stream.ReadByte() << 8;
				size += stream.ReadByte() << 16;
				size += stream.ReadByte() << 24;
				segements[i] = size;

				//The size of the third segment (i == 2) is taken as
				//the total length minus the lengths of the first two segments
				//minus the six header bytes of each of the three segments (6 x 3)
                int accSize = size;
                if( i == 2 )
                {
                    // The third segment's header length is ignored. With a file of 1018 bytes and
                    // segments of 100 and 900, accSize is 1018 - 18 - 100 - 900 = 0.
                    accSize = fileLen - 18 - segements[0] - segements[1]; 
                }

				// The segment has to fit into the rest of the stream
				if (accSize < 0 || accSize > fileLen - stream.Position)
				{
					throw new EndOfStreamException();
				}

				// Create a buffer of the size of the segment  
				bytes = new byte[accSize];

				// Read in the exact amount of bytes  
                stream.Read(bytes, 0, bytes.Length);

                // All three segment bodies are concatenated into one stream without their headers.
                data.Write(bytes, 0, accSize);
			}
			return data;
		}
    }
}
