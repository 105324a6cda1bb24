namespace Mivoza.Graphics.Wpf.Aurora
{
	/// <summary>
	/// Internal class. Not intended to be used directly in your code.
	/// </summary>
	internal class FormStack
	{
		/// <summary>
		/// Internal field. Not intended to be used directly in your code.
		/// </summary>
		internal double rootUserData;

		/// <summary>
		/// Internal field. Not intended to be used directly in your code.
		/// </summary>
		internal double nodeCount;

		/// <summary>
		/// Internal field. Not intended to be used directly in your code.
		/// </summary>
		internal double lastCaption;

		/// <summary>
		/// Internal field. Not intended to be used directly in your code.
		/// </summary>
		internal double lastFilter;

		/// <summary>
		/// Internal field. Not intended to be used directly in your code.
		/// </summary>
		internal double previousManager;

		/// <summary>
		/// Internal method. Not intended to be used directly in your code.
		/// </summary>
		public FormStack()
		{
		}
	}
}
