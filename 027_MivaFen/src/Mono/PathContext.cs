/*
 * A COS stream object whose body comes from a caller-supplied Stream. WriteNoCheck records where
 * the object starts in the context's offset table and writes the object header, the dictionary and
 * fixed delimiter bytes. It then lets handlerMap write the body from the source stream and finally
 * sets the Length entry to the number of bytes the body took. ViewAssembly keeps the same object
 * from being written twice within one save, because it compares the save context ID stored by
 * WriteNoCheck. The constructor flag, also reachable through ExtractSelection, decides whether the
 * source stream is disposed after writing.
 */
using System.ComponentModel;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Compression;

namespace MivaFen.Mono
{
	internal class PathContext : PdfCosStream
	{
		protected Stream childAddress;
		private bool reasonInitialized;
		internal EditorCollection handlerMap;

		internal PathContext(Stream categoryList, bool parentValues)
		{
			childAddress = categoryList;
			reasonInitialized = parentValues;
			// Length starts as a placeholder number and receives the real body size at the end of
			// WriteNoCheck.
			ActivityDesigner length = new ActivityDesigner(new PdfCosNumber());
			this[PdfNames.Length] = length;
		}

		internal bool ExtractSelection
		{
			get
			{
				return reasonInitialized;
			}
			set
			{
				reasonInitialized = value;
			}
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, PaneStack.CleanServer(621085), RemoveSolution,
				SequenceNumber, base.ToString());
		}

		internal override void ViewAssembly(BitmapEventArgs categoryList, long parentValues)
		{
			if(BatchBuildCommand || !categoryList.CheckEditor)
			{
				// When saveContextID already equals the context's ID, this object has been written
				// in the current save and is skipped.
				if(categoryList.ResolveSymbol != saveContextID)
				{
					WriteNoCheck(categoryList, parentValues);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			BitmapEventArgs context = saveContextObj as BitmapEventArgs;
			saveContextID = context.ResolveSymbol;
			context.FreeEmulator[RemoveSolution] = context.JoinStub.Position;
			GroupProvider.ViewPath(context.JoinStub, RemoveSolution);
			context.JoinStub.Write(PdfCosObject.nextLine, 0, PdfCosObject.variableSet);
			DeployContext(context, RemoveSolution);
			context.JoinStub.Write(PdfCosObject.variableCache, 0, PdfCosObject.idHeader);
			// start and end bracket exactly the bytes handlerMap writes, so with no handler the
			// Length becomes 0.
			long start = context.JoinStub.Position;
			if(handlerMap != null)
			{
				handlerMap(childAddress, context, RemoveSolution);
			}
			long end = context.JoinStub.Position;
			context.JoinStub.Write(PdfCosObject.lastSyncObject, 0, PdfCosObject.firstNames);
			context.JoinStub.Write(PdfCosObject.lastHandler, 0, PdfCosObject.nextMessage);
			(((this[PdfNames.Length] as ActivityDesigner).ChangeView as PdfCosNumber)).Value = end - start;
			// The source stream is disposed only when the object was constructed with true or
			// ExtractSelection was set afterwards.
			if(reasonInitialized)
			{
				childAddress.Dispose();
			}
		}
	}
}
