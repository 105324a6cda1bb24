 
 /*
  * Replaces the current item with one computed value when its DeleteFile is found in
  * RebuildToolbar. Format 1 adds AllocateEmulator to DeleteFile and masks the sum to 16 bits.
  * Format 2 takes the UpdateNetwork entry at the found index. Any other format, or an index past
  * UpdateNetwork, returns false without calling FormatPlugin.
  */
 namespace MivaFen.Xamarin.Mac {
	internal class NetworkFactory : IconProvider {
		AddinService addressDisposed;
		
		internal NetworkFactory(AddinService Holder) {
			this.addressDisposed = Holder;
		}
		
		static int ListVector(){ return ushort.MaxValue; }
		public override bool RebuildRegistry(TemplateSet Holder) {
			bool ReplaceDockingPane = false;
			ConnectionEditor ToggleNode = Holder.BatchBuildDatabase.FormatVector();
			int OrderBuilder = ToggleNode.DeleteFile;
			int DeleteProcess = addressDisposed.RebuildToolbar.OpenOptions(ToggleNode.DeleteFile);
			if (DeleteProcess == -1) {
				return false;
			}
			int QuoteBookmark = -1;
			switch (addressDisposed.CloneTemplate) {
				case 1:
					int EditDomain = addressDisposed.AllocateEmulator;
					int QuoteServer = ListVector();
					// Because + binds tighter than &, the sum wraps into 0..65535; for example,
					// 65535 + 2 gives 1.
					QuoteBookmark = OrderBuilder + EditDomain & QuoteServer;
					break;
				case 2:
					if (DeleteProcess >= 0) {
						if (DeleteProcess < addressDisposed.UpdateNetwork.Length) {
							QuoteBookmark = addressDisposed.UpdateNetwork[DeleteProcess];
						}
					}					
					break;
			}
			if (QuoteBookmark != -1) {
				Holder.FormatPlugin(QuoteBookmark);
				ReplaceDockingPane = true;
			}
			return ReplaceDockingPane;
		}
	}
}
