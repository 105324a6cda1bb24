/*
 * Builds and writes a signature dictionary whose Contents and ByteRange values are placeholders,
 * and records where they land in the output. An instance either wraps a signature object or copies
 * an existing dictionary, turning a binary Contents into a NodeLayout string. WriteNoCheck sizes
 * the Contents placeholder from the signature, then writes the object header and each entry. It
 * stores byte offsets in lineLength, previousTimer and addressList, which are exposed as
 * FormatView, RegisterConfig and UncheckPackage.
 */
using System;

using System.ComponentModel;


using System.Collections.Generic;




using MivaFen.Core;

using MivaFen.Core.Cos;

using MivaFen.DigitalSignatures;



namespace MivaFen.Mono
{
	internal class NetworkInfo : PdfCosDictionaryContainer
	{

		PdfBaseDigitalSignature lockInstance;



		long lineLength;



		long previousTimer;



		long addressList;



		internal NetworkInfo(PdfBaseDigitalSignature activeUserData)

		{
			lockInstance = activeUserData;

		}



		internal NetworkInfo(PdfCosDictionary activeUserData)

		{
			foreach (string name in activeUserData.Keys)

			{
				// Each entry is copied through ReplaceStream before Contents is overwritten below.
				this[name] = activeUserData[name].ReplaceStream();

			}



			PdfCosString str = activeUserData[PdfNames.Contents] as PdfCosString;



			if (str != null)

			{
				string contentString = FunctionSite.SearchTemplate(str.BinaryValue);



				this[PdfNames.Contents] = new NodeLayout(contentString);

			}

		}



		internal long FormatView
		{
			get => lineLength;

			set => lineLength = value;

		}



		internal long RegisterConfig
		{
			get => previousTimer;

			set => previousTimer = value;

		}



		internal long UncheckPackage
		{
			get => addressList;

			set => addressList = value;

		}



		internal override void SplitAssembly(AssistantScope activeUserData, long generatorHandle)
		{
			WriteNoCheck(activeUserData, generatorHandle);
		}



		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			int signatureContentsSize = lockInstance.ClearPlugin();



			AssistantScope pdfSaveContext = saveContextObj as AssistantScope;



			// A zero-filled buffer of the size ClearPlugin returns gives a Contents placeholder of
			// that length.
			byte[] buffer = new byte[signatureContentsSize];



			string contentString = FunctionSite.SearchTemplate(buffer);



			this[PdfNames.Contents] = new NodeLayout(contentString);

			this[PdfNames.ByteRange] = new NodeLayout(EmulatorEventArgs.EditComponent(621905));



			// Records this object's start offset under its object number before its header is
			// written.
			pdfSaveContext.ListOutline[CloneDisk] = pdfSaveContext.UpdateTreeNode.Position;



			TemplateToken.OpenPackage(pdfSaveContext.UpdateTreeNode, CloneDisk);



			TemplateToken.EditComponent(pdfSaveContext.UpdateTreeNode, EmulatorEventArgs.EditComponent(621974));



			TemplateToken.EditComponent(pdfSaveContext.UpdateTreeNode, EmulatorEventArgs.EditComponent(81032));



			foreach (KeyValuePair<PdfCosName, PdfCosObject> keyValuePair in InsertToolbar)

			{
				PdfCosDictionaryContainer dictionaryContainer = keyValuePair.Value as PdfCosDictionaryContainer;



				// A nested dictionary container is written through OpenPackage with its own object
				// number instead of inline.
				if (dictionaryContainer != null)

				{
					TemplateToken.EditComponent(pdfSaveContext.UpdateTreeNode, keyValuePair.Key.Value + EmulatorEventArgs.EditComponent(18831));



					TemplateToken.OpenPackage(pdfSaveContext.UpdateTreeNode, dictionaryContainer.CloneDisk);



					TemplateToken.EditComponent(pdfSaveContext.UpdateTreeNode, EmulatorEventArgs.EditComponent(621987));

				}

				else
				{
					TemplateToken.EditComponent(pdfSaveContext.UpdateTreeNode, keyValuePair.Key.Value + EmulatorEventArgs.EditComponent(18831));



					// addressList and lineLength take the offset just before the value is written,
					// and previousTimer takes the offset after Contents, so the Contents value
					// spans from lineLength to previousTimer.
					if (keyValuePair.Key.Equals(PdfNames.ByteRange))
						addressList = pdfSaveContext.UpdateTreeNode.Position;



					if (keyValuePair.Key.Equals(PdfNames.Contents))
						lineLength = pdfSaveContext.UpdateTreeNode.Position;



					keyValuePair.Value.SplitAssembly(pdfSaveContext, objectNumber);



					if (keyValuePair.Key.Equals(PdfNames.Contents))
						previousTimer = pdfSaveContext.UpdateTreeNode.Position;

				}

			}



			TemplateToken.EditComponent(pdfSaveContext.UpdateTreeNode, EmulatorEventArgs.EditComponent(621712));



			TemplateToken.EditComponent(pdfSaveContext.UpdateTreeNode, EmulatorEventArgs.EditComponent(621996));

		}

	}

}
