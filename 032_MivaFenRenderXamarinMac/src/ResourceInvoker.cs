/*
 * Holds two long values and a long array behind get/set properties, with no checks or side
 * effects; the array is null until assigned.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts;
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ResourceInvoker
	{
		private long 												firstValue								= 0;
		private long												secondValue								= 0;
		private long[] 												values									= null;

		public ResourceInvoker ()
		{
		}
	
		internal long JoinPlugin
		
		{
			get { 
				return firstValue; 
			}
			set {
				firstValue 												= value;
			}
		}
		
		internal long PrintDockingPane
		
		{
			get { 
				return secondValue; 
			}
			set {
				secondValue 												= value;
			}
		}
		
		/// <summary>
		/// The array is stored and returned by reference, so changes made through it show to every
		/// holder.
		/// </summary>
		internal long[] ChangeNode
		
		{
			get { 
				return values; 
			}
			set {
				values 													= value;
			}
		}
	}
}
