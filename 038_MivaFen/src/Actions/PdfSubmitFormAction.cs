/*
 * Models a form-submission action whose options all live in one integer flags entry of the action
 * dictionary. Each boolean property tests or toggles a single bit, and every setter first reads
 * the current flags so the other bits survive. DataFormat handles three bits together as one
 * format choice. Field names are cached in a list that is filled from the dictionary's string
 * entries on load and copied back only when Fields is assigned.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Actions
{
	public class PdfSubmitFormAction : PdfAction
	{
		protected List<string> fields;

		public PdfSubmitFormAction()
			: base(PdfActionType.SubmitForm)
		{
			this.CosAction[PdfNames.S] = PdfNames.SubmitForm;
			this.fields = new List<string>();
			// Setting false sets bit 1, so a new action starts with flags 1.
			this.SubmitFields = false;
			// FDF clears the three format bits, which leaves flags at 1.
			this.DataFormat = PdfSubmitDataFormat.FDF;
		}

		internal PdfSubmitFormAction(PdfCosDictionary addressInstance, Dictionary<PdfCosDictionary, PdfAction> queryHeader)
			: base(PdfActionType.SubmitForm, addressInstance, queryHeader)
		{
			this.fields = new List<string>();

			// Only string items are loaded, and other kinds in the array are ignored.
			PdfCosArray a = addressInstance.CloneEmulator(FileCollection.DetachQueue(453291), null);
			if (a != null)
			{
				for (int i = 0; i < a.Length; i++)
				{
					PdfCosString b = a.DisconnectSymbol(i) as PdfCosString;
					if (b != null)
					{
						this.fields.Add(b.Value);
					}
				}
			}
		}

		public string Url
		{
			get
			{
				string a = "";
				PdfCosDictionary b = this.CosAction[PdfNames.F] as PdfCosDictionary;

				// Reads the file specification sub-dictionary when there is one, and otherwise the
				// action dictionary itself.
				if (b != null)
				{
					a = b.AddDomain(FileCollection.DetachQueue(463), "");
				}
				else
				{
					a = this.CosAction.AddDomain(FileCollection.DetachQueue(463), "");
				}

				return a;
			}

			set
			{
				PdfCosDictionary a = this.CosAction[PdfNames.F] as PdfCosDictionary;
				if (a == null)
				{
					a = new PdfCosDictionary();
					// A new sub-dictionary is tagged as a URL file system before the address is
					// stored in it.
					a[PdfNames.FS] = PdfNames.URL;
					this.CosAction[PdfNames.F] = a;
				}

				a[PdfNames.F] = new PdfCosString(value);
			}
		}

		public PdfSubmitDataFormat DataFormat
		{
			get
			{
				PdfSubmitDataFormat d = PdfSubmitDataFormat.FDF;

				int a = CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);

				// Bits are checked from highest to lowest, so 256 wins over 32 and 4. For example,
				// flags 260 (256|4) reads as Pdf. With no format bit set, the format reads as FDF.
				if ((a & 256) == 256)
				{
					d = PdfSubmitDataFormat.Pdf;
				}
				else if ((a & 32) == 32)
				{
					d = PdfSubmitDataFormat.XFDF;
				}
				else if ((a & 4) == 4)
				{
					d = PdfSubmitDataFormat.HTML;
				}
				else
				{
					d = PdfSubmitDataFormat.FDF;
				}

				return d;
			}

			set
			{
				int a = this.CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);

				// Each case sets at most one of the bits 4, 32 and 256, clears the other two, and
				// keeps every other flag. For example, flags 5 set to XFDF becomes 33. A value not
				// listed here leaves the flags as they were, but they are still written back.
				switch (value)
				{
					case PdfSubmitDataFormat.FDF:
						a = a & ~4;
						a = a & ~32;
						a = a & ~256;
						break;
					case PdfSubmitDataFormat.HTML:
						a = a | 4;
						a = a & ~32;
						a = a & ~256;
						break;
					case PdfSubmitDataFormat.Pdf:
						a = a & ~4;
						a = a & ~32;
						a = a | 256;
						break;
					case PdfSubmitDataFormat.XFDF:
						a = a & ~4;
						a = a | 32;
						a = a & ~256;
						break;
				}

				this.CosAction[PdfNames.Flags] = new PdfCosNumber(a);
			}
		}

		public List<string> Fields
		{
			get
			{
				return this.fields;
			}

			set
			{
				if (value == null)
				{
					this.CosAction[PdfNames.Fields] = null;
				}
				else
				{
					this.fields = value;
					PdfCosArray arr = this.CosAction[PdfNames.Fields] as PdfCosArray;
					if (arr == null)
					{
						arr = new PdfCosArray();
						this.CosAction[PdfNames.Fields] = arr;
					}

					// The existing array is refilled to mirror the list. Later changes to the list
					// are not copied until Fields is assigned again.
					arr.Clear();
					for (int i = 0; i < this.fields.Count; i++)
					{
						PdfCosString p = new PdfCosString(this.fields[i]);
						arr.Add(p);
					}
				}
			}
		}

		public bool SubmitFields
		{
			get
			{
				bool val = true;

				int flags = this.CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);
				// Bit 1 set reads as false. A missing entry reads as 0, which gives true.
				bool re = (flags & 1) == 1;
				if (re)
				{
					val = false;
				}

				return val;
			}

			set
			{
				int val = this.CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);

				if (value)
				{
					// Masking with 0xFFFE clears bit 1 and keeps the bits up to 32768, which
					// covers every flag used here. For example, 3 becomes 2.
					val = val & 0xFFFE;
				}
				else
				{
					val = val | 1;
				}

				this.CosAction[PdfNames.Flags] = new PdfCosNumber(val);
			}
		}

		/// <summary>
		/// This and each property after it follow one pattern. The getter tests a single bit and
		/// reads false when flags is missing. The setter ORs that bit into, or masks it out of, the
		/// current value and writes the whole number back.
		/// </summary>
		public bool IncludeNoValueFields
		{
			get
			{
				bool val = false;

				int flags = this.CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);
				bool re = (flags & 2) == 2;
				if (re)
				{
					val = true;
				}

				return val;
			}

			set
			{
				int val = this.CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);

				if (value)
				{
					val = val | 2;
				}
				else
				{
					// ~2 clears only this bit, so flags 7 becomes 5.
					val = val & (~2);
				}

				this.CosAction[PdfNames.Flags] = new PdfCosNumber(val);
			}
		}

		public bool UseHttpGet
		{
			get
			{
				bool val = false;

				int flags = this.CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);
				// Bit value 8. Flags 9 reads true here, while SubmitFields reads false for the
				// same value.
				bool re = (flags & 8) == 8;
				if (re)
				{
					val = true;
				}

				return val;
			}

			set
			{
				int val = this.CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);

				if (value)
				{
					// For example, flags 1 set to true becomes 9.
					val = val | 8;
				}
				else
				{
					val = val & (~8);
				}

				this.CosAction[PdfNames.Flags] = new PdfCosNumber(val);
			}
		}

		public bool SubmitCoordinates
		{
			get
			{
				bool val = false;

				int flags = this.CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);
				// Bit value 16. Flags 48 reads true here and also reads as XFDF.
				bool re = (flags & 16) == 16;
				if (re)
				{
					val = true;
				}

				return val;
			}

			set
			{
				int val = this.CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);

				if (value)
				{
					val = val | 16;
				}
				else
				{
					val = val & (~16);
				}

				this.CosAction[PdfNames.Flags] = new PdfCosNumber(val);
			}
		}

		public bool IncludeAppendSaves
		{
			get
			{
				bool val = false;

				int flags = this.CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);
				// Bit value 64, which lies between the XFDF bit 32 and the annotations bit 128.
				bool re = (flags & 64) == 64;
				if (re)
				{
					val = true;
				}

				return val;
			}

			set
			{
				int val = this.CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);

				if (value)
				{
					val = val | 64;
				}
				else
				{
					val = val & (~64);
				}

				this.CosAction[PdfNames.Flags] = new PdfCosNumber(val);
			}
		}

		public bool IncludeAnnotations
		{
			get
			{
				bool val = false;

				int flags = this.CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);
				// Bit value 128. Flags 384 reads true here and reads Pdf as the format.
				bool re = (flags & 128) == 128;
				if (re)
				{
					val = true;
				}

				return val;
			}

			set
			{
				int val = this.CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);

				if (value)
				{
					val = val | 128;
				}
				else
				{
					val = val & (~128);
				}

				this.CosAction[PdfNames.Flags] = new PdfCosNumber(val);
			}
		}

		public bool UseCanonicalDateTimeFormat
		{
			get
			{
				bool val = false;

				int flags = this.CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);
				// Bit value 512, directly above the Pdf format bit 256.
				bool re = (flags & 512) == 512;
				if (re)
				{
					val = true;
				}

				return val;
			}

			set
			{
				int val = this.CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);

				if (value)
				{
					val = val | 512;
				}
				else
				{
					val = val & (~512);
				}

				this.CosAction[PdfNames.Flags] = new PdfCosNumber(val);
			}
		}

		public bool ExcludeNonUserAnnotations
		{
			get
			{
				bool val = false;

				int flags = this.CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);
				// Bit value 1024. Clearing it from 1025 leaves 1.
				bool re = (flags & 1024) == 1024;
				if (re)
				{
					val = true;
				}

				return val;
			}

			set
			{
				int val = this.CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);

				if (value)
				{
					val = val | 1024;
				}
				else
				{
					val = val & (~1024);
				}

				this.CosAction[PdfNames.Flags] = new PdfCosNumber(val);
			}
		}

		public bool EmbedForm
		{
			get
			{
				bool val = false;

				int flags = this.CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);
				// Bit value 8192. The 2048 and 4096 bits are not touched by any property in this
				// class.
				bool re = (flags & 8192) == 8192;
				if (re)
				{
					val = true;
				}

				return val;
			}

			set
			{
				int val = this.CosAction.OrderStub(FileCollection.DetachQueue(453411), 0);

				if (value)
				{
					val = val | 8192;
				}
				else
				{
					val = val & (~8192);
				}

				this.CosAction[PdfNames.Flags] = new PdfCosNumber(val);
			}
		}
	}
}
