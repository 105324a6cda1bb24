/*
 * Holds three serializer/value pairs set at construction and exposes each through read-only
 * properties. ControlOptions builds one with the same QueueResolver in all three serializer slots
 * and passes it to every rule match.
 */
using MivaFen;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS {
	internal class ToolbarContext {
		
		private DockingPaneConverter.ToolboxSerializer first;
		
		private object firstValue;
		
		private DockingPaneConverter.ToolboxSerializer second;
		
		private object secondValue;
		
		private DockingPaneConverter.ToolboxSerializer third;
		
		private object thirdValue;
		
		internal ToolbarContext(DockingPaneConverter.ToolboxSerializer first, object firstValue, DockingPaneConverter.ToolboxSerializer second, object secondValue, DockingPaneConverter.ToolboxSerializer third, object thirdValue) {
			this.first = first;
			this.firstValue = firstValue;
			this.second = second;
			this.secondValue = secondValue;
			this.third = third;
			this.thirdValue = thirdValue;
		}
		
		/// <summary>
		/// The property names do not follow the pairs. CloneActivator and NavigateAssembly return
		/// the first pair, SearchTreeNode and FreePane the second, and ConnectPage and RemovePlugin
		/// the third.
		/// </summary>
		internal DockingPaneConverter.ToolboxSerializer CloneActivator 
				{
			get {
				return this.first;
			}
		}
		
		internal object NavigateAssembly 
				{
			get {
				return this.firstValue;
			}
		}
		
		internal DockingPaneConverter.ToolboxSerializer SearchTreeNode 
				{
			get {
				return this.second;
			}
		}
		
		internal object FreePane 
				{
			get {
				return this.secondValue;
			}
		}
		
		internal DockingPaneConverter.ToolboxSerializer ConnectPage 
				{
			get {
				return this.third;
			}
		}
		
		internal object RemovePlugin 
				{
			get {
				return this.thirdValue;
			}
		}
    }
}
