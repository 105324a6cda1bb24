 /*
  * Handles one kind of table entry for a TemplateSet. It looks up the current item's DeleteFile in
  * RebuildToolbar and then acts on the CloneTemplate format of the held OutlineSerializer. Format
  * 1 writes one fixed replacement and format 2 writes one chosen by the found index. In both cases
  * the result goes through PluginInvoker.ReplaceSelection into the AddPackage slot at SplitMemory.
  */
 namespace MivaFen.Xamarin.Mac {
	internal class BookmarkToken : DomainQueue {
		OutlineSerializer firstGenerator;
		// set by ctor.
		internal BookmarkToken(OutlineSerializer firstGenerator) : base(BookmarkSet.RegisterOutline(82987)) {
			this.firstGenerator = firstGenerator;
		}
		
		public override bool RebuildRegistry(TemplateSet Holder) {
			AssistantInvoker ReplaceDockingPane = Holder.BatchBuildDatabase;
			// OpenOptions returns -1 when DeleteFile is not found. Otherwise its index selects the
			// replacement in format 2.
			int OrderBuilder = firstGenerator.RebuildToolbar.OpenOptions(ReplaceDockingPane.FormatVector().DeleteFile);
			
			if (OrderBuilder == -1) {
				return false;
			}
			
			if (firstGenerator.CloneTemplate == 1) {
				return LoadDevice(Holder);
			}
			if (firstGenerator.CloneTemplate == 2) {
				return OrderView(Holder, OrderBuilder);
			}
			
			// Any CloneTemplate other than 1 or 2 yields false.
			return false;
		}
		
		bool LoadDevice(TemplateSet Holder) {
			AssistantInvoker ReplaceDockingPane = Holder.BatchBuildDatabase;
			// Format 1 uses one ClonePath for every matched item, reached by casting
			// firstGenerator to DomainDesigner.
			AssemblyInvoker OrderBuilder = ((DomainDesigner)firstGenerator).ClonePath;
			bool flag = PluginInvoker.ReplaceSelection(Holder, OrderBuilder, ReplaceDockingPane.AddPackage[ReplaceDockingPane.SplitMemory]);
			// Advancing SplitMemory moves the position past the slot just written.
			ReplaceDockingPane.SplitMemory += 1;
			return true;
		}
		
		bool OrderView(TemplateSet Holder, int ReplaceDockingPane) {
			AssistantInvoker OrderBuilder = Holder.BatchBuildDatabase;
			TemplateService DeleteProcess = (TemplateService)firstGenerator;
			// An index at or beyond FreeVector.Length yields false; for example, index 3 with 3
			// entries fails.
			if (ReplaceDockingPane >= DeleteProcess.FreeVector.Length) {
				return false;
			}
			AssemblyInvoker ToggleNode = DeleteProcess.FreeVector[ReplaceDockingPane];
			bool flag = PluginInvoker.ReplaceSelection(Holder, ToggleNode, OrderBuilder.AddPackage[OrderBuilder.SplitMemory]);
			OrderBuilder.SplitMemory += 1;
			return true;
		}
	}
}
