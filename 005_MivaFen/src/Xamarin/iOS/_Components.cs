/*
 * Converts between bytes and text using two table-driven schemes. StubQueue walks a byte array
 * once. Bytes below 0x80 become the same character, chosen lead bytes plus the next byte are
 * looked up in the shared nodeHeader dictionary, and bytes 0xA1–0xDF come from filterID.
 * DeployIcon yields one glyph per decoded character, while FindQueue yields only the string.
 * ConnectionScope pairs each character of outputInitialized with the byte at the same index of
 * wrapperEnabled, and every method translates through that shared index, so both tables must be
 * filled and aligned before use.
 */
using System;

using MivaFen.Content;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.iOS
{
	partial class StubQueue : MenuItemInvoker
	{
		/// <summary>
		/// Holds one character code per byte from 0xA1 through 0xDF, indexed by byte minus 0xA1, so
		/// it needs at least 63 entries.
		/// </summary>
		int[] filterID;

		/// <summary>
		/// Maps a two-byte code, lead byte times 256 plus trail byte, to a character code, and is
		/// shared by all instances. Every pair that reaches a lookup must be present, since the
		/// dictionary indexer throws on a missing key.
		/// </summary>
		static System.Collections.Generic.Dictionary<int, int> nodeHeader;

		/// <summary>
		/// Returns one glyph per decoded character and skips bytes that match no branch; an empty
		/// array gives an empty list.
		/// </summary>
		internal override System.Collections.Generic.List<PdfTextGlyph> DeployIcon(byte[] keywordsAvailable)
		{
			var keywordsCount = new System.Collections.Generic.List<PdfTextGlyph>();

			for (int lastUserData = 0; lastUserData < keywordsAvailable.Length; lastUserData++)
			{
				PdfTextGlyph namesCount = null;

				if (keywordsAvailable[lastUserData] < 0x80)
				{
					namesCount = new PdfTextGlyph();
					namesCount.AddIcon = keywordsAvailable[lastUserData];
					namesCount.Text = ((char)keywordsAvailable[lastUserData]).ToString();
				}
				else if (lastUserData + 1 < keywordsAvailable.Length && ((keywordsAvailable[lastUserData] >= 0x81 && keywordsAvailable[lastUserData] <= 0x84) || (keywordsAvailable[lastUserData] >= 0x87 && keywordsAvailable[lastUserData] <= 0x9f) || (keywordsAvailable[lastUserData] >= 0xe0 && keywordsAvailable[lastUserData] <= 0xea)))
				{
					// Bytes 0x82 0xA0 give AddIcon 0x82*256+0xA0 = 33440 and ToggleToolbox 2,
					// which only two-byte glyphs get, and the loop index then skips the trail
					// byte.
					namesCount = new PdfTextGlyph();
					namesCount.AddIcon = keywordsAvailable[lastUserData] * 256 + keywordsAvailable[lastUserData + 1];
					namesCount.ToggleToolbox = 2;
					namesCount.Text = ((char)nodeHeader[namesCount.AddIcon]).ToString();
					lastUserData++;
				}
				else if (keywordsAvailable[lastUserData] >= 0xa1 && keywordsAvailable[lastUserData] <= 0xdf)
				{
					namesCount = new PdfTextGlyph();
					namesCount.AddIcon = keywordsAvailable[lastUserData];
					// Byte 0xA1 reads filterID[0] and 0xDF reads filterID[62].
					namesCount.Text = ((char)filterID[keywordsAvailable[lastUserData] - 0xa1]).ToString();
				}

				// Bytes 0x80, 0x85, 0x86, 0xA0 and 0xEB–0xFF, and a lead byte in last position,
				// leave namesCount null and produce nothing.
				if (namesCount != null)
					keywordsCount.Add(namesCount);
			}

			return keywordsCount;
		}

		/// <summary>
		/// Applies the same byte ranges as DeployIcon but returns only the characters, so both
		/// loops must change together.
		/// </summary>
		internal override string FindQueue(byte[] keywordsAvailable)
		{
			var keywordsCount = new System.Text.StringBuilder();

			for (int lastUserData = 0; lastUserData < keywordsAvailable.Length; lastUserData++)
			{
				if (keywordsAvailable[lastUserData] < 0x80)
				{
					keywordsCount.Append((char)keywordsAvailable[lastUserData]);
				}
				else if (lastUserData + 1 < keywordsAvailable.Length && ((keywordsAvailable[lastUserData] >= 0x81 && keywordsAvailable[lastUserData] <= 0x84) || (keywordsAvailable[lastUserData] >= 0x87 && keywordsAvailable[lastUserData] <= 0x9f) || (keywordsAvailable[lastUserData] >= 0xe0 && keywordsAvailable[lastUserData] <= 0xea)))
				{
					keywordsCount.Append((char)nodeHeader[keywordsAvailable[lastUserData] * 256 + keywordsAvailable[lastUserData + 1]]);
					lastUserData++;
				}
				else if (keywordsAvailable[lastUserData] >= 0xa1 && keywordsAvailable[lastUserData] <= 0xdf)
				{
					keywordsCount.Append((char)filterID[keywordsAvailable[lastUserData] - 0xa1]);
				}
			}
			return keywordsCount.ToString();
		}
	}

	class ConnectionScope : PdfEncoding
	{
		protected string outputInitialized;
		/// <summary>
		/// Holds the byte for each position of outputInitialized. Lookups use Array.IndexOf, so a
		/// byte that appears twice resolves to its lower index.
		/// </summary>
		protected byte[] wrapperEnabled;

		/// <summary>
		/// Only allocates the byte table; outputInitialized stays null until assigned, and any
		/// lookup needs it set.
		/// </summary>
		internal ConnectionScope()
		{
			this.wrapperEnabled = new byte[256];
		}

		/// <summary>
		/// Replaces the character paired with the given byte by the string lastUserData, and an
		/// unmapped byte changes nothing. Only a one-character replacement keeps later characters
		/// aligned with wrapperEnabled.
		/// </summary>
		internal override void EnableXmlFile(int keywordsAvailable, string lastUserData)
		{
			int namesCount = System.Array.IndexOf(this.wrapperEnabled, (byte)keywordsAvailable);
			if (namesCount != -1)
			{
				string handlerCollection = this.outputInitialized.Substring(0, namesCount);
				string propStoreHeader = this.outputInitialized.Substring(namesCount + 1);
				this.outputInitialized = handlerCollection + lastUserData + propStoreHeader;
			}
		}

		/// <summary>
		/// Returns the character's table position, or -1 when it is absent.
		/// </summary>
		internal override int PublishBitmap(char keywordsAvailable)
		{
			return this.outputInitialized.IndexOf(keywordsAvailable);
		}

		/// <summary>
		/// Returns the byte's paired character as a one-element array; the byte must be in
		/// wrapperEnabled, since -1 is not a valid string index.
		/// </summary>
		internal override char[] SortDevice(int keywordsAvailable)
		{
			int lastUserData = System.Array.IndexOf(this.wrapperEnabled, (byte)keywordsAvailable);
			return new char[] { this.outputInitialized[lastUserData] };
		}

		/// <summary>
		/// Encodes each character through its table position. An unmapped character keeps its own
		/// code when at most 255 and otherwise becomes 0x20. Null input returns null.
		/// </summary>
		internal override byte[] FormatBookmark(string keywordsAvailable)
		{
			if (keywordsAvailable == null)
				return null;

			byte[] lastUserData = new byte[keywordsAvailable.Length];

			for (int namesCount = 0; namesCount < keywordsAvailable.Length; namesCount++)
			{
				int handlerCollection = this.outputInitialized.IndexOf(keywordsAvailable[namesCount]);
				lastUserData[namesCount] = handlerCollection >= 0 ? this.wrapperEnabled[handlerCollection] : (keywordsAvailable[namesCount] <= 255 ? (byte)keywordsAvailable[namesCount] : (byte)0x20);
			}

			return lastUserData;
		}

		/// <summary>
		/// Writes into lastUserData starting at offset namesCount and returns how many bytes were
		/// written. Null or empty text writes nothing and returns 0. The count is capped by the
		/// space left in the buffer after the offset.
		/// </summary>
		internal override int FormatBookmark(string keywordsAvailable, byte[] lastUserData, int namesCount)
		{
			if (string.IsNullOrEmpty(keywordsAvailable))
				return 0;

			// With a 10-byte buffer, offset 7 and 5 characters, only min(5, 3) = 3 bytes are
			// written.
			int handlerCollection = System.Math.Min(keywordsAvailable.Length, lastUserData.Length - namesCount);
			for (int propStoreHeader = 0; propStoreHeader < handlerCollection; propStoreHeader++)
			{
				int parentData = this.outputInitialized.IndexOf(keywordsAvailable[propStoreHeader]);

				lastUserData[namesCount + propStoreHeader] = parentData >= 0 ? this.wrapperEnabled[parentData] : (keywordsAvailable[propStoreHeader] <= 255 ? (byte)keywordsAvailable[propStoreHeader] : (byte)0x20);
			}

			return handlerCollection;
		}

		/// <summary>
		/// Decodes namesCount bytes starting at lastUserData. Each byte must appear in
		/// wrapperEnabled, and its character comes from the first matching position.
		/// </summary>
		internal override string ClearTextFile(byte[] keywordsAvailable, int lastUserData, int namesCount)
		{
			if (keywordsAvailable == null)
				return null;

			char[] handlerCollection = new char[namesCount];

			for (int propStoreHeader = lastUserData; propStoreHeader < lastUserData + namesCount; propStoreHeader++)
			{
				int parentData = System.Array.IndexOf(this.wrapperEnabled, keywordsAvailable[propStoreHeader]);
				handlerCollection[propStoreHeader - lastUserData] = this.outputInitialized[parentData];
			}

			return new string(handlerCollection);
		}

		/// <summary>
		/// Returns false at the first character missing from outputInitialized; null or empty text
		/// returns true.
		/// </summary>
		internal override bool DisposeTextFile(string keywordsAvailable)
		{
			if (keywordsAvailable != null)
			{
				for (int lastUserData = 0; lastUserData < keywordsAvailable.Length; lastUserData++)
				{
					if (this.outputInitialized.IndexOf(keywordsAvailable[lastUserData]) == -1)
						return false;
				}
			}

			return true;
		}
	}
}
