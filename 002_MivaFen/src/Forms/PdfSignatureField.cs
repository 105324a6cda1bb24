using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents signature field.
	/// </summary>
	public class PdfSignatureField : PdfField
	{
		private PdfBaseDigitalSignature signature;
		private PdfSignatureLockFieldAction lockProperties;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSignatureField"/> class with the specified name.
		/// </summary>
		/// <param name="name">The field's name. Partial names are acceptable. Full name is concatenation of all names of all parent fields plus this name, separated by '.' character</param>
		public PdfSignatureField(string name)
			: base(name)
		{
			// The tree node is filled before the dictionary so the field is placed under its
			// parents by name.
			ValidateName(name);

			Type = PdfFieldType.Signature;
			FieldDictionary[PdfNames.FT] = PdfNames.Sig;
			FieldDictionary[PdfNames.T] = new PdfCosString(name);

			FieldDictionary[PdfNames.Type] = PdfNames.Annot;
			FieldDictionary[PdfNames.Subtype] = PdfNames.Widget;
			FieldDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			FieldDictionary[PdfNames.F] = new PdfCosNumber(4);
			PdfCosDictionary borderStyle = new PdfCosDictionary();
			borderStyle[PdfNames.S] = PdfNames.S;
			borderStyle[PdfNames.W] = new PdfCosNumber(1);
			FieldDictionary[PdfNames.BS] = borderStyle;
			
			// Registration returns the dictionary that holds the field's kids; it must come before
			// LoadWidgets.
			this.RootDictionary = FormFieldHelper.ExpandDottedName(FieldDictionary);
			LoadWidgets();
		}

		internal PdfSignatureField(string name, PdfCosDictionary dictionary, bool register)
			: base(name)
		{
			Type = PdfFieldType.Signature;
			this.FieldDictionary = dictionary;

			{
				// An existing lock entry is wrapped so LockFieldAction reflects what the loaded
				// file already holds.
				PdfCosDictionary lockDictionary = this.FieldDictionary[PdfNames.Lock] as PdfCosDictionary;
				if (lockDictionary != null)
				{
					this.lockProperties = new PdfSignatureLockFieldAction(lockDictionary);
				}
			}

			if (register)
			{
				this.RootDictionary = FormFieldHelper.ExpandDottedName(dictionary);
			}

			{
				// Only these three sub-filters are turned into a signature object; any other value
				// leaves Signature null even when a value dictionary exists.
				PdfCosDictionary signatureDictionary = this.FieldDictionary[PdfNames.V] as PdfCosDictionary;
				if (signatureDictionary != null)
				{
					string subFilter = signatureDictionary.GetKeyValueAsString(PdfNames.SubFilter, "");
					if ((subFilter == "/adbe.pkcs7.detached") || (subFilter == "/adbe.pkcs7.sha1") || (subFilter == "/ETSI.CAdES.detached"))
					{
						this.signature = new PdfComputedDigitalSignature(signatureDictionary);
					}
				}
			}

			LoadWidgets();
		}

		/// <summary>
		/// Gets or sets the digital signature.
		/// </summary>
		public PdfBaseDigitalSignature Signature
		{
			get
			{
				return this.signature;
			}

			set
			{
				this.signature = value;
				if (this.signature == null)
				{
					// Setting null removes the value entry so the field reads as unsigned.
					this.FieldDictionary[PdfNames.V] = null;
				}
				else
				{
					this.FieldDictionary[PdfNames.V] = this.signature.SignatureDictionary;
				}
				// The appearance is rebuilt on every assignment, including null, which clears it.
				CreateAppearance();
			}
		}

		/// <summary>
		/// Gets or sets the property that determines which signature field will be locked after this filed is signed.
		/// </summary>
		public PdfSignatureLockFieldAction LockFieldAction
		{
			get
			{
				return this.lockProperties;
			}

			set
			{
				this.lockProperties = value;
				if (this.lockProperties == null)
				{
					this.FieldDictionary[PdfNames.Lock] = null;
				}
				else
				{
					// The setter keeps the object's own dictionary, so later changes to the action
					// show up in the field without setting it again.
					this.FieldDictionary[PdfNames.Lock] = this.lockProperties.Dictionary;
				}
			}
		}

		protected internal override void CreateAppearance()
		{
			// Only the first widget is updated, and it is assumed to be a signature widget.
			PdfSignatureWidget widget = this.Widgets[0] as PdfSignatureWidget;
			if (this.signature == null)
			{
				widget.NormalAppearance = null;
				return;
			}

			widget.GenerateAppearance();
		}
	}
}
