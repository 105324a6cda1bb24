/*
 * Stores text as parallel per-character arrays of code point, indent value, end flag and
 * MemoryConverter entry, and cuts them into runs at flagged entries. A collection is filled either
 * from the first length items or from a slice of existing arrays. BitmapInfo turns a code point
 * array back into words.
 */
namespace MivaFen.Xamarin.Android
{
	using System;
	using System.Collections.Generic;
	using System.Text;

	internal class ControlCollection
	{
		private DialogContext context;
		private Byte[] isEnd;
		private int[] characters;
		private int[] indents;
		private MemoryConverter[] chars;
		private Boolean isWhiteSpace;

		/// <summary>
		/// Both items and groups must hold at least length entries, or the indexing and Array.Copy
		/// throw.
		/// </summary>
		internal ControlCollection(DeviceEventArgs[] items, MemoryConverter[] groups, int length)
		{
			this.context = DialogContext.rootContainer;
			indents = new int[length];
			characters = new int[length];
			isEnd = new Byte[length];
			for (int i = 0; i < indents.Length; i++)
			{
				characters[i] = items[i].SortContext;
				indents[i] = items[i].OpenReference;
				isEnd[i] = items[i].OpenTreeNode;
			}

			chars = new MemoryConverter[length];
			System.Array.Copy(groups, 0, chars, 0, length);
		}

		/// <summary>
		/// Copies count entries from each source array, starting at startIndex, into new arrays of
		/// exactly that size.
		/// </summary>
		internal ControlCollection(int[] chars, int[] indents, Byte[] isEnd, MemoryConverter[] groups, int startIndex, int count)
		{
			this.context = DialogContext.rootContainer;
			this.characters = new int[count];
			this.indents = new int[count];
			this.isEnd = new Byte[count];
			System.Array.Copy(chars, startIndex, characters, 0, count);
			System.Array.Copy(indents, startIndex, this.indents, 0, count);
			System.Array.Copy(isEnd, startIndex, this.isEnd, 0, count);
			this.chars = new MemoryConverter[count];
			System.Array.Copy(groups, startIndex, this.chars, 0, count);
		}

		internal DialogContext EnableMenu { get { return context; } set { context = value; } }
		internal Byte[] RebuildToolbar { get { return isEnd; } }
		internal int[] NavigateRegistry { get { return characters; } }
		internal int[] RemoveStream { get { return indents; } }
		internal MemoryConverter[] SplitTextFile { get { return chars; } }

		internal double AttachDatabase
		{
			get
			{
				double width = 0;
				// The width is the plain sum of each entry's NavigateRegistry value, so an empty
				// collection gives 0.
				for (int i = 0; i < chars.Length; i++) { width += chars[i].NavigateRegistry; }
				return width;
			}
		}

		internal Boolean ExtractMethod
		{
			// True only for a single-entry collection whose end flag is set, which is the shape
			// OpenReference makes for each flagged entry.
			get { return isEnd.Length == 1 && isEnd[0] != 0; }
		}

		internal Boolean OpenTreeNode { get { return isWhiteSpace; } set { isWhiteSpace = value; } }

		internal List<ControlCollection> OpenReference()
		{
			var list = new List<ControlCollection>();
			ControlCollection dim;
			int count = 0;
			int c = 0;
			// For end flags [0,0,1,0] this yields a run of entries 0–1, a single entry 2 and a run
			// holding entry 3. Here count holds the run start and c its length.
			for (int i = 0; i < indents.Length; i++)
			{
				if (isEnd[i] != 0)
				{
					if (c > 0)
					{
						dim = new ControlCollection(characters, indents, isEnd, chars, count, c);
						// Runs take over the whitespace flag, but single flagged entries do not,
						// so theirs stays false. Both kinds copy the context.
						dim.OpenTreeNode = isWhiteSpace;
						dim.context = context;
						list.Add(dim);
						c = 0;
					}
					dim = new ControlCollection(characters, indents, isEnd, chars, i, 1);
					dim.context = context;
					list.Add(dim);
				}
				else
				{
					if (c == 0) { count = i; }
					c++;
				}
			}
			if (c > 0)
			{
				dim = new ControlCollection(characters, indents, isEnd, chars, count, c);
				dim.OpenTreeNode = isWhiteSpace;
				dim.context = context;
				list.Add(dim);
			}
			return list;
		}
	}

	internal class BitmapInfo
	{
		private int[] characters;
		private DomainLayout group;

		internal BitmapInfo(int[] characters, DomainLayout group)
		{
			this.characters = characters;
			this.group = group;
		}

		internal int[] NavigateMenuItem { get { return characters; } }
		internal DomainLayout OrderMenuItem { get { return group; } }

		internal String[] QuoteSolution()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < characters.Length; i++)
			{
				sb.Append(char.ConvertFromUtf32(characters[i]));
			}

			// char.ConvertFromUtf32 throws for values that are not Unicode scalar values.
			// Splitting drops empty entries, so the code points of "ab  \nc" give "ab" and "c".
			return sb.ToString().Split(new char[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
