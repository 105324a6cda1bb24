namespace MivaFen.Win
{
	using Actions;
	using Annotations;
	using Core;
	using Core.Cos;

	/// <summary>
	/// Represents base class for Rendition action.
	/// </summary>
	internal class QueueSite : PdfAction
	{
		protected AspectConverter outputMap;

		/// <summary>
		/// Initializes a new instance of the QueueSite class.
		/// </summary>
		internal QueueSite()
			: this(new PdfCosDictionaryContainer())
		{
			// Delegating to the dictionary constructor first means these entries are written after
			// base setup.
			CosAction[PdfNames.Type] = PdfNames.Action;

			// Rendition.
			CosAction[PdfNames.S] = PdfNames.Rendition;

			// Assigning through the property also writes the R entry into the action dictionary.
			this.CopyTextFile = new AspectConverter();

			this.ProcessFunction = 0;

			// Setting Next to null keeps a freshly built action from chaining to another action.
			CosAction[PdfNames.Next] = null;
		}

		/// <summary>
		/// Initializes a new instance of the QueueSite class with specified Rendition action object.
		/// </summary>
		/// <param name="previousFont">The PDF action object containing instance attributes of Rendition action.</param>
		internal QueueSite(PdfCosDictionary previousFont)
			: base(PdfActionType.Rendition, previousFont)
		{
			// A missing or non-dictionary R entry leaves outputMap null rather than throwing.
			PdfCosDictionaryContainer re = previousFont[PdfNames.R] as PdfCosDictionaryContainer;
			if (re != null)
			{
				this.outputMap = new AspectConverter(re);
			}
		}

		/// <summary>
		/// Gets or sets the renditions object assigned to this Rendition action.
		/// </summary>
		internal AspectConverter CopyTextFile
		{
			get
			{
				return this.outputMap;
			}
			set
			{
				this.outputMap = value;
				if (this.outputMap != null)
				{
					CosAction[PdfNames.R] = this.outputMap.DisconnectToolbar;
				}
				else
				{
					// Clearing the renditions object also removes the R entry, keeping the field
					// and dictionary in step.
					CosAction[PdfNames.R] = null;
				}
			}
		}


		internal PdfScreenAnnotation SplitSolution
		{
			set
			{
				// Only a setter exists; a null annotation throws here on reading DisablePartition.
				CosAction[PdfNames.AN] = value.DisablePartition;
			}
		}

		internal int ProcessFunction
		{
			get
			{
				// Reads the operation entry with a default of 0 when it is absent.
				return CosAction.RebuildSelection(BitmapOptions.ListMethod(76898), 0);
			}
			set
			{
				CosAction[PdfNames.OP] = new PdfCosNumber(value);
			}
		}
	}
}
