/*
 * Wraps a rendition action dictionary and keeps the PartitionQueue field matched to the
 * dictionary's R entry.
 */
namespace MivaFen.Xamarin.iOS
{
	using MivaFen.Actions;
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	internal class DiskContext : PdfAction
	{
		/// <summary>
		/// The chained constructor runs first and finds no R entry in the new container. The steps
		/// below then fill in Type, S, R, OP and Next.
		/// </summary>
		internal DiskContext()
			: this(new PdfCosDictionaryContainer())
		{
			this.CosAction[PdfNames.Type] = PdfNames.Action;
			this.CosAction[PdfNames.S] = PdfNames.Rendition;
			this.FindClient = new PartitionQueue();
			this.EnableForm = 0;
			this.CosAction[PdfNames.Next] = null;
		}

		internal DiskContext(PdfCosDictionary sessionCount)
			: base(PdfActionType.Rendition, sessionCount)
		{
			// R is wrapped only when it is a dictionary container. Otherwise the field stays null.
			PdfCosDictionaryContainer container = sessionCount[PdfNames.R] as PdfCosDictionaryContainer;
			if (container != null)
			{
				this.optionsCollection = new PartitionQueue(container);
			}
		}

		protected PartitionQueue optionsCollection;
		internal PartitionQueue FindClient
		{
			get
			{
				return this.optionsCollection;
			}

			set
			{
				this.optionsCollection = value;
				// Every assignment rewrites R, so the field and the dictionary entry cannot drift
				// apart.
				if (this.optionsCollection != null)
				{
					this.CosAction[PdfNames.R] = this.optionsCollection.UncheckTemplate;
				}
				else
				{
					this.CosAction[PdfNames.R] = null;
				}
			}
		}

		internal MivaFen.Annotations.PdfScreenAnnotation OpenAddin
		{
			set
			{
				// value must not be null, because DeploySolution is read from it.
				this.CosAction[PdfNames.AN] = value.DeploySolution;
			}
		}

		internal int EnableForm
		{
			get
			{
				return this.CosAction.TestBookmark("OP", 0);
			}

			set
			{
				this.CosAction[PdfNames.OP] = new PdfCosNumber(value);
			}
		}
	}
}
