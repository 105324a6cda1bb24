/*
 * Applies context rules in three formats chosen by the AssistantLayout's CloneTemplate, casting it
 * to the type each format needs. Formats 1 and 2 pick a list of AssemblyEventArgs rules, by found
 * index or by class, and try them in order. Format 3 uses one rule built from SaveForm. Every path
 * ends in ReduceMemory, which asks XmlFileSettings.ListTeltanex for a match and on success passes
 * the filled sessionList to ImageConverter.DisableMethod.
 */
namespace MivaFen.Xamarin.Mac {
	internal class PageInfo : IconProvider {
		AssistantLayout addressDisposed;
		/// <summary>
		/// The work buffer passed to ListTeltanex and then DisableMethod is shared by every call on
		/// this instance.
		/// </summary>
		protected int[] sessionList = new int[64];
		
		internal PageInfo(AssistantLayout Holder){
			this.addressDisposed = Holder;
		}
		
		public override bool RebuildRegistry(TemplateSet Holder) {                                  
			switch (addressDisposed.CloneTemplate) {
				case 1:
					return LoadDevice(Holder, (ActivatorStream)addressDisposed);
				case 2:
					return OrderView(Holder, (Selection)addressDisposed);
				case 3:
					return PrintMemory(Holder, (ProjectFactory)addressDisposed);
			}
			// Any other CloneTemplate returns false.
			return false;
		}
		
		bool LoadDevice(TemplateSet Holder, ActivatorStream childData) {
			int ReplaceDockingPane = childData.RebuildToolbar.OpenOptions(
				Holder.BatchBuildDatabase.FormatVector().DeleteFile);
			if (ReplaceDockingPane == -1) {
				return false;
			}
			// The index from OpenOptions selects this item's rule list.
			AssemblyEventArgs[] OrderBuilder = childData.ChangeDisk[ReplaceDockingPane];
			ProcessType DeleteProcess = new ProcessType(null, null, new XmlFileSettings.ConnectionTable(), null,
			    null, null);
			return BatchBuildDatabase(OrderBuilder, Holder, DeleteProcess);
		}
		
		bool BatchBuildDatabase(AssemblyEventArgs[] container, TemplateSet Holder, ProcessType ReplaceDockingPane) {
			bool flag = false;
			for (int i = 0; i < container.Length; i++) {
				
				if (TestCondition(container[i], Holder, ReplaceDockingPane)) {
					return true;
				}
			}
			return flag;
		}
		
		bool TestCondition(AssemblyEventArgs ProcessType, TemplateSet Holder, ProcessType ReplaceDockingPane) {
			// These rules pass their whole BatchBuildAssembly from offset 0, whereas format 3
			// passes one fewer entry starting at offset 1.
			return ReduceMemory(Holder, ProcessType.BatchBuildAssembly.Length, ProcessType.BatchBuildAssembly, 0, 
			    ProcessType.ExitMethod, ReplaceDockingPane);
		}
		
		bool OrderView(TemplateSet Holder, Selection ReplaceDockingPane) {
			if (!addressDisposed.SplitVector(Holder.BatchBuildDatabase.FormatVector().DeleteFile)) {
				return false;
			}
			AspectSettings OrderBuilder = ReplaceDockingPane.AttachReference;
			int item = 
				OrderBuilder.IncreaseOutline(Holder.BatchBuildDatabase.FormatVector().DeleteFile);			
			// The class value indexes ChangeDisk once it is known to be in range.
			if (item >= ReplaceDockingPane.ChangeDisk.Length) {
				return false;
			}
			AssemblyEventArgs[] PrintMemory = ReplaceDockingPane.ChangeDisk[item];
			ProcessType DeleteProcess =
			new ProcessType(null, null,
				new ImageConverter.QueueSite(), OrderBuilder,
				null, null
			);
			return BatchBuildDatabase(PrintMemory, Holder, DeleteProcess);
		}
		
		bool PrintMemory(TemplateSet Holder, ProjectFactory childData) {
			if (childData.SaveForm[0].OpenOptions(Holder.BatchBuildDatabase.FormatVector().DeleteFile) == -1) {
				return false;
			}
			
			int[] OrderBuilder = childData.ExitMethod;
			ImageConverter.PluginProvider DeleteProcess = new ImageConverter.PluginProvider(childData.SaveForm);

			ProcessType ToggleNode =
				new ProcessType(
					null, null,
					DeleteProcess, DeleteProcess.PrintBookmark,
					null, null
				);			
			// SaveForm[0] was already checked against the current item, so matching resumes at
			// offset 1; 3 SaveForm entries leave 2 to match.
			return ReduceMemory(Holder, childData.SaveForm.Length - 1, DeleteProcess.PrintBookmark, 1, OrderBuilder, ToggleNode);
		}
		
		// responsible for the insertion..
		bool ReduceMemory(TemplateSet Holder, int ReplaceDockingPane, int[] OrderBuilder, int DeleteProcess, int[] ToggleNode, ProcessType QuoteBookmark) {
			int indexForInsert = 0;
			if (XmlFileSettings.ListTeltanex(Holder, ReplaceDockingPane, OrderBuilder, DeleteProcess, 
			    QuoteBookmark.DeleteProcess, QuoteBookmark.ToggleNode, ref indexForInsert, sessionList, null)) {
				// On a match, the range from SplitMemory to indexForInsert goes to ChangeCommand.
				// DisableMethod then receives a count one greater than the count passed in.
				Holder.BatchBuildDatabase.ChangeCommand(Holder.BatchBuildDatabase.SplitMemory, indexForInsert);
				ImageConverter.DisableMethod(Holder, ReplaceDockingPane + 1, sessionList,
				    ToggleNode, indexForInsert);
				return true;
			}
			
			// fall out
			Holder.BatchBuildDatabase.InsertWindow(Holder.BatchBuildDatabase.SplitMemory, indexForInsert);
			return false;
		}
	}
}
