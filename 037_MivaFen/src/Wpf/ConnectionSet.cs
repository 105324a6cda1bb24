/*
 * Wraps another COS object so it can be written as a separately numbered object. Each save pass is
 * identified by the context's CloseConnection value. A number is taken only the first time a pass
 * is seen, and ConnectClient writes at most once per pass. It records the writer position under
 * the stored number, then emits the wrapped object between two fixed byte sequences. Write and
 * WriteNoCheck both go through that same per-pass check.
 */
using System.ComponentModel;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
	internal class ConnectionSet : PdfCosObject, ReferenceQueue
	{
		private PdfCosObject handlerHeader;

		private long timerID;
		private long uriMap;
		/// <summary>
		/// Pass marker for numbering; messageToken is the separate marker for writing, and
		/// firstVersion is the one used by ProcessObject.
		/// </summary>
		private int reasonHeader;
		private int messageToken;
		private int firstVersion;

		internal ConnectionSet(PdfCosObject handlerHeader)
		{
			managerPosition = PdfCosObjectType.CosContainer;
			this.handlerHeader = handlerHeader;
		}

		internal PdfCosObject FindNetwork { get { return handlerHeader; } }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long Number { get { return TestDisk; } set { } }

		internal long TestDisk { get { return timerID; } set { timerID = value; } }

		internal long AttachAssembly { get { return uriMap; } set { uriMap = value; } }

		internal long BuildRegistry(ComponentTable handlerHeader, long timerID)
		{
			if (handlerHeader.CloseConnection != reasonHeader)
			{
				reasonHeader = handlerHeader.CloseConnection;

				this.timerID = timerID;
				// Only the local copy advances, so the caller gets the next free number: given 7,
				// this object takes 7 and 8 is returned. In a pass already seen, the input comes
				// back unchanged.
				timerID = timerID + 1;
			}

			return timerID;
		}

		public bool ProcessObject(object saveContext)
		{
			ComponentTable ctx = saveContext as ComponentTable;

			// True only on the first call of a new pass; a second call in the same pass returns
			// false.
			bool changed = !(firstVersion == ctx.CloseConnection);
			firstVersion = ctx.CloseConnection;

			return changed;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long AssignObjectNumber(object saveContext, long objectNumber)
		{
			return BuildRegistry(saveContext as ComponentTable, objectNumber);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
		{
			ComponentTable ctx = saveContext as ComponentTable;
			reasonHeader = ctx.CloseConnection;

			// Takes the given number whatever the pass, returns the next one, and marks the pass
			// as numbered.
			timerID = objectNumber;
			return objectNumber = objectNumber + 1;
		}

		internal override void ConnectClient(ComponentTable handlerHeader, long timerID)
		{
			if (handlerHeader.CloseConnection != messageToken)
			{
				messageToken = handlerHeader.CloseConnection;

				// The timerID argument is ignored; the number stored during numbering keys the
				// offset table.
				handlerHeader.ShowDockingPane[this.timerID] = handlerHeader.SelectAssistant.Position;
				PackageInvoker.AttachEmulator(handlerHeader.SelectAssistant, this.timerID);
				handlerHeader.SelectAssistant.Write(PdfCosObject.userDataCollection, 0, PdfCosObject.filterDisposed);
				FindNetwork.ConnectClient(handlerHeader, this.timerID);
				handlerHeader.SelectAssistant.Write(PdfCosObject.childCategory, 0, PdfCosObject.rootKeywords);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Write(object saveContext, long objectNumber)
		{
			ConnectClient(saveContext as ComponentTable, objectNumber);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteNoCheck(object saveContext, long objectNumber)
		{
			ConnectClient(saveContext as ComponentTable, objectNumber);
		}
	}
}
