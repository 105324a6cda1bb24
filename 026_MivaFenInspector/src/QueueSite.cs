using System.Collections.Generic;
using System.ComponentModel;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Represents a list of form options.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class QueueSite
	{
		/// <summary>
		/// Never reassigned after construction, so every caller shares this one list instance.
		/// </summary>
		private List<FormOptions> formOptions;

		/// <summary>
		/// Initializes a new instance of the <see cref="QueueSite"/> class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public QueueSite()
		{
			// Created eagerly so NavigateXmlFile never returns null and callers can add to it at
			// once.
			formOptions = new List<FormOptions>();
		}

		/// <summary>
		/// Gets the list of form options.
		/// </summary>
		/// <returns>The list of form options.</returns>
		internal List<FormOptions> NavigateXmlFile
		{
			get
			{
				// Returns the live list rather than a copy, so caller changes show up here.
				return formOptions;
			}
		}
	}
}
