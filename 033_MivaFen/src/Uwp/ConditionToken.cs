/*
 * Reads one fixed-layout record from a stream: four uints, two AssemblyInfo blocks, two ushorts
 * and four bytes. It then seeks to an offset it has read and loads an array of CommandList entries
 * placed 8 bytes apart. VectorAttribute.TestServer compares a value against the two ushorts as a
 * low/high pair, then searches the CommandList array. Validity is kept in the inherited isValid
 * flag, which each read is handed by reference and may clear.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	internal class ConditionToken : OtfTable
	{
		private uint queryInstance;

		private uint nameHeader;

		private AssemblyInfo propStoreEnabled;

		private AssemblyInfo nextOutput;

		private ushort currentTimer;

		private ushort lastVersion;

		private byte activeWindow;

		private byte windowCount;

		private byte managerInitialized;

		private byte firstNode;

		private CommandList[] urlList;

		internal ConditionToken()
		{
		}

		internal ushort CloneConnection
		{
			get
			{
				return currentTimer;
			}
		}

		internal ushort JoinClient
		{
			get
			{
				return lastVersion;
			}
		}

		internal CommandList[] SaveRegistry
		{
			get
			{
				return urlList;
			}
		}

		internal static ConditionToken Join(Stream activeCategory, uint nextLine, uint manager)
		{
			long a = activeCategory.Position;

			ConditionToken b = new ConditionToken();

			// A zero nextLine skips the length check and leaves IsValid as the constructor left
			// it.
			if (nextLine > 0)
			{
				b.IsValid = (a + nextLine) <= activeCategory.Length;
			}

			uint c = OtfTable.ReduceOptions(activeCategory, ref b.isValid);
			b.queryInstance = OtfTable.ReduceOptions(activeCategory, ref b.isValid);
			b.nameHeader = OtfTable.ReduceOptions(activeCategory, ref b.isValid);
			uint j = OtfTable.ReduceOptions(activeCategory, ref b.isValid);
			b.propStoreEnabled = AssemblyInfo.Join(activeCategory, 0);
			b.nextOutput = AssemblyInfo.Join(activeCategory, 0);
			b.currentTimer = OtfTable.SortTemplate(activeCategory, ref b.isValid);
			b.lastVersion = OtfTable.SortTemplate(activeCategory, ref b.isValid);
			b.activeWindow = OtfTable.GenerateActivity(activeCategory, ref b.isValid);
			b.windowCount = OtfTable.GenerateActivity(activeCategory, ref b.isValid);
			b.managerInitialized = OtfTable.GenerateActivity(activeCategory, ref b.isValid);
			b.firstNode = OtfTable.GenerateActivity(activeCategory, ref b.isValid);

			// manager is the base position passed in by the caller and c is the first uint read;
			// the CommandList block starts at their sum.
			long w = activeCategory.Seek(manager + c, SeekOrigin.Begin);

			uint n = b.nameHeader;

			// Each entry takes 8 bytes, so a count above the remaining bytes divided by 8 cannot
			// fit. Such a count marks the record invalid, and no entries are read. Example: 80
			// bytes left after the block start allows at most 10 entries.
			if (n > (activeCategory.Length - ((long)manager + c)) / 8)
			{
				b.isValid = false;
				n = 0;
			}

			b.urlList = new CommandList[n];

			for (uint i = 0; i < n; i++)
			{
				// Seeking again for every entry puts entry i at its own 8-byte slot, whatever
				// position the previous CommandList.Join left. With manager 100 and c 40, the
				// entries start at 140, 148 and 156.
				activeCategory.Seek(manager + c + (i * 8), SeekOrigin.Begin);
				b.urlList[i] = CommandList.Join(activeCategory, 0, manager + c);
			}

			return b;
		}
	}
}
