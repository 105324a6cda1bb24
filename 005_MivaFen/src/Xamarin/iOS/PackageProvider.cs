// ReSharper disable All
#pragma warning disable 162,219,414
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Parses a record from a stream in a fixed order: two values, each followed by a ushort, then
	/// that many StubInvoker entries, then an optional block found at an offset from the starting
	/// position. Every header read shares the isValid flag by reference.
	/// </summary>
	internal class PackageProvider : ConditionSerializer
	{
		internal PackageProvider()
		{
		}

		private StubInvoker[] previousFont;

		internal static PackageProvider SortSolution(Stream wrapperMap)
		{
			// The start position is kept because the offset read later is relative to it; start
			// 100 with offset 40 seeks to 140.
			long offSet = wrapperMap.Position;

			PackageProvider informationEntryStream = new PackageProvider();

			informationEntryStream.generatorCollection = MivaFen.Graphics.Fonts.Otf.OtfTable.UpdateProject(wrapperMap, ref informationEntryStream.isValid);
			ushort offSet1 = MivaFen.Graphics.Fonts.Otf.OtfTable.EnableForm(wrapperMap, ref informationEntryStream.isValid);
			informationEntryStream.keywordsCache = MivaFen.Graphics.Fonts.Otf.OtfTable.UpdateProject(wrapperMap, ref informationEntryStream.isValid);
			ushort twipsSpace = MivaFen.Graphics.Fonts.Otf.OtfTable.EnableForm(wrapperMap, ref informationEntryStream.isValid);
			// A count of zero gives an empty array and skips the loop.
			informationEntryStream.previousFont = new StubInvoker[twipsSpace];
			for (int index = 0; index < twipsSpace; index++)
			{
				// Each entry parse needs keywordsCache, so that read must come first.
				informationEntryStream.previousFont[index] = StubInvoker.ShowQueue(wrapperMap, informationEntryStream.keywordsCache);
			}

			// An offset of zero leaves syncObjectLength at its default.
			if (offSet1 > 0)
			{
				long res = wrapperMap.Seek(offSet + offSet1, SeekOrigin.Begin);
				informationEntryStream.syncObjectLength = ConditionFactory.DeployToolbar(wrapperMap);
			}

			return informationEntryStream;
		}

		internal StubInvoker[] AttachPane
		{
			get
			{
				return previousFont;
			}
		}

		public override string ToString()
		{
			return GroupType.DisableDevice(131484);
		}
	}
}
