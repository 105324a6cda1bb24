/*
 * Provides two encodings: ComponentScope, whose overrides return empty results, and
 * AssemblyInvoker, which decodes a mix of single- and double-byte codes into text. AssemblyInvoker
 * sorts each byte by range. ASCII is kept as is, certain lead bytes join the following byte into a
 * code looked up in userDataHeader, and bytes 161 to 223 are looked up in activePropStore.
 * UncheckEmulator and ExtractFile apply the same rules; the first builds glyphs and the second
 * builds a string.
 */
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.Mac;

/// <summary>
/// Every conversion is a no-op: lookups return -1, null or 0, and DetachQueue does nothing.
/// </summary>
internal class ComponentScope : PdfEncoding
{
	public ComponentScope()
	{
	}

	internal override void DetachQueue(int activeOptions, string parentFilter){
	}

	internal override int OrderProcess(char activeOptions){
		return -1;
	}

	internal override char[] CheckDomain(int activeOptions){
		return null;
	}

	internal override byte[] ClearMenu(string activeOptions){
		return null;
	}

	internal override int ClearMenu(string activeOptions, byte[] parentFilter, int messageCount){
		return 0;
	}

	internal override string AddStub(byte[] activeOptions, int parentFilter, int messageCount){
		return null;
	}
}
internal partial class AssemblyInvoker : TreeNodeAttribute
{
	/// <summary>
	/// Maps single bytes 161 to 223 to characters by offset, so 161 reads entry 0 and 223 reads
	/// entry 62.
	/// </summary>
	private int[] activePropStore;
	/// <summary>
	/// Maps two-byte codes, formed as lead * 256 + next, to characters; it is shared by all
	/// instances.
	/// </summary>
	private static Dictionary<int, int> userDataHeader;

	/// <summary>Decodes a byte string into text glyphs.</summary>
	internal override List<Content.PdfTextGlyph> UncheckEmulator(byte[] activeOptions)
	{
		List<Content.PdfTextGlyph> nAllList = new List<Content.PdfTextGlyph>();

		Content.PdfTextGlyph glyph;
		for (int
				i = 0; i < activeOptions.Length; i++)
		{
			// Codes below 128 are considered to be ASCII characters

			glyph = null;

			if (activeOptions[i] < 128)
			{
				glyph = new Content.PdfTextGlyph();
				glyph.BuildAspect = activeOptions[i];
				glyph.Text = ((char)activeOptions[i]).ToString();
			}
			// ligatures and other extended characters
			else if (activeOptions[i] >= 129 && activeOptions[i] <= 132 || // ligatures    
				activeOptions[i] >= 135 && activeOptions[i] <= 159 || // extended    
				activeOptions[i] >= 224 && activeOptions[i] <= 234) // extended
			{
				glyph = new Content.PdfTextGlyph();
				// Example: bytes 129 and 64 give code 129 * 256 + 64 = 33088, which is both the
				// glyph's code and the lookup key.
				glyph.BuildAspect = activeOptions[i] * 256 + activeOptions[i + 1];
				// Set to 2 only for glyphs built from two bytes.
				glyph.NavigateGroup = 2;
				glyph.Text = ((char)userDataHeader[glyph.BuildAspect]).ToString();

				// Skips the trailing byte, which was already consumed above.
				i++;
			}

			// non standard use of codes from 161 to 223
			else if (activeOptions[i] >= 161 && activeOptions[i] <= 223)
			{
				glyph = new Content.PdfTextGlyph();
				glyph.BuildAspect = activeOptions[i];

				glyph.Text = ((char)activePropStore[activeOptions[i] - 161]).ToString();
			}

			// Bytes in no range (128, 133, 134, 160, and 235 to 255) leave glyph null and are
			// dropped.
			if (glyph != null)
			{
				nAllList.Add(glyph);
			}
		}

		return nAllList;
	}

	/// <summary>Decodes a byte string into text.</summary>
	internal override string ExtractFile(byte[] activeOptions)
	{
		StringBuilder sb = new StringBuilder();

		for (int
				i = 0; i < activeOptions.Length; i++)
		{
			// Codes below 128 are considered to be ASCII characters
			if (activeOptions[i] < 128)
			{
				sb.Append((char)activeOptions[i]);
			}
			// ligatures and other extended characters
			else if (activeOptions[i] >= 129 && activeOptions[i] <= 132 || // ligatures
				activeOptions[i] >= 135 && activeOptions[i] <= 159 || // extended
				activeOptions[i] >= 224 && activeOptions[i] <= 234) // extended
			{
				// Uses the same two-byte rule as UncheckEmulator, but keeps only the character;
				// the loop then skips the trailing byte.
				sb.Append((char)userDataHeader[activeOptions[i] * 256 + activeOptions[i + 1]]);

				i++;
			}

			// non standard use of codes from 161 to 223
			else if (activeOptions[i] >= 161 && activeOptions[i] <= 223)
			{
				sb.Append((char)activePropStore[activeOptions[i] - 161]);
			}
		}

		// Bytes outside every range add nothing, so the text can be shorter than the input.
		return sb.ToString();
	}
}
