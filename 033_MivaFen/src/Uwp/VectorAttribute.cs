/*
 * Reads a table of two ushorts, a count and that many ConditionToken records, then answers lookups
 * over them. TestServer takes a ushort value and finds the first ConditionToken whose
 * CloneConnection..JoinClient range contains it. Within that record it finds the first CommandList
 * whose InsertServer..UpdateStore range contains the value. It returns an offset and a ushort
 * taken from that entry's ResourceCollection.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	internal class VectorAttribute : OtfTable
	{
		private ushort activeCategory;

		private ushort nextLine;

		private ConditionToken[] previousLine;
		
		internal VectorAttribute()
		{
			this.tag = 0x43424C43; // "CBLC"
		}

		internal static VectorAttribute Join(Stream activeCategory, uint nextLine)
		{
			long a = activeCategory.Position;
			VectorAttribute b = new VectorAttribute();

			if (nextLine > 0)
			{
				b.IsValid = (a + nextLine) <= activeCategory.Length;
			}
			
			b.activeCategory = OtfTable.SortTemplate(activeCategory, ref b.isValid);
			b.nextLine = OtfTable.SortTemplate(activeCategory, ref b.isValid);
			
			uint c = OtfTable.ReduceOptions(activeCategory, ref b.isValid);//count

			// A count larger than the number of bytes left cannot fit, so the table is marked
			// invalid and no records are read.
			if (c > activeCategory.Length - activeCategory.Position)
			{
				b.isValid = false;
				c = 0;
			}

			b.previousLine = new ConditionToken[c];

			for (int i = 0; i < c; i++)
			{
				// The table's start position a is passed to each record as its base, so offsets
				// inside the records are resolved from the start of this table.
				b.previousLine[i] = ConditionToken.Join(activeCategory, 0, (uint)a);
			}

			return b;
		}

		/// <summary>
		/// If no range matches, both outputs stay 0. If a ConditionToken's range matches but none
		/// of its entries do, the search goes on to later records.
		/// </summary>
		internal void TestServer(ushort activeCategory, out uint nextLine, out ushort manager)
		{
			nextLine = 0;
			manager = 0;

			for (int i = 0; i < this.previousLine.Length; i++)
			{
				// The parameter hides the ushort field of the same name; every comparison here
				// uses the parameter.
				if (this.previousLine[i].CloneConnection <= activeCategory && activeCategory <= this.previousLine[i].JoinClient)
				{
					CommandList[] d = this.previousLine[i].SaveRegistry;

					for (int j = 0; j < d.Length; j++)
					{
						if (d[j].InsertServer <= activeCategory)
						{
							if (activeCategory <= d[j].UpdateStore)
							{
								// Example: value 12, InsertServer 10, a ControlTree multiplier of
								// 20 and QuoteIcon 500 give 500 + 40 = 540.
								nextLine = d[j].OpenLine.GenerateBookmark.QuoteIcon + d[j].OpenLine.PublishConnection(activeCategory, d[j].InsertServer);
								manager = d[j].OpenLine.GenerateBookmark.PrintNetwork;
								return;
							}
						}
					}
				}
			}
		}
	}
}
