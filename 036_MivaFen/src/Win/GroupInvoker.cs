/*
 * Reads a per-item size and a ReferenceToken block. It maps an index to a byte offset by
 * multiplying the index's distance from the base by that size.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	class GroupInvoker : AssistantConverter
	{
		 private uint length;
		 private ReferenceToken managerSet;

		 public GroupInvoker()
		 {
		 }

		 public static GroupInvoker Load(Stream stream)
		 {
			GroupInvoker table = new GroupInvoker();
			
			table.length = OtfTable.TestDeployment(stream, ref table.isValid);
			table.managerSet = ReferenceToken.Load(stream, 0);

			return table;
		 }

		 internal override uint TestDirectory(ushort idx, ushort multiply)
		 {
			// Example: a size of 20, an idx of 7 and a base of 4 give (7 - 4) * 20 = 60.
			return (uint)((idx - multiply) * length);
		 }
	}
}
