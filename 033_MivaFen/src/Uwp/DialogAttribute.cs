/*
 * Keeps a code-to-text map plus a per-code mark of 1 or 2 that the Sort queries read. Built from a
 * ConnectionStream, it copies all 256 byte-to-character mappings and marks each 1. Built from a
 * PackageList, it forces ClearControl to record 2 for every code. Only decoding is supported; the
 * encoding members return -1, null or 0.
 */
using System.Collections.Generic;
using MivaFen.Core.Encodings;

namespace MivaFen.Uwp
{
	internal class DialogAttribute : WindowOptions
	{
		Dictionary<int, int> managerHandle;
		Dictionary<int, string> lastReason;
		/// <summary>
		/// -1 means ClearControl stores the caller's mark; any other value replaces it.
		/// </summary>
		int idAvailable = -1;

		internal DialogAttribute()
		{
			this.lastReason = new Dictionary<int, string>();
			this.managerHandle = new Dictionary<int, int>();
		}

		internal DialogAttribute(PdfEncoding activeCategory)
			: this()
		{
			ConnectionStream pdfDifferencesEncoding = activeCategory as ConnectionStream;
			if (pdfDifferencesEncoding != null)
			{
				char[] activeCategory1 = null;
				for (int i = 0; i < 256; i++)
				{
					activeCategory1 = pdfDifferencesEncoding.BatchBuildComponent(i);
					this.lastReason[i] = new string(activeCategory1);
					this.managerHandle[i] = 1;
				}
			}
			else if (activeCategory is PackageList)
			{
				this.idAvailable = 2;
			}
		}

		internal bool ConnectAspect
		{
			// True while no code has text assigned.
			get { return this.lastReason.Count == 0; }
		}

		internal bool SortPackage(int activeCategory)
		{
			bool result = false;
			if (this.managerHandle.ContainsKey(activeCategory))
			{
				// A code marked 1 is accepted outright; any other mark also needs a text entry.
				if (this.managerHandle[activeCategory] == 1)
					result = true;
				else
					result = this.lastReason.ContainsKey(activeCategory);
			}
			return result;
		}

		internal bool SortAssembly(int activeCategory)
		{
			bool result = false;
			if (this.managerHandle.ContainsKey(activeCategory))
			{
				// Only codes explicitly marked 2 qualify; unmarked codes give false.
				if (this.managerHandle[activeCategory] == 2)
					result = true;
			}
			return result;
		}

		internal void ClearControl(int activeCategory, int nextLine)
		{
			if (this.idAvailable == -1)
				this.managerHandle[activeCategory] = nextLine;
			else
				this.managerHandle[activeCategory] = this.idAvailable;
		}

		internal override void UpdateFile(int activeCategory, string nextLine)
		{
			this.lastReason[activeCategory] = nextLine;
		}

		internal override int QuoteResource(char activeCategory)
		{
			return -1;
		}

		internal override char[] BatchBuildComponent(int activeCategory)
		{
			// A code with no entry decodes to an empty string.
			string activeCategory1 = "";
			if (this.lastReason.ContainsKey(activeCategory))
				activeCategory1 = this.lastReason[activeCategory];
	
			if (activeCategory == 0)
			{
				// Code 0 mapped to a NUL character is treated as producing no text.
				if (activeCategory1 == "\0")
					activeCategory1 = "";
			}
			// Single ligature characters expand to their letters, so U+FB01 becomes "fi" and
			// U+FB03 becomes "ffi".
			if (activeCategory1 != null && activeCategory1.Length == 1)
			{
				switch (activeCategory1[0])
				{
					case 'ﬀ':
						activeCategory1 = "ff";
						break;
					case 'ﬁ':
						activeCategory1 = "fi";
						break;
					case 'ﬂ':
						activeCategory1 = "fl";
						break;
					case 'ﬃ':
						activeCategory1 = "ffi";
						break;
					case 'ﬄ':
						activeCategory1 = "ffl";
						break;
					case 'ﬅ':
						activeCategory1 = "ft";
						break;
					case 'ﬆ':
						activeCategory1 = "st";
						break;
				}
			}

			return activeCategory1.ToCharArray();
		}

		internal override byte[] OrderPage(string activeCategory)
		{
			return null;
		}

		internal override int OrderPage(string activeCategory, byte[] nextLine, int manager)
		{
			return 0;
		}

		internal override string SearchPlugin(byte[] activeCategory, int nextLine, int manager)
		{
			return null;
		}

	}
}
