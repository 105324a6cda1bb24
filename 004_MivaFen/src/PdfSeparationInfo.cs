using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.Android;

namespace MivaFen
{
	/// <summary>
	/// Represents a class that holds information about separations in a print job.
	/// </summary>
	public class PdfSeparationInfo
	{
		private PdfCosDictionary cosDictionary;
		private int[] pageNumbers;
		private PdfColorSpace colorSpace;

		/// <summary>
		/// Creates a new instance of PdfSeparationInfo object.
		/// </summary>
		public PdfSeparationInfo()
		{
			this.cosDictionary = new PdfCosDictionary();
			// A fresh separation stores the name "None" as its colorant, so DeviceColorant reads
			// back "None" before it is ever set.
			this.cosDictionary["DeviceColorant"] = new PdfCosName("None");
		}

		internal PdfSeparationInfo(PdfCosDictionary dictionary, PdfWriter writer)
		{
			this.cosDictionary = dictionary;

			// The dictionary must contain a Pages array. If it is missing or not an array, pages
			// is null and the next line throws.
			PdfCosArray pages = dictionary[PdfNames.Pages] as PdfCosArray;
			this.pageNumbers = new int[pages.Length];

			for (int i = 0; i < this.pageNumbers.Length; i ++)
			{
				// -1 stays when the entry is neither an indirect reference nor a dictionary
				// container. It is then stored as is, without any lookup.
				long id = -1;
				PdfCosIndirectReference reference = pages[i] as PdfCosIndirectReference;

				if (reference != null)
				{
					id = reference.ObjectNumber;
				}
				else
				{
					PdfCosDictionaryContainer container = pages[i] as PdfCosDictionaryContainer;

					if (container != null)
					{
						id = container.OriginalObjectNumber;
					}
				}

				if (id != -1)
				{
					// The page's object number is translated through the writer, and the result is
					// narrowed to int when it is stored.
					id = writer.FindForm(id); 
				}

				this.pageNumbers[i] = (int)id;
			}

			// A color space that is not an array, such as a bare name, is not read here, so
			// ColorSpace stays null in that case.
			PdfCosArray colorSpace = dictionary[PdfNames.ColorSpace] as PdfCosArray;

			if (colorSpace != null)
			{
				this.colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
			}
		}

		internal PdfCosDictionary CosDictionary
		{
			get { return this.cosDictionary; }
			set { this.cosDictionary = value; }
		}


		/// <summary>
		/// Gets or sets an array of 0-based page numbers indicating the pages on which the separation shall be visible.
		/// </summary>
		public int[] Pages
		{
			// The array is returned and stored by reference, so changes made by the caller are
			// seen by this object.
			get { return this.pageNumbers; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value", "Page array can't be null.");
				}

				this.pageNumbers = value;
			}
		}

		/// <summary>
		/// Gets or sets the device colorant to be associated with the separation.
		/// </summary>
		public string DeviceColorant
		{
			get 
			{
				string deviceColorant = this.cosDictionary.GetStringValue("DeviceColorant", string.Empty);

				if (deviceColorant.Length > 0)
				{
					// A value starting with '/' is treated as a name. The slash is stripped, and
					// the rest is passed through PdfName.ProcessName.
					if (deviceColorant[0] == '/')
					{
						deviceColorant = deviceColorant.Substring(1);
						deviceColorant = PdfName.ProcessName(deviceColorant);
					}
				}

				return deviceColorant;
			}

			set 
			{
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("value", "Device colorant is missing.");
				}

				// The leading slash decides the stored type. "/Cyan" is stored as a name, while
				// "Cyan" is stored as a string.
				if (value.StartsWith("/"))
				{
					this.cosDictionary["DeviceColorant"] = new PdfCosName(value);
				}
				else
				{
					this.cosDictionary["DeviceColorant"] = new PdfCosString(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets the colorspace that shall be used to provide the color of the separation if it is not 
		/// available on the output device.
		/// </summary>
		public PdfColorSpace ColorSpace
		{
			get { return this.colorSpace; }
			set 
			{ 
				this.colorSpace = value;

				// Assigning null removes the entry, so the dictionary and the field stay in step.
				if (this.colorSpace == null)
				{
					this.cosDictionary.Remove("ColorSpace");
				}
				else
				{
					this.cosDictionary[PdfNames.ColorSpace] = value.CosObject;
				}
			}
		}
	}
}
