/*
 * Builds a preset PageDictionary filled from fixed tables. SearchAction creates the instance, sets
 * a text value taken from TemplateDesigner.OpenNode and a flag, then fills the three lists: one
 * LineCollection entry, ActionProvider entries unpacked row by row from a table, and four ushort
 * values.
 */
namespace MivaFen.Render.Xamarin.Android
{
	partial class PageDictionary
	{
		internal string EnableMenu { get; set; }

		internal bool NavigateRegistry { get; set; }

		internal System.Collections.Generic.List<LineCollection> RemoveStream { get; } = new System.Collections.Generic.List<LineCollection>();

		internal System.Collections.Generic.List<ActionProvider> SplitTextFile { get; } = new System.Collections.Generic.List<ActionProvider>();

		internal System.Collections.Generic.List<ushort> AttachDatabase { get; } = new System.Collections.Generic.List<ushort>();

		/// <summary>
		/// Creates a fresh instance on each call with nothing cached, so separate callers never
		/// share these lists.
		/// </summary>
		private static PageDictionary SearchAction()
		{
			var dictionary = new PageDictionary();
			dictionary.EnableMenu = TemplateDesigner.OpenNode(0x5BA);
			dictionary.NavigateRegistry = true;
			dictionary.RemoveStream.Add(new LineCollection(0x0000, 0x00000, 0x0000));
			// Each row has three values, and the middle one packs two fields that the loop below
			// unpacks.
			ushort[,] pushData =
			{
				{0x2014, 0x0000, 0x256}, {0x2026, 0x0000, 0x257}, {0x2225, 0x0000, 0x1E1C}, {0x3001, 0x0006, 0x0000}, {0x3008, 0x001D, 0x248},
				{0x3010, 0x0005, 0x252}, {0x3013, 0x0000, 0x1E1A}, {0x3014, 0x0005, 0x246}, {0x3016, 0x0005, 0x250},
				{0xFF01, 0x0000, 0x242}, {0xFF08, 0x0005, 0x244}, {0xFF0C, 0x0000, 0x23D}, {0xFF0E, 0x0000, 0x1E1B},
				{0xFF1A, 0x0005, 0x240}, {0xFF1D, 0x0000, 0x1E1C}, {0xFF1F, 0x0000, 0x243}, {0xFF3B, 0x0000, 0x1E1D}, {0xFF3D, 0x0000, 0x1E1E},
				{0xFF3F, 0x0000, 0x258}, {0xFF5B, 0x0000, 0x254}, {0xFF5D, 0x0006, 0x002}, {0xFFE3, 0x0000, 0x1E1F}
			 };

			int length = pushData.GetLength(0);
			for (int index = 0; index < length; index++)
			{
				// The middle column's bits above the lowest two become the second argument, and
				// the lowest two bits become the NodeDictionary value; for example, 0x001D gives 7
				// and 1, and 0x0006 gives 1 and 2.
				dictionary.SplitTextFile.Add(new ActionProvider(pushData[index, 0], (ushort)((pushData[index, 1] >> 2) & 0xFFFF), (NodeDictionary)(pushData[index, 1] & 0x3), pushData[index, 2]));
			}

			ushort[] pushMark = { 0x023F, 0x023E, 0x0255, 0x1E18 };
			// Values are appended in array order after any existing entries.
			dictionary.AttachDatabase.AddRange(pushMark);
			return dictionary;
		}
	}
}
