using System;
using System.Collections.ObjectModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen
{
	/// <summary>
	/// Represents PDF/A-1 or PDF/X output intent.
	/// </summary>
	public class PdfOutputIntent
	{
		private PdfCosDictionary dictionary;
		private PdfIccColorSpace destinationProfile;

		/// <summary>
		/// Initializes new instance of class PdfOutputIntent.
		/// </summary>
		public PdfOutputIntent()
			: this(new PdfCosDictionaryContainer())
		{
			dictionary[PdfNames.Type] = PdfNames.OutputIntent;
            // The identifier setter rejects null and empty values, so a new intent always starts
            // with a non-empty identifier.
            OutputConditionIdentifier = ClientSettings.CloneDirectory(800);
		}

		/// <summary>
		/// Initializes new instance of class PdfOutputIntent.
		/// </summary>
		/// <param name="dictionary">Dictionary defining output PDF/A-1 or PDF/X intent.</param>
		internal PdfOutputIntent(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;

            PdfCosDictionary profileDictionary = dictionary[PdfNames.DestOutputProfile] as PdfCosDictionary;
			if (profileDictionary != null)
			{
				// The profile is wrapped as a two-element [ICCBased, profile] array for the colour
				// space factory. If the result is not an ICC colour space, destinationProfile
				// stays null.
				PdfCosArray colorSpaceArray = new PdfCosArray();
				colorSpaceArray.Add(PdfNames.ICCBased);
				colorSpaceArray.Add(profileDictionary);
				this.destinationProfile = PdfColorSpace.CreateFromCosColorSpace(colorSpaceArray, 1) as PdfIccColorSpace;
			}
		}

		/// <summary>
		/// Gets or sets dictionary encapsulated by current object.
		/// </summary>
		internal PdfCosDictionary Register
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

		/// <summary>
		/// Gets or sets output intent type.
		/// </summary>
		public PdfOutputIntentType Type
		{
			get
			{
				// An absent S entry, or any value other than the two recognised strings, reads as
				// Unknown.
				PdfOutputIntentType result = PdfOutputIntentType.Unknown;
                string outputIntent = dictionary.ViewCommand(ClientSettings.CloneDirectory(496), "");
                if (outputIntent == ClientSettings.CloneDirectory(501))
				{
					result = PdfOutputIntentType.PdfX;
				}
                else if (outputIntent == ClientSettings.CloneDirectory(520))
                {
					result = PdfOutputIntentType.PdfA1;
				}

				return result;
			}

			set
			{
				if (value == PdfOutputIntentType.Unknown)
				{
                    // Unknown cannot be written, because it only describes an unrecognised S
                    // value.
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(541), ClientSettings.CloneDirectory(550));
				}
                else if (value == PdfOutputIntentType.PdfX)
				{
                    dictionary[PdfNames.S] = PdfNames.GTS_PDFX;
				}
				else if (value == PdfOutputIntentType.PdfA1)
				{
                    dictionary[PdfNames.S] = PdfNames.GTS_PDFA1;
				}
			}
		}

		/// <summary>
		/// Describes condition under which the document will be reproduced.
		/// </summary>
		public string OutputCondition
		{
			get
			{
                // Unlike the file specification getters, these optional entries read as null when
                // absent.
                return dictionary.ViewCommand(ClientSettings.CloneDirectory(625), null);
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
		/// Contains the identifier of the condition, taken from a recognized external registry or standard.
		/// </summary>
		public string OutputConditionIdentifier
		{
			get
			{
                return dictionary.ViewCommand(ClientSettings.CloneDirectory(658), null);
			}

			set
			{
				if (string.IsNullOrEmpty(value))
				{
                    // The identifier is required, so empty strings are rejected as well as null.
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(711));
				}

                dictionary[PdfNames.OutputConditionIdentifier] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Contains URL of the registry in which the condition identifier was registered.
		/// </summary>
		public string RegistryName
		{
			get
			{
                return dictionary.ViewCommand(ClientSettings.CloneDirectory(762), null);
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
		/// A text string with additional human-readable information about the output condition.
		/// </summary>
		public string Info
		{
			get
			{
                return dictionary.ViewCommand(ClientSettings.CloneDirectory(789), null);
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
		/// Gets or sets output intent ICC profile color space.
		/// </summary>
		public PdfIccColorSpace DestinationOutputProfile
		{
			get
			{
				return destinationProfile;
			}

			set
			{
				// The cached colour space and the DestOutputProfile entry are updated together so
				// both describe the same profile.
				destinationProfile = value;

				if (destinationProfile == null)
				{
                    dictionary[PdfNames.DestOutputProfile] = null;
				}
				else
				{
                    // Element 1 is the profile, matching the [ICCBased, profile] layout built in
                    // the constructor.
                    dictionary[PdfNames.DestOutputProfile] = destinationProfile.CleanSolution[1];
				}
			}
		}
	}

	/// <summary>
	/// Represents collection of PdfOutputIntent objects.
	/// </summary>
	public class PdfOutputIntentCollection : Collection<PdfOutputIntent>
	{
		private PdfCosArray array;

		/// <summary>
		/// Initializes new instance of class PdfOutputIntentCollection.
		/// </summary>
		public PdfOutputIntentCollection()
		{
			array = new PdfCosArray();
		}

		/// <summary>
		/// Initializes new instance of class PdfOutputIntentCollection.
		/// </summary>
		internal PdfOutputIntentCollection(PdfCosArray array)
		{
			this.array = array;
			for (int i = 0; i < array.Length; i++)
			{
                // Only dictionary entries become items; any other entry stays in the array without
                // a matching item.
                PdfCosDictionary intentDictionary = array[i] as PdfCosDictionary;
				if (intentDictionary != null)
				{
                    PdfOutputIntent intent = new PdfOutputIntent(intentDictionary);
					// base.InsertItem is used so loading does not insert the dictionaries into the
					// array a second time.
					base.InsertItem(Count, intent);
				}
			}
		}

		/// <summary>
		/// Gets or sets cos array encapsulated by current object.
		/// </summary>
		internal PdfCosArray CloneDirectory
		{
			// Replacing the array does not reload the items, so the caller must keep the two
			// consistent.
			get
			{
				return array;
			}

			set
			{
				array = value;
			}
		}

		/// <summary>
		/// Inserts an item into the Collection{T} at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="newItem">The object to insert.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">index is not a valid index in the Collection{T}.</exception>
		protected override void InsertItem(int index, PdfOutputIntent newItem)
		{
			// IndexOf uses default equality, so adding an instance that is already present changes
			// neither the list nor the array.
			if (IndexOf(newItem) == -1)
			{
				base.InsertItem(index, newItem);

				// The array is inserted at the same index, so its order mirrors the item order.
				array.Insert(index, newItem.Register);
			}
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="newItem">The new value for the element at the specified index.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">index is not a valid index in the Collection{T}.</exception>
		protected override void SetItem(int index, PdfOutputIntent newItem)
		{
			base.SetItem(index, newItem);
			array[index] = newItem.Register;
		}

		/// <summary>
		/// Removes the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">index is not a valid index in the Collection{T}.</exception>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			array.RemoveAt(index);
		}

		/// <summary>
		/// Removes all elements from the Collection{T}.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			array.Clear();
		}
	}
}
