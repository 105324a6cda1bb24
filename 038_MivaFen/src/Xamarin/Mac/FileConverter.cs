/*
 * Maps character codes to replacement strings and to a per-code kind flag. The encoding-based
 * constructor either preloads all 256 codes from a VectorStream with kind 1, or forces every later
 * kind to 2 for a VectorHelper. ListSelection records kinds, NavigateConnection records strings,
 * the check methods combine both tables, and AllocateResource returns the stored string after
 * fixed substitutions.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
	internal class FileConverter : EmulatorService
	{
		private Dictionary<int, int> _charCount;
		private Dictionary<int, string> _charReplans;
		private int _customReplan = -1;

		internal FileConverter()
		{
			_charReplans = new Dictionary<int, string>();
			_charCount = new Dictionary<int, int>();
		}
		internal FileConverter(MivaFen.Core.Encodings.PdfEncoding encoding)
			: this()
		{
			VectorStream vectorStream = encoding as VectorStream;
			if (vectorStream != null)
			{
				char[] chars = null;
				for (int i = 0; i < 256; i++)
				{
					chars = vectorStream.AllocateResource(i);
					_charReplans[i] = new string(chars);
					_charCount[i] = 1;
				}

				return;
			}

			VectorHelper vectorHelper = encoding as VectorHelper;
			if (vectorHelper != null)
			{
				_customReplan = 2;

				return;
			}
		}

		internal bool OpenStream
		{
			get
			{
				// True while no replacement string is stored, as after the parameterless
				// constructor or the VectorHelper one.
				return (_charReplans.Count == 0);
			}
		}

		internal bool CheckAssistant(int code)
		{
			bool isValid = false;
			if (_charCount.ContainsKey(code))
			{
				if (_charCount[code] == 1)
				{
					isValid = true;
				}
				else
				{
					// Kinds other than 1 count only when a replacement string was also registered
					// for the code.
					isValid = _charReplans.ContainsKey(code);
				}
			}
			return isValid;
		}
		internal bool QuoteImage(int code)
		{
			bool isValid = false;
			if (_charCount.ContainsKey(code))
			{
				if (_charCount[code] == 2)
				{
					isValid = true;
				}
			}
			return isValid;
		}

		internal void ListSelection(int code, int ischType)
		{
			// With _customReplan at 2 the passed kind is ignored, so a code passed with kind 1
			// still makes QuoteImage true.
			if (_customReplan == -1)
				_charCount[code] = ischType;
			else
				_charCount[code] = _customReplan;
		}

		internal override void NavigateConnection(int code, string unicode)
		{
			_charReplans[code] = unicode;
		}
		internal override int ToggleForm(char key)
		{
			return -1;
		}
		/// <summary>
		/// Missing codes yield an empty array; a stored string that matches one of the listed
		/// values is swapped for its paired value, first match only.
		/// </summary>
		internal override char[] AllocateResource(int code)
		{
			string c = "";
			if (_charReplans.ContainsKey(code))
			{
				c = _charReplans[code];
			}

			// Code 0 alone clears one specific string before the swaps.
			if (code == 0)
			{
				if (c == FileCollection.DetachQueue(127094))
				{
					c = "";
				}
			}


			if (c == FileCollection.DetachQueue(620122))
			{
				c = FileCollection.DetachQueue(499596);
			}
			else if (c == FileCollection.DetachQueue(620125))
			{
				c = FileCollection.DetachQueue(129380);
			}
			else if (c == FileCollection.DetachQueue(620128))
			{
				c = FileCollection.DetachQueue(129385);
			}
			else if (c == FileCollection.DetachQueue(620131))
			{
				c = FileCollection.DetachQueue(499601);
			}
			else if (c == FileCollection.DetachQueue(620134))
			{
				c = FileCollection.DetachQueue(499608);
			}
			else if (c == FileCollection.DetachQueue(620137))
			{
				c = FileCollection.DetachQueue(620143);
			}
			else if (c == FileCollection.DetachQueue(620140))
			{
				c = FileCollection.DetachQueue(499615);
			}



			return c.ToCharArray();

		}

		internal override byte[] AllocateReference(string name)
		{


			return null;
		}
		internal override int AllocateReference(string name, byte[] data, int takenTo)
		{


			return 0;
		}

		internal override string EnableMemory(byte[] bytes, int hitTo, int takenTo)
		{


			return null;
		}
	}



}
