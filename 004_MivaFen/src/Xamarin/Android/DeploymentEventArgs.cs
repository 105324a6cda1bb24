/*
 * Wraps another COS object so it can be written as a numbered indirect object.
 * CommandConverter.NavigateRegistry acts as a session id. The three session fields record the last
 * session in which this wrapper was numbered, written or processed, which keeps each step to once
 * per session. A number must be assigned first, because ResolveOutline writes the object under
 * that stored number.
 */
using System.ComponentModel;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
	class DeploymentEventArgs : PdfCosObject, StubScope
	{

		/// <summary>
		/// The object whose content ResolveOutline writes between the header and trailer bytes.
		/// </summary>
		PdfCosObject wrappedObject;
		long number;
		long generation;
		int numberedSession;
		int writtenSession;
		int processedSession;

		internal  DeploymentEventArgs (PdfCosObject wrappedObject)
		{
			// Marks this object as a container for code that checks containerID.
			containerID = PdfCosObjectType.CosContainer;
			this.wrappedObject = wrappedObject;
		}

		internal  PdfCosObject ConnectToolbar
		{
			get
			{ 
				return wrappedObject;
			}
		}

		[EditorBrowsable (EditorBrowsableState.Never)]
		public long Number
		{
			get
			{ 
				return ReduceAction;
			}
			// Ignores assigned values; the number changes only through ReduceAction or the
			// numbering methods.
			set
			{ 
			}
		}

		internal long ReduceAction
		{
			get
			{ 
				return number;
			}
			set
			{
				number = value;
			}
		}

		internal long ReplacePath
		{
			get
			{ 
				return generation;
			}
			set
			{
				generation = value;
			}
		}


		/// <summary>
		/// Example: in session 5 with nextNumber 10, number becomes 10 and 11 is returned. A second
		/// call in session 5 returns its input unchanged.
		/// </summary>
		internal long NavigateToolbar (CommandConverter context, long nextNumber)
		{
			if (context.NavigateRegistry != numberedSession)
			{
				numberedSession = context.NavigateRegistry;
				number = nextNumber;
				nextNumber++;
			}

			return nextNumber;
		}



		public bool ProcessObject(object saveContext)
		{
			// If saveContext is not a CommandConverter, context is null and the next line throws
			// NullReferenceException.
			CommandConverter context = saveContext as CommandConverter;

			// True only on the first call in each session.
			bool isNew = !(processedSession == context.NavigateRegistry);
			processedSession = context.NavigateRegistry;
			return isNew;
		}

		[EditorBrowsable (EditorBrowsableState.Never)]
		public long AssignObjectNumber(object saveContext, long objectNumber)
		{
			return NavigateToolbar(saveContext as CommandConverter, objectNumber);
		}

		[EditorBrowsable (EditorBrowsableState.Never)]
		public long AssignObjectNumberNoCheck (object saveContext, long objectNumber)
		{
			// Assigns a number even if one was already given in this session.
			numberedSession = (saveContext as CommandConverter).NavigateRegistry ;
			number = objectNumber;
			return objectNumber = objectNumber + 1;
		}

		/// <summary>
		/// The objectNumber argument is ignored; the stored number is used instead. The stream
		/// position is recorded under that number before the header is written, so the entry points
		/// at the start of the object.
		/// </summary>
		internal override void ResolveOutline (CommandConverter context, long objectNumber)
		{
			if (context.NavigateRegistry != writtenSession)
			{
				writtenSession = context.NavigateRegistry;
				context.AttachDatabase[number] = context.RemoveStream.Position;
				ActionDictionary.OrderMenuItem(context.RemoveStream, new long[] {number});
				context.RemoveStream.Write(PdfCosObject.timerHeader, 0, PdfCosObject.propStoreEnabled);

				ConnectToolbar.ResolveOutline(context, number);

				context.RemoveStream.Write(PdfCosObject.cancelLength, 0, PdfCosObject.urlDisposed);
			}
		}

		[EditorBrowsable (EditorBrowsableState.Never)]
		public void Write (object saveContext, long objectNumber)
		{
			ResolveOutline (saveContext as CommandConverter, objectNumber);
		}

		/// <summary>
		/// Goes through the same once-per-session check as Write.
		/// </summary>
		[EditorBrowsable (EditorBrowsableState.Never)]
		public void WriteNoCheck(object saveContext, long objectNumber)
		{
			ResolveOutline (saveContext as CommandConverter, objectNumber);
		}
	}
}
