/*
 * Base handler holding a display string; both entry points throw NotSupportedException unless
 * overridden, and ToString returns the constructor's string.
 */
using System;
 
 namespace MivaFen.Xamarin.Mac {
	internal class DomainQueue : ResourceQueue {
		protected string childData;
		internal DomainQueue(string Holder) {
			this.childData = Holder;
		}

		public virtual bool RebuildRegistry(TemplateSet Holder) {
			throw new NotSupportedException();
		}
		public virtual	bool RemoveEditor(EditorFactory Holder) {
			throw new NotSupportedException();
		}
		
		public override string ToString() { return childData; }
	}
}
