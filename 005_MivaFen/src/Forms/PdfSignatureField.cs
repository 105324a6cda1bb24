using System;

using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;
using MivaFen.Core;
using MivaFen.Xamarin.iOS;
using MivaFen.Graphics;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents a PDF digital signature field.
	/// </summary>
	public class PdfSignatureField : PdfField
	{
		PdfBaseDigitalSignature signature;
		PdfSignatureLockFieldAction lockFieldAction;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSignatureField"/> class.
		/// </summary>
		/// <param name="name">The fully qualified name used to identify a signature field within an interactive form.</param>
		/// <exception cref="ArgumentNullException">The name parameter cannot be null</exception>
		/// <exception cref="ArgumentException">Name cannot be empty string.</exception>
		public PdfSignatureField(string name)
			: base(name)
		{
            // The public constructor builds a fresh field, so the field and its one widget share a
            // single dictionary that is created here.
            ViewTreeNode(name);

			Type = PdfFieldType.Signature;
			OrderForm[PdfNames.FT] = PdfNames.Sig;
			OrderForm[PdfNames.T] = new PdfCosString(name);
			OrderForm[PdfNames.Type] = PdfNames.Annot;
			OrderForm[PdfNames.Subtype] = PdfNames.Widget;
			// A 1x1 placeholder rectangle; the widget appearance stays empty until a real
			// rectangle with nonzero width and height is set.
			OrderForm[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			// Annotation flag 4 is the Print bit, so the widget is printed along with the page.
			OrderForm[PdfNames.F] = new PdfCosNumber(4);

			PdfCosDictionary bs = new PdfCosDictionary();
			bs[PdfNames.S] = PdfNames.S;
			bs[PdfNames.W] = new PdfCosNumber(1);

			OrderForm[PdfNames.BS] = bs;

			// ChangeResource is rebuilt from OrderForm only after every entry above is set, so it
			// reflects the finished dictionary.
			this.ChangeResource = OutlineSerializer.BuildPage(OrderForm);

		    CopyPartition(true);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSignatureField"/> class.
		/// </summary>
		/// <remarks>This is internal constructor.</remarks>
		internal PdfSignatureField(string fieldName, PdfCosDictionary fieldDictionary, bool buildResource, bool partitionFlag)
			: base(fieldName)
		{
			Type = PdfFieldType.Signature;

			OrderForm = fieldDictionary;

			// A loaded field keeps its existing Lock dictionary by wrapping it, so edits made
			// through LockFieldAction write back into the document.
			PdfCosDictionary lockDictionary = OrderForm[PdfNames.Lock] as PdfCosDictionary;
			if (lockDictionary != null)
			{
				lockFieldAction = new PdfSignatureLockFieldAction(lockDictionary);
			}

            if (buildResource)
            {
                this.ChangeResource = OutlineSerializer.BuildPage(OrderForm);
            }
			
			PdfCosDictionary signatureDictionary = OrderForm[PdfNames.V] as PdfCosDictionary;

			if (signatureDictionary != null)
			{
				string subFilter = signatureDictionary.GetKeyValueAsString(PdfNames.SubFilter, "");

				// Only these four SubFilter values get a signature object; any other filter leaves
				// Signature null and CreateAppearance clears the stamp.
				if (subFilter == "adbe.pkcs7.detached" || subFilter == "adbe.pkcs7.sha1" || 
                    subFilter == "adbe.x509.rsa_sha1" || subFilter == "ETSI.CAdES.detached")
				{
					signature = new PdfComputedDigitalSignature(signatureDictionary);
				}
			}

            CopyPartition(partitionFlag);
		}

		/// <summary>
		/// Gets or sets associated digital signature dictionary.
		/// </summary>
		/// <returns>Associated digital signature dictionary.</returns>
		public PdfBaseDigitalSignature Signature
		{
			get
			{
				return signature;
			}
			set
			{
				this.signature = value;

				// Setting null also removes V, so the stored value and the property never
				// disagree.
				if (signature == null)
				{
					OrderForm[PdfNames.V] = null;
				}
				else
				{
					OrderForm[PdfNames.V] = (PdfCosObject)(signature.BuildPage);
				}

				// Every assignment redraws the stamp, even when the same signature is assigned
				// again.
				CreateAppearance();
			}
		}

		/// <summary>
		/// Gets or sets specifies set of form fields that should be locked after signing this signature field.
		/// </summary>
		/// <returns>Specifies set of form fields that should be locked after signing this signature field.</returns>
		public PdfSignatureLockFieldAction LockFieldAction
		{
			get
			{
				return lockFieldAction;
			}
			set
			{
				// The lock object is stored by reference, so later changes to it still reach this
				// field's Lock entry.
				lockFieldAction = value;

				if (lockFieldAction == null)
				{
					OrderForm[PdfNames.Lock] = null;
				}
				else
				{
					OrderForm[PdfNames.Lock] = lockFieldAction.CosDictionary;
				}
			}
		}

		/// <summary>
		/// Create appearance.
		/// </summary>
		protected internal override void CreateAppearance()
		{
			// The stamp is drawn only on the first widget; the as-cast gives null if that widget
			// is not a PdfSignatureWidget.
			PdfSignatureWidget acro = Widgets[0] as PdfSignatureWidget;

			if (this.signature == null)
			{
				acro.NormalAppearance = null;
				return;
			}

			acro.UpdateAssistant(true);
		}
    }
}
