/*
 * Decodes a mixed one- and two-byte text encoding into glyphs or a string. Bytes below 128 map to
 * themselves, and bytes 161 to 223 map through syncObjectSet. Lead bytes in 129 to 132, 135 to 159
 * and 224 to 234 combine with the following byte into a code that is looked up in handlerInstance.
 */
using System.Text;

using System.Collections.Generic;



using MivaFen.Content;



namespace MivaFen.Mono
{
	internal partial class ReferenceResolver : StoreToken
	{

		int[] syncObjectSet;



		static Dictionary<int, int> handlerInstance;



		internal override List<PdfTextGlyph> ReduceEditor(byte[] activeUserData)

		{
			List<PdfTextGlyph> list = new List<PdfTextGlyph>();



			PdfTextGlyph pdfTextGlyph;

			for (int i = 0; i < activeUserData.Length; ++i)

			{
				pdfTextGlyph = null;



				// Bytes outside every listed range, such as 128 or 160, produce no glyph and are
				// skipped.
				if (activeUserData[i] < 128)

				{
					pdfTextGlyph = new PdfTextGlyph();

					pdfTextGlyph.ClearBitmap = activeUserData[i];

					pdfTextGlyph.Text = ((char)(activeUserData[i])).ToString();

				}

				else if (activeUserData[i] >= 129 && activeUserData[i] <= 132 || activeUserData[i] >= 135 && activeUserData[i] <= 159 || activeUserData[i] >= 224 && activeUserData[i] <= 234)

				{
					pdfTextGlyph = new PdfTextGlyph();

					// The code is lead*256+trail; for example, bytes 136 and 159 give 34975. The
					// ++i below consumes the trail byte.
					pdfTextGlyph.ClearBitmap = activeUserData[i] * 256 + activeUserData[i + 1];

					pdfTextGlyph.EnablePath = 2;

					pdfTextGlyph.Text = ((char)(handlerInstance[pdfTextGlyph.ClearBitmap])).ToString();

					++i;

				}

				else if (activeUserData[i] >= 161 && activeUserData[i] <= 223)

				{
					pdfTextGlyph = new PdfTextGlyph();

					pdfTextGlyph.ClearBitmap = activeUserData[i];

					// Byte 161 reads syncObjectSet[0], and byte 223 reads index 62.
					pdfTextGlyph.Text = ((char)(syncObjectSet[activeUserData[i] - 161])).ToString();

				}



				if (pdfTextGlyph != null)

					list.Add(pdfTextGlyph);

			}



			return list;

		}



		internal override string FreeStore(byte[] activeUserData)

		{
			StringBuilder stringBuilder = new StringBuilder();



			for (int i = 0; i < activeUserData.Length; ++i)

			{
				// Follows the same byte ranges as ReduceEditor but returns only the text.
				if (activeUserData[i] < 128)

					stringBuilder.Append((char)(activeUserData[i]));

				else if (activeUserData[i] >= 129 && activeUserData[i] <= 132 || activeUserData[i] >= 135 && activeUserData[i] <= 159 || activeUserData[i] >= 224 && activeUserData[i] <= 234)

				{
					stringBuilder.Append((char)(handlerInstance[activeUserData[i] * 256 + activeUserData[i + 1]]));

					++i;

				}

				else if (activeUserData[i] >= 161 && activeUserData[i] <= 223)

					stringBuilder.Append((char)(syncObjectSet[activeUserData[i] - 161]));

			}



			return stringBuilder.ToString();

		}

	}

}
