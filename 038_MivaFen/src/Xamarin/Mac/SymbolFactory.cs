/*
 * Builds one handler for each entry of the DatabaseConverter's QuoteTeltanex, chosen by that
 * entry's CloneCondition. OpenDrive runs the handlers in order until one reports success.
 * PrintBookmark defers to the converter's SplitVector.
 */
namespace MivaFen.Xamarin.Mac {
	internal class SymbolFactory : ImageToken {
		// set by our ctor before use.
		ResourceQueue[] firstGenerator;
		public SymbolFactory(DatabaseConverter Holder) : base() {
			this.childData = Holder;
			// one handler per subtable
			firstGenerator = new ResourceQueue[Holder.QuoteTeltanex.Length];
			for (int i = 0; i < firstGenerator.Length; i++) {
				// Each case casts the entry to the type its handler expects, and case 8 gets its
				// handler from ImageConverter.SortToolbar.
				switch (Holder.QuoteTeltanex[i].CloneCondition) {
				case 1:
					firstGenerator[i] = new BookmarkToken((OutlineSerializer)Holder.QuoteTeltanex[i]);
					break;
				case 2:
					firstGenerator[i] = new BookmarkStack((PaneScope)Holder.QuoteTeltanex[i]);
					break;
				case 3:
					firstGenerator[i] = new MenuItemSite((ServerToken)Holder.QuoteTeltanex[i]);
					break;
				case 4:
					firstGenerator[i] = new MenuItemTable((AssistantToken)Holder.QuoteTeltanex[i]);
					break;
				case 5:
					firstGenerator[i] = new NetworkSettings((DialogTable)Holder.QuoteTeltanex[i]);
					break;
				case 6:
					firstGenerator[i] = new TreeNodeDesigner((StreamStream)Holder.QuoteTeltanex[i]);
					break;
				case 7:
					firstGenerator[i] = new PageInfo((AssistantLayout)Holder.QuoteTeltanex[i]);
					break;
				case 8:
					firstGenerator[i] = ImageConverter.SortToolbar((DockingPaneLayout)Holder.QuoteTeltanex[i]);
					break;
				case 9:
					firstGenerator[i] =
						new DomainQueue(BookmarkSet.RegisterOutline(82800));
					break;
				}
			}
		}
		
		internal override bool OpenDrive(TemplateSet Holder) {
			bool flag = false;
			for (int count = 0; count < firstGenerator.Length; count++) {
				
				// The first true return stops the loop. False is returned when no handler succeeds
				// or the list is empty.
				flag = firstGenerator[count].RebuildRegistry(Holder);
				if (flag) { break; }
			}
			return flag;
		}

		internal override bool PrintBookmark(int Holder) {
			return childData.SplitVector(Holder);
		}
	}
}
