/*
 * Converts sample data into a new WindowType entry during the WindowResolver pass. OrderComponent
 * looks at the ResolveNetwork kind of a SolutionOptions and picks one of three paths: set only the
 * firstMessage entry, reset a ControlAttribute's data, or rebuild the whole entry through
 * ExitToolbar. ExitToolbar reads blocks of samplePerPixel bytes into the inherited
 * addressAvailable buffer and scales them to doubles. ResolveNetwork.AddAssembly writes the result
 * back, and the output is collected in a DirectoryContext that becomes the new entry's
 * RemoveImage.
 */
using System.Collections.Generic;
using System.Xml.Schema;
namespace MivaFen.Inspector {
	public class BitmapTree : WindowResolver {

		List<SolutionOptions> lineAvailable = new List<SolutionOptions>() { new DialogDictionary() };
		List<SolutionOptions> managerInitialized = new List<SolutionOptions>() { new DialogDictionary() };
		Dictionary<TextFileStack, Dictionary<DriveLoader, SolutionOptions>> lastPropStore = new Dictionary<TextFileStack, Dictionary<DriveLoader, SolutionOptions>>();
		bool childVariable = PaneManagerContextEditor.SaveLine(22801) != (0);

		protected override void JoinEmulator() {

			AddinHelper node;
			node = FreeView.ClearResource[SelectionLoader.previousKeywords] as AddinHelper;
			if (node != null) {
			}
		}

		WindowType OrderComponent(WindowType lineAvailable, SolutionOptions managerInitialized, bool activeMessage) {

			if ((int)managerInitialized.ResolveNetwork == PaneManagerContextEditor.SaveLine(22721)) {
				lineAvailable[SelectionLoader.firstMessage] = SelectionLoader.childFont;
			} else if ((int)managerInitialized.ResolveNetwork == PaneManagerContextEditor.SaveLine(22725)) {
				lineAvailable[SelectionLoader.firstMessage] = SelectionLoader.categoryPosition;
			} else if ((int)managerInitialized.ResolveNetwork == PaneManagerContextEditor.SaveLine(22729)) {
				ControlAttribute arrayDatatypeNode = managerInitialized as ControlAttribute;
				// When the kind of IncreaseDockingPane matches the first constant, the test is a
				// fixed flag. Otherwise the test compares a 1 or 0, for whether it matches the
				// second constant, against a third constant.
				if ((int)arrayDatatypeNode.IncreaseDockingPane.ResolveNetwork == PaneManagerContextEditor.SaveLine(22733) ?
				PaneManagerContextEditor.SaveLine(22745) != 0 :
				((int)arrayDatatypeNode.IncreaseDockingPane.ResolveNetwork == PaneManagerContextEditor.SaveLine(22737) ? 1 : 0) == PaneManagerContextEditor.SaveLine(22741)) {
					arrayDatatypeNode.OrderComponent();
					// FreeActivator is read after OrderComponent runs and before
					// IncreaseDockingPane is replaced, and the saved bytes are moved into
					// NavigateAssembly.
					byte[] arrayData;
					arrayData = arrayDatatypeNode.FreeActivator;
					arrayDatatypeNode.IncreaseDockingPane = new PartitionLayout();
					arrayDatatypeNode.NavigateAssembly = arrayData;
				}
			} else {
				// The childOptions entry is saved before ExitToolbar replaces lineAvailable,
				// because its new WindowType does not set that entry, and is then copied back. In
				// this branch the caller gets back a different object than the one it passed.
				OptionsConverter documentation;
				documentation = lineAvailable[SelectionLoader.childOptions];
				StubDictionary result;
				result = AddinLoader.OrderPartition(lineAvailable);
				lineAvailable = ExitToolbar(result, activeMessage);
				lineAvailable[SelectionLoader.childOptions] = documentation;
			}
			return lineAvailable;
		}

		WindowType ExitToolbar(StubDictionary lineAvailable, bool managerInitialized) {

			DirectoryContext bitmapMemoryStream;
			bitmapMemoryStream = new DirectoryContext();
			int samplePerPixel;
			samplePerPixel = lineAvailable.ResolveNetwork.SelectMenuItem;
			if (lineAvailable.DetachRegistry == PaneManagerContextEditor.SaveLine(22749)) {
				double[] doubletempData;
				doubletempData = new double[samplePerPixel];
				// Only full blocks are converted: a read that returns fewer than samplePerPixel
				// bytes ends the loop, so any trailing partial block stays out of the stream.
				while (lineAvailable.DetachVector.Read(addressAvailable, PaneManagerContextEditor.SaveLine(22785), samplePerPixel) == samplePerPixel) {
					int j;
					for (j = PaneManagerContextEditor.SaveLine(22753); j < samplePerPixel; j += PaneManagerContextEditor.SaveLine(22765)) {
						doubletempData[j] = addressAvailable[j] / PaneManagerContextEditor.AttachDrive(22757);
					}
					lineAvailable.ResolveNetwork.AddAssembly(doubletempData, PaneManagerContextEditor.SaveLine(22769), addressAvailable, PaneManagerContextEditor.SaveLine(22773));
					bitmapMemoryStream.Write(addressAvailable, PaneManagerContextEditor.SaveLine(22777), PaneManagerContextEditor.SaveLine(22781));
				}
			}
			bitmapMemoryStream.Position = PaneManagerContextEditor.SaveLine(22789);
			WindowType mainSettings;
			mainSettings = new WindowType();
			mainSettings[SelectionLoader.categoryHandle] = SelectionLoader.valuesCollection;
			mainSettings[SelectionLoader.messageID] = SelectionLoader.fontMap;
			mainSettings[SelectionLoader.lockList] = new Component((double)lineAvailable.SaveAspect);
			mainSettings[SelectionLoader.handlerDisposed] = new Component((double)lineAvailable.OrderComponent);
			mainSettings[SelectionLoader.firstMessage] = SelectionLoader.categoryPosition;
			mainSettings[SelectionLoader.pathInstance] = new Component(PaneManagerContextEditor.AttachDrive(22793));
			// With the flag set, the stream goes through StubService.DisposeMethod and is tagged
			// activeOutput under queryHandle, the same pairing WindowResolver.ReplaceTextFile uses
			// for long streams.
			if (managerInitialized) {
				mainSettings[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
				mainSettings.RemoveImage = StubService.DisposeMethod(bitmapMemoryStream);
			} else {
				mainSettings.RemoveImage = bitmapMemoryStream;
			}
			return mainSettings;
		}
	}
}
