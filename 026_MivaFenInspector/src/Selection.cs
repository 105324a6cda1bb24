using System;
using MivaFen.Graphics;

using Environment = System.Environment;
using Exception = System.Exception;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Represents a PDF syntax writer that allows you to generate streams of data.
	/// </summary>
	public class Selection
	{
		#region Fields

		/// <summary>
		/// Holds the actual syntax processor.
		/// </summary>
		private PaneInvoker lineAvailable;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the Selection class.
		/// </summary>
		public Selection(PaneInvoker lineAvailable)
		{
			// A null processor is rejected at construction, so NavigateXmlFile never hands on a
			// null handler.
			if (lineAvailable == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(15819));
			}

			this.lineAvailable = lineAvailable;
		}

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// Visits the syntax node using the specified PDF syntax processor.
		/// </summary>
		/// <param name="lineAvailable">The PDF syntax processor to accept.</param>
		public void NavigateXmlFile(OptionsResolver lineAvailable)
		{
			// The visitor keeps this handler after the visit, because PublishProcess is assigned
			// and not restored.
			lineAvailable.PublishProcess = this.lineAvailable;
			lineAvailable.AttachDrive();
		}

		#endregion Public Methods
	}
}
