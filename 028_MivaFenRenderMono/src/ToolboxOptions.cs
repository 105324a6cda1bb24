namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Every member is empty; FormatActivity always returns 0.
    /// </summary>
    internal class ToolboxOptions
    {

        public ToolboxOptions()
        {

        } //Constructor

		internal void SortPane()
        {
		}//end method
		
		internal void EditComponent( double x, double y, int command)
        {
		}//end method
		
        void ClearPlugin()
        {
		}//end method
		
		void OpenPackage( int value)
        {
		}//end method
		
		internal int FormatActivity( ref double x, ref double y)
        {
			return 0;
		}//end method
    }//Class
}
