/*
 * Applies a rule built from three arrays of the ConditionStream: SelectDrive, IncreaseFunction and
 * QuoteServer. Each array is wrapped in a PluginProvider, and the three are grouped into a
 * ProcessType. RebuildRegistry first checks the current item with SplitVector and then calls
 * PublishVector. RemoveEditor builds the same grouping and calls ListTemplate without that check.
 * The three protected overrides return fresh providers over the same arrays.
 */
using MivaFen.Xamarin.Mac;
 
 namespace MivaFen.Xamarin.Mac {	
	internal class IconConverter : ImageConverter {
		ConditionStream addressDisposed;
		
		internal IconConverter(ConditionStream Holder) {
			this.addressDisposed = Holder;
		}
		
		public override bool RemoveEditor(EditorFactory Holder) {		
			ImageConverter.PluginProvider ReplaceDockingPane =
			new PluginProvider(addressDisposed.SelectDrive);
			
			ProcessType dbInfo =
			new ProcessType(new ImageConverter.PluginProvider(addressDisposed.IncreaseFunction),
				null, ReplaceDockingPane,
				null, new ImageConverter.PluginProvider(addressDisposed.QuoteServer),
				null
			              );
			// The first SelectDrive entry is treated as already matched, so the count is Length -
			// 1 and matching starts at offset 1. For example, a SelectDrive of 4 entries leaves 3
			// to check.
			return ListTemplate(Holder, addressDisposed.SelectDrive.Length - 1, ReplaceDockingPane.PrintBookmark, 1,
				addressDisposed.IncreaseFunction.Length,
				addressDisposed.QuoteServer.Length, addressDisposed.ExitMethod, dbInfo);
		}

		public override bool RebuildRegistry(TemplateSet Holder) {           
			if (!addressDisposed.SplitVector(Holder.BatchBuildDatabase.FormatVector().DeleteFile)) {
				return false;
			}
			
			ImageConverter.PluginProvider ReplaceDockingPane =
			new PluginProvider(addressDisposed.SelectDrive);

			ImageConverter.PluginProvider OrderBuilder =
			new PluginProvider(addressDisposed.IncreaseFunction);

			ImageConverter.PluginProvider DeleteProcess =
			new PluginProvider(addressDisposed.QuoteServer);
			
			ProcessType dbInfo =
			new ProcessType(OrderBuilder,
				null, ReplaceDockingPane,
				null, DeleteProcess,
				null
			);

			return PublishVector(Holder, addressDisposed.SelectDrive.Length - 1, ReplaceDockingPane.PrintBookmark, 1,
				OrderBuilder.PrintBookmark, addressDisposed.IncreaseFunction.Length,
				DeleteProcess.PrintBookmark, addressDisposed.QuoteServer.Length, addressDisposed.ExitMethod, dbInfo);
		}
		
		protected override XmlFileSettings.ComponentLoader ReplaceDockingPane() {
			return new ImageConverter.PluginProvider(addressDisposed.SelectDrive);
		}
		
		/// <summary>
		/// OrderBuilder is backed by QuoteServer and DeleteProcess by IncreaseFunction, which is
		/// not the order the arrays take in the ProcessType above.
		/// </summary>
		protected override XmlFileSettings.ComponentLoader OrderBuilder() {
			return new ImageConverter.PluginProvider(addressDisposed.QuoteServer);
		}
		
		protected override XmlFileSettings.ComponentLoader DeleteProcess() {
			return new ImageConverter.PluginProvider(addressDisposed.IncreaseFunction);
		}
	}
}
