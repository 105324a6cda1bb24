 /*
  * Holds three loader and value pairs, set in the constructor, for the matching routines. Each
  * pair is a ComponentLoader with an accompanying object, and any of the six may be null. The
  * read-only properties return the arguments in constructor order.
  */
 namespace MivaFen.Xamarin.Mac {
	internal class ProcessType {
		XmlFileSettings.ComponentLoader firstGenerator;
		object childData;
		XmlFileSettings.ComponentLoader addressDisposed;
		object sessionList;
		XmlFileSettings.ComponentLoader nextOptions;
		object currentNames;
		
		internal ProcessType(XmlFileSettings.ComponentLoader ReplaceDockingPane, object OrderBuilder,
		                     XmlFileSettings.ComponentLoader DeleteProcess, object ToggleNode,
		                     XmlFileSettings.ComponentLoader QuoteBookmark, object EditDomain)
		{
			this.firstGenerator = ReplaceDockingPane;
			this.childData = OrderBuilder;
			this.addressDisposed = DeleteProcess;
			this.sessionList = ToggleNode;
			this.nextOptions = QuoteBookmark;
			this.currentNames = EditDomain;
		}
		
		internal XmlFileSettings.ComponentLoader ReplaceDockingPane {
			get { return firstGenerator; }
		}
		
		internal object OrderBuilder {
			get { return childData; }
		}
		
		/// <summary>
		/// ReduceMemory in PageInfo reads this middle pair; CommandStream fills its value with
		/// DisableSolution.
		/// </summary>
		internal XmlFileSettings.ComponentLoader DeleteProcess {
			get { return addressDisposed; }
		}
		
		internal object ToggleNode {
			get { return sessionList; }
		}
		
		internal XmlFileSettings.ComponentLoader QuoteBookmark {
			get { return nextOptions; }
		}
		
		internal object EditDomain {
			get { return currentNames; }
		}
	}
}
