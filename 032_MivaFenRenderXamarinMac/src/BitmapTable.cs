namespace MivaFen.Render.Xamarin.Mac
{
/**
 * Пул точек, переиспользуемых между вызовами.
 */
internal class BitmapTable {

	GroupProvider firstItem;
    GroupProvider lineItem;
		
    internal BitmapTable() 
	{
		Attach();
    }
    
    /**
     * Returns the next point of the pool filled with the given values.
     */
    internal GroupProvider BatchBuildSelection(double dx, double dy, int type) {
       
		// Reuses the item after lineItem when one exists; otherwise it appends a new item. The
		// chain grows to peak use and never shrinks.
		GroupProvider item = lineItem.next;

		if(item == null)
		{
	    	item = new GroupProvider(dx, dy, type);
			lineItem.next = item;
		}
		else 
		{
			item.x = dx;
			item.y = dy;
			item.type = type;
		}			

		lineItem = lineItem.next;

		return item;
	
    }
    
	/// <summary>
	/// After a rewind, later calls overwrite items handed out earlier, so callers must be done with
	/// those points first.
	/// </summary>
	internal void PrintStore()
	{
		lineItem = firstItem;
	}
	
    /**
     * Resets the pool.
     */
    internal void Attach() {
      	
		// firstItem is a sentinel and is never returned by BatchBuildSelection.
		firstItem = lineItem = new GroupProvider(0,0,0);
    }
}
}
