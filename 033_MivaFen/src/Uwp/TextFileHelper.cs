/*
 * Pairs a code point array with the NetworkList that DatabaseInvoker built for it. SaveIcon
 * rebuilds the text and splits it on spaces and newlines, dropping empty pieces, so the code
 * points of "ab  c" followed by a newline give ab and c.
 */
using System;
using System.Text;

namespace MivaFen.Uwp
{
	internal class TextFileHelper
	{
		private int[] activeCategory;
		private NetworkList nextLine;

		internal TextFileHelper(int[] activeCategory, NetworkList nextLine)
		{
			this.activeCategory = activeCategory;
			this.nextLine = nextLine;
		}

		internal int[] IncreaseFunction
		{
			get
			{
				return this.activeCategory;
			}
		}

		internal NetworkList DisconnectProject
		{
			get
			{
				return this.nextLine;
			}
		}

		internal string[] SaveIcon()
		{
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < this.activeCategory.Length; i++)
			{
				// char.ConvertFromUtf32 throws on surrogate or out-of-range values.
				stringBuilder.Append(char.ConvertFromUtf32(this.activeCategory[i]));
			}
			return stringBuilder.ToString().Split(new char[]
			{
				' ',
				'\n'
			}, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
