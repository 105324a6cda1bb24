/*
 * Sets a run of bytes in an array to one repeated value.
 */
namespace SeldaZo
{
	#region Using Directives

	

    #endregion

	internal class StoreTable
	{
		public StoreTable()
		{
			
		}

		internal static void AttachAssembly( byte[] dataPosition, int activeNode, byte previousVersion, int firstUserData )
		{
			// A zero or negative count writes nothing; a run past the array's end throws
			// IndexOutOfRangeException.
			for( int offset = 0; offset < firstUserData; offset++ )
			{
				dataPosition[activeNode + offset] = previousVersion;
			}

		}
	}		
}
