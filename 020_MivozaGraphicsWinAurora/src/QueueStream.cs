/*
 * Loads a byte table once, in the static constructor, from a resource embedded in the running
 * assembly, and decodes strings out of it on demand. RebuildEmulator reads a length prefix of one,
 * two or four bytes at a given offset. It then turns that many following bytes into a UTF-16
 * string and interns it.
 */
using System;
using System.Text;

using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class QueueStream
	{
		// STATIC CONSTANTS
		internal static readonly Byte[] previousMessage;

		static QueueStream()
		{
			if(previousMessage == null)
			{
				String manifestNameBase64 = @"WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
				Byte[] manifestNameArray = Convert.FromBase64String(manifestNameBase64);
				String manifestName = Encoding.UTF8.GetString(manifestNameArray, 0, manifestNameArray.Length);
				
				// The stream is null if no resource has this name; it goes to
				// DiskFactory.QuoteRegistry unchecked.
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(manifestName);
				previousMessage = DiskFactory.QuoteRegistry(97L, manifestResourceStream);
			}
		}

		internal static String RebuildEmulator(Int32 previousMessage)
		{
			Int32 length = 0;

			// A clear top bit marks a one-byte prefix for lengths 0 to 127; for example, 0x05
			// gives 5.
			if((QueueStream.previousMessage[previousMessage] & 0x80) == 0)
			{
				length = QueueStream.previousMessage[previousMessage]; previousMessage += 1;
			}
			else if((QueueStream.previousMessage[previousMessage] & 0x40) == 0)
			{
				// Top bits 10 mark a two-byte big-endian prefix; for example, 0x81 0x02 gives 1 <<
				// 8 | 2 = 258.
				length = (QueueStream.previousMessage[previousMessage] & ~0x80) << 8; //bits [0..6] of byte 0		
				length |= QueueStream.previousMessage[previousMessage + 1]; //bits [0..7] of byte 1

				previousMessage += 2;
			}
			else
			{
				// Top bits 11 mark a four-byte prefix carrying a 30-bit length.
				length = (QueueStream.previousMessage[previousMessage] & ~0xC0) << 24; //bits [0..5] of byte 0
				length |= QueueStream.previousMessage[previousMessage + 1] << 16; //bits [0..7] of byte 1
				length |= QueueStream.previousMessage[previousMessage + 2] << 8; //bits [0..7] of byte 2
				length |= QueueStream.previousMessage[previousMessage + 3] << 0; //bits [0..7] of byte 3

				previousMessage += 4;
			}

			if(length < 1) { return string.Empty; } //string is null or empty

			// The length counts bytes, so it yields length/2 characters; interning shares one
			// instance for equal text.
			String sideEffect = Encoding.Unicode.GetString(QueueStream.previousMessage, previousMessage, length); return string.Intern(sideEffect);
		}
	}
}
