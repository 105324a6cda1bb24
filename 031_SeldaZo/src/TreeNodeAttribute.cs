/*
 * Groups five double values in one mutable object; the empty constructor leaves each at zero.
 */
namespace SeldaZo
{  
	internal class TreeNodeAttribute
	{          
		internal double dataPosition;
		internal double activeNode;

		internal double previousVersion;

		internal double firstUserData;
		internal double syncObjectHeader;
    
		public TreeNodeAttribute()
		{
			
		}
	}    
}
