/*
 * Wraps a PDF output intent dictionary and exposes its entries as typed properties that read from
 * and write straight into that dictionary. The S subtype maps to PdfOutputIntentType, and text
 * entries are stored as PdfCosString values. Assigning null to an optional entry writes null under
 * its key. The destination profile is the one value kept outside the dictionary. It is built from
 * DestOutputProfile when an existing dictionary is wrapped, and after that it changes only through
 * its setter, which also writes it back.
 */
using System;

using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen
{
	/// <summary>
	///     Represents the output intent.
	/// </summary>
	public class PdfOutputIntent
	{
		PdfCosDictionary cosDictionary;
		/// <summary>
		/// Cached profile: the getter returns this field and does not reread DestOutputProfile, so
		/// it is set only by the internal constructor and the DestinationOutputProfile setter.
		/// </summary>
		PdfIccColorSpace destinationOutputProfile;

		/// <summary>
		///     Creates new instance of PDF output intent object.		/// </summary>
		public PdfOutputIntent()
			: this(new PdfCosDictionaryContainer())
		{
			// A new intent starts with a Type entry and an identifier. The identifier cannot be
			// cleared afterwards, because its setter throws on null or empty text.
			cosDictionary[PdfNames.Type] = PdfNames.OutputIntent;
			OutputConditionIdentifier = "Unknow";
		}

		internal PdfOutputIntent(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;

			PdfCosDictionary destOutputProfileCosDictionary = cosDictionary[PdfNames.DestOutputProfile] as PdfCosDictionary;

			if (destOutputProfileCosDictionary != null)
			{
				// The profile dictionary is placed second in a two-element array, after ICCBased.
				// If CreateFromCosColorSpace returns something other than a PdfIccColorSpace, the
				// as cast leaves destinationOutputProfile null.
				PdfCosArray destOutputProfileCosArray = new PdfCosArray();

				destOutputProfileCosArray.Add(PdfNames.ICCBased);
				destOutputProfileCosArray.Add(destOutputProfileCosDictionary);

				destinationOutputProfile = PdfColorSpace.CreateFromCosColorSpace(destOutputProfileCosArray, 1) as PdfIccColorSpace;
			}
		}

		internal PdfCosDictionary DisconnectForm
		{
			get { return cosDictionary; }
			set { cosDictionary = value; }
		}

		/// <summary>
		///     Gets or sets the type of output intent.
		/// </summary>
		public PdfOutputIntentType Type
		{
			get
			{
				PdfOutputIntentType result = PdfOutputIntentType.Unknown;

				// Only GTS_PDFX and GTS_PDFA1 are recognised; any other string from ReplaceContext
				// gives Unknown.
				string subtype = cosDictionary.ReplaceContext("S", "");

				if (subtype == "GTS_PDFX")
				{
					result = PdfOutputIntentType.PdfX;
				}
				else if (subtype == "GTS_PDFA1")
				{
					result = PdfOutputIntentType.PdfA1;
				}

				return result;
			}
			set
			{
				// Unknown throws. PdfX and PdfA1 write the matching name under S, and any other
				// value leaves S as it was.
				if (value == PdfOutputIntentType.Unknown) { throw new ArgumentOutOfRangeException("value", "There is no such output intent type."); }

				if (value == PdfOutputIntentType.PdfX)
				{
					cosDictionary[PdfNames.S] = PdfNames.GTS_PDFX;
				}
				else
				{
					if (value == PdfOutputIntentType.PdfA1)
					{
						cosDictionary[PdfNames.S] = PdfNames.GTS_PDFA1;
					}
				}
			}
		}

		/// <summary>
		///     Gets or sets the output condition
		/// </summary>
		public string OutputCondition
		{
			get { return cosDictionary.ReplaceContext("OutputCondition", null); }
			set
			{
				if (value == null)
				{
					cosDictionary[PdfNames.OutputCondition] = null;

					return;
				}

				cosDictionary[PdfNames.OutputCondition] = new PdfCosString(value);
			}
		}

		/// <summary>
		///     Gets or sets the output condition identifier.
		/// </summary>
		public string OutputConditionIdentifier
		{
			get { return cosDictionary.ReplaceContext("OutputConditionIdentifier", null); }
			set
			{
				// Both null and empty text throw ArgumentNullException, so a value written here is
				// never empty.
				if (string.IsNullOrEmpty(value)) { throw new ArgumentNullException("value"); }

				cosDictionary[PdfNames.OutputConditionIdentifier] = new PdfCosString(value);
			}
		}

		/// <summary>
		///     Gets or sets the registry name.
		/// </summary>
		public string RegistryName
		{
			get { return cosDictionary.ReplaceContext("RegistryName", null); }
			set
			{
				if (value == null)
				{
					cosDictionary[PdfNames.RegistryName] = null;

					return;
				}

				cosDictionary[PdfNames.RegistryName] = new PdfCosString(value);
			}
		}

		/// <summary>
		///     Gets or sets an human-readable information about the destination output intent. 
		/// </summary>
		public string Info
		{
			get { return cosDictionary.ReplaceContext("Info", null); }
			set
			{
				if (value == null)
				{
					cosDictionary[PdfNames.Info] = null;

					return;
				}

				cosDictionary[PdfNames.Info] = new PdfCosString(value);
			}
		}

		/// <summary>
		///     Gets or sets the destination output profile.
		/// </summary>
		public PdfIccColorSpace DestinationOutputProfile
		{
			get { return destinationOutputProfile; }
			set
			{
				destinationOutputProfile = value;

				if (destinationOutputProfile == null)
				{
					cosDictionary[PdfNames.DestOutputProfile] = null;
				}
				else
				{
					// Stores element 1 of the profile's DisposeServer as DestOutputProfile,
					// updating the field and the entry together.
					cosDictionary[PdfNames.DestOutputProfile] = destinationOutputProfile.DisposeServer[1];
				}
			}
		}
	}
}
