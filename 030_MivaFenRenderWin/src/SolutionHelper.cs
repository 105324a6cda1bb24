/*
 * Plain record of one span: its start x and two further ints that row renderers read.
 */
namespace MivaFen.Render.Win
{	
	internal class SolutionHelper
	{
		public SolutionHelper()
		{
		}
		
		internal int namesList;
		
		internal int nextUri;
		
		internal int nameInstance;
	}
}
