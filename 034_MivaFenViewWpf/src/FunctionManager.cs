namespace MivaFen.View.Wpf
{
	using MivaFen.View.Forms;

	/// <summary>
	/// Represent visual form field widget.
	/// </summary>
	internal class FunctionManager : ProcessAttribute
	{
		internal FunctionManager(PdfVisualCheckWidget visualWidget, ConnectionEditor page)
			: base(visualWidget, page)
		{

		}

        /// <summary>
        /// Gets number of tasks beign used to draw widget appearance.
        /// </summary>
        internal override int CopyForm
        {
            // The widget appearance is drawn with two tasks, so CheckPath runs twice for it.
            get { return 2; }
        }
	}
}
