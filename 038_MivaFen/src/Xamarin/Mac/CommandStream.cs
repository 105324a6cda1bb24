/*
 * Applies a class-based rule set. If the current item's DeleteFile passes
 * EditorContext.SplitVector, DisableSolution.IncreaseOutline gives its class, which selects a row
 * of CheckStore. Each ConnectionFactory in that row is tried in order through PublishVector.
 */
using MivaFen.Xamarin.Mac;
 
 namespace MivaFen.Xamarin.Mac {	
	internal class CommandStream : ImageConverter {
		EditorContext addressDisposed;
		
		internal CommandStream(EditorContext Holder) {
			this.addressDisposed = Holder;
		}

		public override bool RebuildRegistry(TemplateSet Holder) {			
			if (!addressDisposed.SplitVector(Holder.BatchBuildDatabase.FormatVector().DeleteFile)) {
				return false;
			}

			ImageConverter.QueueSite QueueSite = new ImageConverter.QueueSite();
			// One QueueSite instance fills all three loader slots, each paired with its own value
			// from addressDisposed.
			ProcessType dbInfo = new ProcessType(QueueSite, addressDisposed.PublishMethod, QueueSite,
			    addressDisposed.DisableSolution, QueueSite, addressDisposed.PrintTeltanex);
			int columnIndex =
			    addressDisposed.DisableSolution.IncreaseOutline(Holder.BatchBuildDatabase.FormatVector().DeleteFile);
			// A class value at or past CheckStore.Length has no row, so false is returned.
			if (columnIndex >= addressDisposed.CheckStore.Length) {
				return false;
			}
			ConnectionFactory[] CheckStore = addressDisposed.CheckStore[columnIndex];
			
			return BatchBuildDatabase(CheckStore, Holder, dbInfo);
		}
		
		bool BatchBuildDatabase(ConnectionFactory[] container, TemplateSet Holder, ProcessType dbInfo) {
			// The first rule for which PublishVector returns true ends the loop, and later rules
			// are not tried.
			for (int i = 0; i < container.Length; i++) {
				if (PublishVector(Holder, container[i].BatchBuildAssembly.Length, container[i].BatchBuildAssembly, 0,
				    container[i].OpenView, container[i].OpenView.Length, container[i].OrderTreeNode,
				    container[i].OrderTreeNode.Length, container[i].ExitMethod, dbInfo))
					return true;
			}
			return false;
		}
	}
}
