/*
 * Reads an item size, a ReferenceToken block and a counted ushort list. It maps a value to the
 * size times that value's position in the list.
 */
using System.IO;
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	class QueueDictionary : AssistantConverter
	{
		 private uint length;
		 private ReferenceToken managerSet;
		 private ushort [] ranges;

		 public QueueDictionary()
		 {
		 }

		 public static QueueDictionary Load(Stream stream)
		 {
			QueueDictionary table = new QueueDictionary();
			
			table.length = OtfTable.TestDeployment(stream, ref table.isValid);
			table.managerSet = ReferenceToken.Load(stream, 0);

			uint count = OtfTable.TestDeployment(stream, ref table.isValid);

			if(count > (stream.Length - stream.Position) / 2)
			{
				table.isValid = false;
				count = 0;
			}

			table.ranges = new ushort[(int)count];

			OtfTable.FreePane(stream, table.ranges, ref table.isValid);

			return table;
		 }

		 internal override uint TestDirectory(ushort idx, ushort multiply)
		 {
			// Only the first match counts, multiply is ignored, and a value not in the list gives
			// 0. For example, the list {3, 9, 12} with size 10 and idx 12 gives 20.
			int index = Array.IndexOf(ranges, idx);

			return (uint)(index != -1 ? index * length : 0);
		 }
	}
}
