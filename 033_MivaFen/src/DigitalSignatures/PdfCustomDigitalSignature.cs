using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using MivaFen.Core;
using MivaFen.Uwp;

namespace MivaFen.DigitalSignatures;

/// <summary>
/// PdfCustomDigitalSignature class represents digital signature which is signed by external custom digital signature component or code.
/// </summary>
public class PdfCustomDigitalSignature : PdfBaseDigitalSignature
{
	#region Constructors

	/// <summary>
	/// Creates a new instance of the PdfCustomDigitalSignature class.
	/// </summary>
	/// <param name="signatureSize">Size of signature in bytes. The actual signature may be 2 times larger if it contains UTF16 symbols</param>
	protected PdfCustomDigitalSignature(int signatureSize)
	{
		// Stored so ToggleView can report the space reserved for the signature value.
		contentsLength = signatureSize;

		RebuildActivity = new WindowContext(this);
		// The blank ByteRange text reserves room so the real offsets can be written later without
		// moving later bytes.
		RebuildActivity[PdfNames.ByteRange] = new DockingPaneDictionary("[                                ]");
		RebuildActivity[PdfNames.Type] = PdfNames.Sig;
		RebuildActivity[PdfNames.Filter] = new Core.Cos.PdfCosName("/Adobe.PPKLite");
		RebuildActivity[PdfNames.SubFilter] = new Core.Cos.PdfCosName("/adbe.pkcs7.detached");
		RebuildActivity[PdfNames.M] = new Core.Cos.PdfCosString(WindowTree.RemoveProject(DateTime.Now));
		// The Contents placeholder is sized from signatureSize, so the external signer must return
		// no more bytes than that.
		var content = WindowTree.HideRegistry(new byte[signatureSize]);
		RebuildActivity[PdfNames.Contents] = new DockingPaneDictionary(content);
	}

	#endregion Constructors

	internal override byte[] EnableClient(PathToken content)
	{
		// The signing work is handed to the overridable CreateSignature.
		return CreateSignature(content);
	}

	internal override int ToggleView()
	{
		return contentsLength;
	}

	#region Public methods

	/// <summary>
	/// Creates digital signature by signing stream of data representing signed document.
	/// </summary>
	/// <param name="contentToBeSigned">Stream of bytes containing data to be signed.</param>
	/// <returns>Returns custom digital signature.</returns>
	public virtual byte[] CreateSignature(Stream contentToBeSigned)
	{
		// as per dicotomy pattern this is to be implemented in derived class
		return new byte[] {};
	}
	#endregion Public methods
}
