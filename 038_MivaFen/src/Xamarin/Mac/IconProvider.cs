/*
 * Base handler without state whose two entry points throw NotSupportedException until a subclass
 * overrides them.
 */
using System;
 
 namespace MivaFen.Xamarin.Mac {
	internal class IconProvider : ResourceQueue {
		public IconProvider() {
			
		}
		public virtual bool RebuildRegistry(TemplateSet Holder) {
			throw new NotSupportedException();
		}
		public virtual	bool RemoveEditor(EditorFactory Holder) {
			throw new NotSupportedException();
		}
	}	
}
