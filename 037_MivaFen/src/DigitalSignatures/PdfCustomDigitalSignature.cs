using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.DigitalSignatures
{
	/// <summary>
	/// Represents a digital signature whose content is created by a derived class.
	/// </summary>
	public class PdfCustomDigitalSignature : PdfBaseDigitalSignature
	{
		/// <summary>
		/// Creates a new custom PDF digital signature with the given signature size.
		/// </summary>
		/// <param name="signatureSize">Signature size.</param>
		protected PdfCustomDigitalSignature(int signatureSize)
		{
			this.contentsLength = signatureSize;

			this.SelectActivator = new MivaFen.Wpf.TextFileDesigner(this);
			// A placeholder ByteRange that is replaced once the real offsets are known during
			// writing.
			this.SelectActivator[PdfNames.ByteRange] = new MivaFen.Wpf.ResourceTree(MemoryInfo.BatchBuildMethod(141216));
			this.SelectActivator[PdfNames.Type] = PdfNames.Sig;

			this.SelectActivator[PdfNames.Filter] = new PdfCosName(MemoryInfo.BatchBuildMethod(141285)); 
			this.SelectActivator[PdfNames.SubFilter] = new PdfCosName(MemoryInfo.BatchBuildMethod(138238)); 
			this.SelectActivator[PdfNames.M] = new PdfCosString(MivaFen.Wpf.TextFileCollection.ReplaceFile(DateTime.Now));

			// Contents is reserved as zeros of signatureSize bytes so the file layout is fixed
			// before signing; the real signature has to fit in this space.
			string signature = MivaFen.Wpf.TextFileCollection.ConnectPath(new byte[signatureSize]);
			this.SelectActivator[PdfNames.Contents] = new MivaFen.Wpf.ResourceTree(signature);
		}

		internal override byte[] GenerateIcon(MivaFen.Wpf.MenuEditor handlerHeader)
		{
			return this.CreateSignature(handlerHeader);
		}

		/// <summary>
		/// The reserved contents length used when laying out space for the signature.
		/// </summary>
		internal override int AttachEmulator()
		{
			return this.contentsLength;
		}

		/// <summary>
		/// Creates a new digital signature for the given file content stream.
		/// </summary>
		/// <param name="contentToBeSigned">A stream with file data that must be digitally signed.</param>
		/// <returns>Structured signature data that will be added to PDF file.</returns>
		public virtual byte[] CreateSignature(System.IO.Stream contentToBeSigned)
		{
			// The base implementation returns an empty signature; derived classes override this to
			// produce signature bytes within the reserved size.
			return new byte[0];
		}
	}
}
