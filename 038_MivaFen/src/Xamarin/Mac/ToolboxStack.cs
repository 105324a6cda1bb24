/*
 * Replaces the current item with a list of values found through RebuildToolbar and EditStream. One
 * value goes to FormatPlugin, and zero values call ExitRegistry. Longer lists pass each value to
 * DeployStub and then call OpenStub.
 */
using MivaFen.Xamarin.Mac;
 
 namespace MivaFen.Xamarin.Mac {
	internal class ToolboxStack : IconProvider {
		ResourceScope addressDisposed;
		
		internal ToolboxStack(ResourceScope Holder) {
			this.addressDisposed = Holder;
		}
		
		public override bool RemoveEditor(EditorFactory Holder) {
			// Only input whose DeleteProcess equals 1 is tested, using its first
			// ReplaceDockingPane entry.
			if (Holder.DeleteProcess == 1) {
				return addressDisposed.RebuildToolbar.SplitVector(Holder.ReplaceDockingPane[0]);
			}
			return false;
		}
		
		public override bool RebuildRegistry(TemplateSet Holder) {                  
			
			int ReplaceDockingPane = addressDisposed.RebuildToolbar.OpenOptions(Holder.BatchBuildDatabase.FormatVector().DeleteFile);
			
			if (ReplaceDockingPane == -1) {
				return false;
			}
						
			return AddDockingPane(Holder, addressDisposed.EditStream[ReplaceDockingPane]);
		}
		
		bool AddDockingPane(TemplateSet Holder, int [] OrderBuilder) {
			int DeleteProcess = OrderBuilder.Length;
			if (DeleteProcess == 1) {
				Holder.FormatPlugin(OrderBuilder[0]);
				return true;
			}
			if (DeleteProcess == 0) {
				Holder.BatchBuildDatabase.ExitRegistry();
				return true;
			}
			
			// ToggleNode is 2 or 0 from the current item's FormatVector flag. FreeStore runs for
			// each index only when HideStub returned 0.
			int ToggleNode = Holder.BatchBuildDatabase.FormatVector().FormatVector() ? 2 : 0;
			int QuoteBookmark = Holder.BatchBuildDatabase.FormatVector().HideStub();

			for (int EditDomain = 0; EditDomain < DeleteProcess; EditDomain++) {
				if (QuoteBookmark == 0)
					Holder.BatchBuildDatabase.FormatVector().FreeStore(EditDomain);
				Holder.DeployStub(OrderBuilder[EditDomain], ToggleNode);
			}
			Holder.BatchBuildDatabase.OpenStub();
			return true;
		}
	}
}
