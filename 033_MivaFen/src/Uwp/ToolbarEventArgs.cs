/*
 * An ActivatorCollection whose AddPlugin is fixed at 1; it passes its three MethodStreams and
 * three PaneLayouts straight to the base, and ExitDockingPane builds one and returns it typed as
 * the base class.
 */
namespace MivaFen.Uwp {
	internal class ToolbarEventArgs : ActivatorCollection {
	    protected internal ToolbarEventArgs(MethodStream keywordsSet, MethodStream handlerInstance, MethodStream wrapperCollection, PaneLayout pathInitialized, PaneLayout sessionLength, PaneLayout messageList) : base(keywordsSet, handlerInstance, wrapperCollection, pathInitialized, sessionLength, messageList) {
	    }
	    internal override int AddPlugin {
	        get {
	            return 1;
	        }
	    }
	    internal static ActivatorCollection ExitDockingPane(MethodStream keywordsSet, MethodStream handlerInstance, MethodStream wrapperCollection, PaneLayout pathInitialized, PaneLayout sessionLength, PaneLayout messageList) {
	        return new ToolbarEventArgs(keywordsSet, handlerInstance, wrapperCollection, pathInitialized, sessionLength, messageList);
	    }
	}
}
