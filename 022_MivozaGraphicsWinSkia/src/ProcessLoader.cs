using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Win.Skia
{
	/// <summary> Holds the string table loaded from the embedded resource
	/// and returns its entries by offset. </summary>
	internal class ProcessLoader
	{
		/// <summary>
		/// Decoded table bytes, filled once by the static constructor and shared by all lookups.
		/// </summary>
		internal static readonly byte[] outputToken;

		static ProcessLoader()
		{
			if (outputToken == null)
			{
				// The resource name is stored Base64 encoded and turned into UTF-8 text before the
				// lookup.
				string streamLoader = "WGZpbml1bS5HcmFwaGljcy5XaW4uU2tpYSQ=";
				byte[] arrayToReplace = Convert.FromBase64String(streamLoader);
				streamLoader = System.Text.Encoding.UTF8.GetString(arrayToReplace, 0, arrayToReplace.Length);

				Stream stringBuilder = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(streamLoader);

				outputToken = PathFactory.SavePane(97, stringBuilder);
			}
		}

		public ProcessLoader()
		{
		}

		/// <summary> Returns the string stored at the given offset of the table.
		/// Returns an empty string if the stored length is not positive. </summary>
		/// <param name="outputToken"> 
		/// offset of the desired entry
		/// </param>
		/// <returns> Entry requested or empty string. </returns>
		internal static string AttachClient(int outputToken)
		{
			// The first byte's top bits give the prefix size: 0xxxxxxx is one byte (0 to 127),
			// 10xxxxxx is two bytes with 14 bits (0x81 0x02 gives 258), 11xxxxxx is four bytes
			// with 30 bits.
			int bytesPerRet = 0;
			// Determine the length prefix of the entry
			if ((ProcessLoader.outputToken[outputToken] & 0x80) == 0)
			{
				bytesPerRet = ProcessLoader.outputToken[outputToken];
				outputToken++;
			}
			else if ((ProcessLoader.outputToken[outputToken] & 0x40) == 0)
			{
				bytesPerRet = (ProcessLoader.outputToken[outputToken] & 0x7f) << 8;
				bytesPerRet |= ProcessLoader.outputToken[outputToken + 1];
				outputToken += 2;
			}
			else
			{
				bytesPerRet = (ProcessLoader.outputToken[outputToken] & 0x3f) << 24;
				bytesPerRet |= ProcessLoader.outputToken[outputToken + 1] << 16;
				bytesPerRet |= ProcessLoader.outputToken[outputToken + 2] << 8;
				bytesPerRet |= ProcessLoader.outputToken[outputToken + 3];
				outputToken += 4;
			}

			// A zero length yields an empty string rather than an empty read.
			if (bytesPerRet < 1)
			{
				return(string.Empty);
			}

			// Convert the entry bytes to a string
			string stringBuilder = System.Text.Encoding.Unicode.GetString(ProcessLoader.outputToken, outputToken, bytesPerRet);
			// Interning makes repeated lookups of one entry return the same shared instance.
			stringBuilder = string.Intern(stringBuilder);
			return(stringBuilder);
		}
	}
}
