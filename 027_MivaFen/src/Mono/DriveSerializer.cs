/*
 * Implements a single-byte text encoding built from two parallel tables. The character at index i
 * of the string syncObjectDisposed pairs with byte i of the 256-entry table variableCollection.
 * Encoding looks a character up in the string and emits the paired byte. Decoding finds a byte in
 * the table and emits the paired character. HideResource replaces the character paired with a
 * given byte, and DeleteContext reports whether a string can be encoded entirely through the
 * table.
 */
using System;
using System.Linq;
using MivaFen.Core.Encodings;

namespace MivaFen.Mono
{
	internal class DriveSerializer : PdfEncoding
	{
		protected string syncObjectDisposed;
		protected byte[] variableCollection;

		internal DriveSerializer()
		{
			variableCollection = new byte[256];
		}

		internal override void HideResource(int categoryList, string parentValues)
		{
			// Array.IndexOf returns the first matching table position, so when a byte value occurs
			// more than once, only its earliest pairing is used.
			int index = Array.IndexOf(variableCollection, (byte)categoryList);
			if (index != -1)
			{
				string head = syncObjectDisposed.Substring(0, index);
				string tail = syncObjectDisposed.Substring(index + 1);
				// A replacement longer or shorter than one character shifts every later character
				// relative to its table byte.
				syncObjectDisposed = head + parentValues + tail;
			}
		}

		internal override int OrderFunction(char categoryList)
		{
			return syncObjectDisposed.IndexOf(categoryList);
		}

		internal override char[] ProcessDrive(int categoryList)
		{
			int index = Array.IndexOf(variableCollection, (byte)categoryList);
			char[] result = { syncObjectDisposed[index] };
			return result;
		}

		internal override byte[] QuoteMethod(string categoryList)
		{
			if(categoryList == null)
			{
				return null;
			}
			byte[] result = new byte[categoryList.Length];
			for(int i = 0;i < categoryList.Length;i++)
			{
				int index = syncObjectDisposed.IndexOf(categoryList[i]);
				// A character missing from the string falls back to its own code when that code
				// fits in a byte, and to a space otherwise. For example 'é' (0xE9) becomes 0xE9,
				// while U+20AC becomes 32.
				result[i] = (byte)((index < 0) ? ((categoryList[i] <= 255) ? (byte)categoryList[i] : 32): variableCollection[index]);
			}
			return result;
		}

		internal override int QuoteMethod(string categoryList, byte[] parentValues, int nodeCache)
		{
			if(string.IsNullOrEmpty(categoryList))
			{
				return 0;
			}
			// Writes no further than the space left in the buffer after the offset, and returns
			// the number of bytes written.
			int count = Math.Min(categoryList.Length, parentValues.Length - nodeCache);
			for(int i = 0;i < count;i++)
			{
				int index = syncObjectDisposed.IndexOf(categoryList[i]);
				parentValues[nodeCache + i] = (index >= 0) ? variableCollection[index] : ((categoryList[i] <= 255) ? (byte)categoryList[i] : (byte)32);
			}
			return count;
		}

		internal override string SearchView(byte[] categoryList, int parentValues, int nodeCache)
		{
			if(categoryList == null)
			{
				return null;
			}
			char[] chars = new char[nodeCache];
			for(int i = parentValues;i < parentValues + nodeCache;i++)
			{
				// Each byte is decoded through its first position in the table.
				int index = Array.IndexOf(variableCollection, categoryList[i]);
				chars[i - parentValues] = syncObjectDisposed[index];
			}
			return new string(chars);
		}

		/// <summary>
		/// A null or empty string counts as fully encodable.
		/// </summary>
		internal override bool DeleteContext(string categoryList)
		{
			if(categoryList != null)
			{
				for(int i = 0;i < categoryList.Length;i++)
				{
					if(syncObjectDisposed.IndexOf(categoryList[i]) == -1)
					{
						return false;
					}
				}
			}
			return true;
		}
	}
}
