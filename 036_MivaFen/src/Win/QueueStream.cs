/*
 * Wraps another COS object so that it is numbered and written as a separate numbered object, with
 * each step done at most once per save session. The context's SelectDisk value identifies the
 * session, and three fields record the last session in which this wrapper was numbered, processed
 * and written. Numbering through SortBookmark must come before OrderTemplate, because writing uses
 * the stored object number as its key.
 */
namespace MivaFen.Win
{
	using MivaFen.Core.Cos;

	internal class QueueStream : PdfCosObject, ServerTree
	{
		private PdfCosObject containedObject;
		private long objectNumber;
		private long generationNumber;
		/// <summary>
		/// These hold the SelectDisk value last seen by each step. A step runs again only when the
		/// context's value differs from the stored one.
		/// </summary>
		private int numberingSessionId;
		private int writeSessionId;
		private int processSessionId;

		internal QueueStream(PdfCosObject containedObject)
		{
			versionCache = PdfCosObjectType.CosContainer;
			this.containedObject = containedObject;
		}

		/// <summary>
		/// Get the container object.
		/// </summary>
		internal PdfCosObject DeployLine
		{
			get
			{
				return this.containedObject;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public long Number
		{
			get
			{
				return this.DisableSelection;
			}
			set
			{
			}
		}

		internal long DisableSelection
		{
			get
			{
				return this.objectNumber;
			}
			set
			{
				this.objectNumber = value;
			}
		}

		internal long PrintAddin
		{
			get
			{
				return this.generationNumber;
			}
			set
			{
				this.generationNumber = value;
			}
		}

		internal long SortBookmark(MenuItemContext context, long nextObjectNumber)
		{
			// If numbering session 5 is new and nextObjectNumber is 7, this wrapper takes number 7
			// and 8 is returned. A second call in session 5 with 8 returns 8 unchanged.
			if (context.SelectDisk != this.numberingSessionId)
			{
				this.numberingSessionId = context.SelectDisk;
				this.objectNumber = nextObjectNumber;
				++nextObjectNumber;
			}

			return nextObjectNumber;
		}

		public bool ProcessObject(object saveContext)
		{
			MenuItemContext context = saveContext as MenuItemContext;
			// True only on the first call within a session. Later calls in the same session return
			// false.
			bool ret = this.processSessionId != context.SelectDisk;
			this.processSessionId = context.SelectDisk;

			return ret;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public long AssignObjectNumber(object saveContext, long objectNumber)
		{
			return SortBookmark(saveContext as MenuItemContext, objectNumber);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
		{
			// Skips the session check, so the number is always replaced and the counter always
			// advances by one.
			this.numberingSessionId = (saveContext as MenuItemContext).SelectDisk;
			this.objectNumber = objectNumber;
			return objectNumber = objectNumber + 1;
		}

		internal override void OrderTemplate(MenuItemContext context, long number)
		{
			if (context.SelectDisk != this.writeSessionId)
			{
				this.writeSessionId = context.SelectDisk;
				// Records the stream offset where this object starts, keyed by its object number.
				context.BatchBuildDatabase[this.objectNumber] = context.FindComponent.Position;
				DirectoryInvoker.OrderDockingPane(context.FindComponent, new long[] { this.objectNumber });
				context.FindComponent.Write(PdfCosObject.cancelList, 0, PdfCosObject.nextNames);
				// The contained object is serialized with this wrapper's number rather than the
				// passed-in number.
				this.DeployLine.OrderTemplate(context, this.objectNumber);
				context.FindComponent.Write(PdfCosObject.userData, 0, PdfCosObject.outputAvailable);
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void Write(object saveContext, long objectNumber)
		{
			OrderTemplate(saveContext as MenuItemContext, objectNumber);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void WriteNoCheck(object saveContext, long objectNumber)
		{
			OrderTemplate(saveContext as MenuItemContext, objectNumber);
		}
	}
}
