/*
 * Reads a ushort, a ushort count and then that many FunctionTree entries in sequence, passing the
 * same manager value to each. BuildGroup reports whether any entry has PrintActivity set, stopping
 * at the first one found, and is false when there are no entries. UnregisterSymbol returns false
 * in every case.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	internal class RegistryToken : OtfTable
	{
		private ushort generatorHeader;

		private FunctionTree[] lockInitialized;
		
		internal RegistryToken()
		{
			this.tag = 0x6B65726E; // "kern"
		}

		internal FunctionTree[] IncreaseReference
		{
			get
			{
				return lockInitialized;
			}
		}

		internal bool BuildGroup
		{
			get
			{
				for (int i = 0; i < lockInitialized.Length; i++)
				{
					if (lockInitialized[i].PrintActivity)
					{
						return true;
					}
				}

				return false;
			}
		}

		internal bool UnregisterSymbol
		{
			get
			{
				return false;
			}
		}

		internal static RegistryToken Join(Stream activeCategory, uint nextLine, ushort manager)
		{
			long a = activeCategory.Position;

			RegistryToken b = new RegistryToken();

			if (nextLine > 0)
			{
				b.IsValid = (a + nextLine) <= activeCategory.Length;
			}

			b.generatorHeader = OtfTable.SortTemplate(activeCategory, ref b.isValid);
			ushort c = OtfTable.SortTemplate(activeCategory, ref b.isValid);
			// The count comes straight from the stream, so a count of 0 gives an empty array and
			// the loop reads nothing.
			b.lockInitialized = new FunctionTree[c];

			for (int i = 0; i < c; i++)
			{
				b.lockInitialized[i] = FunctionTree.Join(activeCategory, 0, manager);
			}
			
			return b;
		}
	}
}
