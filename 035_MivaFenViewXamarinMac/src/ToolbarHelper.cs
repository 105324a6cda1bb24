/*
 * Holds two integers, stored in constructor argument order.
 */
namespace MivaFen.View.Xamarin.Mac
{		
  internal class ToolbarHelper
  {
  	internal int variableID;
    internal int categoryHeader;
    internal ToolbarHelper(int first, int second)
    {
    	this.variableID = first ;
        this.categoryHeader = second ;
    }
  }
}
