/*
 * Builds a preset ClientLoader through the static ListSymbol factory, which sets the string and
 * flag, adds one DriveConverter, expands a fixed table row by row into PluginConverter entries and
 * appends a fixed ushort list.
 */
namespace MivaFen.Render.Xamarin.Mac {
	internal class ClientLoader {

		internal string ToggleDockingPane { get; set; }

		internal bool ProcessTemplate { get; set; }

		internal System.Collections.Generic.List<DriveConverter> DisposeResource { get; } = new System.Collections.Generic.List<DriveConverter>();

		internal System.Collections.Generic.List<PluginConverter> CloneVector { get; } = new System.Collections.Generic.List<PluginConverter>();

		internal System.Collections.Generic.List<ushort> SelectBookmark { get; } = new System.Collections.Generic.List<ushort>();

		static ClientLoader ListSymbol()
		{
			var clientLoader = new ClientLoader();
			clientLoader.ToggleDockingPane = MethodInvoker.ExtractTreeNode(1466);
			clientLoader.ProcessTemplate = true;
			// DisposeResource starts with a single DriveConverter built from three zeros.
			clientLoader.DisposeResource.Add(new DriveConverter(0, 0, 0));

			// Each row holds three values, and the middle one packs two fields that the loop below
			// unpacks.
			ushort[,] characters = { { 0x2014, 0, 598 }, { 0x2026, 0, 599 }, { 0x2225, 0, 7708 }, { 0x3001, 6, 0 }, { 0x3008, 29, 584 }, { 0x3010, 5, 594 }, { 0x3013, 0, 7706 }, { 0x3014, 5, 582 }, { 0x3016, 5, 592 }, { 0xff01, 0, 578 }, { 0xff08, 5, 580 }, { 0xff0c, 0, 573 }, { 0xff0e, 0, 7707 }, { 0xff1a, 5, 576 }, { 0xff1d, 0, 7708 }, { 0xff1f, 0, 579 }, { 0xff3b, 0, 7709 }, { 0xff3d, 0, 7710 }, { 0xff3f, 0, 600 }, { 0xff5b, 0, 596 }, { 0xff5d, 6, 2 }, { 0xffe3, 0, 7711 } };
			// The middle value splits into its upper bits shifted right by two and its low two
			// bits cast to AssistantConverter, so 29 gives 7 and 1, and 6 gives 1 and 2.
			for (int i = 0, count = characters.GetLength(0); i < count; ++i)
				clientLoader.CloneVector.Add(new PluginConverter(characters[i, 0], (ushort)(characters[i, 1] >> 2), (AssistantConverter)(characters[i, 1] & 0x3), characters[i, 2]));

			// These four values go into SelectBookmark in the order listed.
			var swapChars = new ushort[] { 575, 574, 597, 7704 };
			clientLoader.SelectBookmark.AddRange(swapChars);
			return clientLoader;
		}
	}
}
