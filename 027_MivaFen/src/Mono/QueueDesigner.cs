/*
 * Wraps a COS object as a numbered indirect object and writes it at most once per save pass. Each
 * save context carries a pass value, EnablePath. optionsToken, uriMap and rootVersion remember the
 * last pass seen by number assignment, by writing and by ProcessObject, so repeated calls within
 * one pass do nothing. A number is assigned before SplitAssembly, which writes under CloneDisk.
 */
using System.ComponentModel;



using MivaFen.Core.Cos;



namespace MivaFen.Mono
{
	internal class QueueDesigner : PdfCosObject, BuilderTable
	{

		PdfCosObject activeUserData;



		long generatorHandle;



		long filterList;



		int optionsToken;



		int uriMap;



		int rootVersion;



		internal QueueDesigner(PdfCosObject activeUserData)
		{
			childPath = PdfCosObjectType.CosContainer;



			this.activeUserData = activeUserData;

		}



		internal PdfCosObject HideStub => activeUserData;



		[EditorBrowsable(EditorBrowsableState.Never)]
		public long Number
		{
			get => CloneDisk;

			// Writes are ignored; the number changes only through CloneDisk or the assign methods.
			set { }

		}



		internal long CloneDisk
		{
			get => generatorHandle;

			set => generatorHandle = value;

		}



		internal long UncheckFile
		{
			get => filterList;

			set => filterList = value;

		}



		internal long ReplaceServer(AssistantScope activeUserData, long generatorHandle)
		{
			// Takes the offered number only on the first call of a pass. For example, given number
			// 10 in a new pass it stores 10 and returns 11, and a second call in the same pass
			// returns its input unchanged.
			if (activeUserData.EnablePath != optionsToken)

			{
				optionsToken = activeUserData.EnablePath;



				this.generatorHandle = generatorHandle;



				generatorHandle++;

			}



			return generatorHandle;

		}



		public bool ProcessObject(object saveContext)
		{
			AssistantScope pdfSaveContext = saveContext as AssistantScope;



			bool result = rootVersion != pdfSaveContext.EnablePath;



			rootVersion = pdfSaveContext.EnablePath;



			return result;

		}



		[EditorBrowsable(EditorBrowsableState.Never)]
		public long AssignObjectNumber(object saveContext, long objectNumber)
		{
			return ReplaceServer(saveContext as AssistantScope, objectNumber);

		}



		[EditorBrowsable(EditorBrowsableState.Never)]
		public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
		{
			AssistantScope pdfSaveContext = saveContext as AssistantScope;



			// Assigns without the pass check, and always consumes one number.
			optionsToken = pdfSaveContext.EnablePath;



			generatorHandle = objectNumber;



			return objectNumber += 1;

		}



		internal override void SplitAssembly(AssistantScope activeUserData, long generatorHandle)
		{
			// Uses its own stored number rather than the generatorHandle argument. It records its
			// offset in ListOutline before writing the header, then the wrapped inner object, then
			// the closing bytes.
			if (activeUserData.EnablePath != uriMap)

			{
				uriMap = activeUserData.EnablePath;



				activeUserData.ListOutline[this.generatorHandle] = activeUserData.UpdateTreeNode.Position;



				TemplateToken.OpenPackage(activeUserData.UpdateTreeNode, this.generatorHandle);



				activeUserData.UpdateTreeNode.Write(PdfCosObject.categorySet, 0, PdfCosObject.parentQuery);

				HideStub.SplitAssembly(activeUserData, this.generatorHandle);

				activeUserData.UpdateTreeNode.Write(PdfCosObject.nextFilter, 0, PdfCosObject.managerInstance);

			}



		}



		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Write(object saveContext, long objectNumber)
		{
			SplitAssembly(saveContext as AssistantScope, objectNumber);

		}



		[EditorBrowsable(EditorBrowsableState.Never)]
		public void WriteNoCheck(object saveContext, long objectNumber)
		{
			SplitAssembly(saveContext as AssistantScope, objectNumber);

		}

	}

}
