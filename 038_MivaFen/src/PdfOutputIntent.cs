using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen
{
	/// <summary>
	/// Represents an output intent that describes the color characteristics of the intended output device.
	/// </summary>
	public class PdfOutputIntent
	{
		private PdfCosDictionary dictionary;

		private PdfIccColorSpace destinationOutputProfile;

		#region Constructors

		/// <summary>
		/// Initializes new <see cref="PdfOutputIntent"/> instance.
		/// </summary>
		public PdfOutputIntent() : this(new PdfCosDictionaryContainer())
		{
			dictionary[PdfNames.Type] = PdfNames.OutputIntent;
			// A new intent must carry an identifier, since the setter rejects null or empty
			// values. "Custom" serves as that initial value.
			OutputConditionIdentifier = "Custom";
		}

		internal PdfOutputIntent(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
			PdfCosDictionary profile = dictionary[PdfNames.DestOutputProfile] as PdfCosDictionary;
			if (profile != null)
			{
				// The profile stream is wrapped as [/ICCBased profile] so it can be built through
				// the general colour-space factory. The setter reads element 1 of that array back
				// out.
				PdfCosArray iccCosArray = new PdfCosArray();
				iccCosArray.Add(PdfNames.ICCBased);
				iccCosArray.Add(profile);
				// The result is null if the factory yields something other than an ICC colour
				// space. In that case the DestOutputProfile entry stays in the dictionary but is
				// not exposed.
				destinationOutputProfile = PdfColorSpace.CreateFromCosColorSpace(iccCosArray, 1) as PdfIccColorSpace;
			}
		}
		#endregion

		#region Internal Properties

		internal PdfCosDictionary ExtractWindow
		{
			get
			{
				return dictionary;
			}
			set
			{
				dictionary = value;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the conformance value.
		/// </summary>
		public PdfOutputIntentType Type
		{
			get
			{
				PdfOutputIntentType result = PdfOutputIntentType.Unknown;
				string outputIntentInfoName = dictionary.AddDomain("S", "");
				// Any S value other than these two reads as Unknown.
				if (outputIntentInfoName == "GTS_PDFX")
				{
					result = PdfOutputIntentType.PdfX;
				}
				else
				{
					if (outputIntentInfoName == "GTS_PDFA1")
					{
						result = PdfOutputIntentType.PdfA1;
					}
				}
				return result;
			}
			set
			{
				// Unknown cannot be written, so S is never cleared through this property.
				if (value == PdfOutputIntentType.Unknown)
				{
					throw new ArgumentOutOfRangeException("value", "Output intent value must be specified.");
				}
				if (value == PdfOutputIntentType.PdfX)
				{
					dictionary[PdfNames.S] = PdfNames.GTS_PDFX;
				}
				else
				{
					if (value == PdfOutputIntentType.PdfA1)
					{
						dictionary[PdfNames.S] = PdfNames.GTS_PDFA1;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a string that concisely identifies the intended output condition in human-readable form.
		/// </summary>
		public string OutputCondition
		{
			get
			{
				return dictionary.AddDomain("OutputCondition", null);
			}
			set
			{
				if (value == null)
				{
					dictionary[PdfNames.OutputCondition] = null;
				}
				else
				{
					dictionary[PdfNames.OutputCondition] = new PdfCosString(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets a string identifying the intended output device or production condition.
		/// </summary>
		public string OutputConditionIdentifier
		{
			get
			{
				return dictionary.AddDomain("OutputConditionIdentifier", null);
			}
			set
			{
				// Null and empty are both rejected, so the getter returns null only for a
				// dictionary loaded without this entry.
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("value");
				}
				dictionary[PdfNames.OutputConditionIdentifier] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets the name of a registry in which the condition designated by OutputConditionIdentifier is defined.
		/// </summary>
		public string RegistryName
		{
			get
			{
				return dictionary.AddDomain("RegistryName", null);
			}
			set
			{
				if (value == null)
				{
					dictionary[PdfNames.RegistryName] = null;
				}
				else
				{
					dictionary[PdfNames.RegistryName] = new PdfCosString(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets a human-readable text used to supply additional information beyond that in OutputCondition.
		/// </summary>
		public string Info
		{
			get
			{
				return dictionary.AddDomain("Info", null);
			}
			set
			{
				if (value == null)
				{
					dictionary[PdfNames.Info] = null;
				}
				else
				{
					dictionary[PdfNames.Info] = new PdfCosString(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets the color space whose color characteristics shall be used to control rendering for the device.
		/// If not specified the colorspace of the intent is created from the profile defined in the outputintent.
		/// </summary>
		public PdfIccColorSpace DestinationOutputProfile
		{
			get
			{
				return destinationOutputProfile;
			}
			set
			{
				destinationOutputProfile = value;
				if (destinationOutputProfile == null)
				{
					dictionary[PdfNames.DestOutputProfile] = null;
				}
				else
				{
					// Element 1 is the profile stream. The [/ICCBased] wrapper itself is not
					// stored.
					dictionary[PdfNames.DestOutputProfile] = destinationOutputProfile.ReduceMenu[1];
				}
			}
		}
		#endregion
	}
}
