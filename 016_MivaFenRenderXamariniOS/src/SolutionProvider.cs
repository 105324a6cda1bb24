/*
 * Keeps an ordered list of TextFileTree entries and prunes its tail with TestPage checks between
 * neighbours. CheckClient and AttachDevice grow or overwrite the tail, and LoadConfig trims it.
 */
using System.Collections.Generic;
using MivaFen.Functions;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class SolutionProvider
	{
		internal List<TextFileTree> wrapperHeader;

		internal SolutionProvider()
		{
			wrapperHeader = new List<TextFileTree>();
		}

		internal void CheckClient(TextFileTree wrapperHeader)
		{
			int count = this.wrapperHeader.Count;

			if (count > 1)
			{
				if (!this.wrapperHeader[count - 2].TestPage(this.wrapperHeader[count - 1]))
				{
					this.wrapperHeader.RemoveAt(count - 1);
				}
			}

			this.wrapperHeader.Add(wrapperHeader);
		}

		internal void AttachDevice(TextFileTree wrapperHeader)
		{
			if (this.wrapperHeader.Count > 0)
			{
				this.wrapperHeader[this.wrapperHeader.Count - 1] = wrapperHeader;
			}

			else
			{
				this.wrapperHeader.Add(wrapperHeader);
			}
		}

		internal void LoadConfig(bool wrapperHeader)
		{
			int count = this.wrapperHeader.Count;

			while (count > 1)
			{
				if (this.wrapperHeader[count - 2].TestPage(this.wrapperHeader[count - 1]))
				{
					break;
				}

				// Removing the last entry and writing it over the new last one drops the
				// second-to-last entry; for A,B,C with B failing against C, the list becomes A,C.
				TextFileTree p = this.wrapperHeader[count - 1];
				this.wrapperHeader.RemoveAt(count - 1);
				count = this.wrapperHeader.Count;
				this.wrapperHeader[count - 1] = p;
			}

			// With the flag set, trailing entries are removed until the last one passes TestPage
			// against the first or only one entry remains.
			if (wrapperHeader)
			{
				while (count > 1)
				{
					if (this.wrapperHeader[count - 1].TestPage(this.wrapperHeader[0]))
					{
						break;
					}

					this.wrapperHeader.RemoveAt(count - 1);
					count = this.wrapperHeader.Count;
				}
			}
		}
	}
}
