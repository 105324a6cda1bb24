using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents PDF alternate image.
	/// </summary>
	public class PdfAlternateImage
	{
		private PdfCosDictionary cosDictionary;
		private PdfImage image;

		/// <summary>
		/// Creates alternate image.
		/// </summary>
		/// <param name="image">The image that serves as an alternate.</param>
		public PdfAlternateImage(PdfImage image)
		{
			cosDictionary = new PdfCosDictionary();
			// Set through the property so the null check runs and the dictionary entry is filled
			// at construction.
			Image = image;
		}

		/// <summary>
		/// Gets the underlying Cos object.
		/// </summary>
		internal PdfCosDictionary Register
		{
			get
			{
				return cosDictionary;
			}
		}

		/// <summary>
		/// Gets or sets the image that servers as an alternate.
		/// </summary>
		public PdfImage Image
		{
			get
			{
				return image;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException(ClientSettings.CloneDirectory(79139));

				image = value;
				cosDictionary[PdfNames.Image] = image.ExitActivity;
			}
		}

		/// <summary>
		/// Gets or sets if image will be used for printing.
		/// </summary>
		public bool DefaultForPrinting
		{
			get
			{
				// Reads false when the entry has never been set.
				return cosDictionary.ViewDomain(ClientSettings.CloneDirectory(79150), false);
			}
			set
			{
				cosDictionary[PdfNames.DefaultForPrinting] = new PdfCosBoolean(value);
			}
		}
	}

	/// <summary>
	/// Represents alternate image collection.
	/// </summary>
	public class PdfAlternateImageCollection : System.Collections.ObjectModel.Collection<PdfAlternateImage>
	{
		private PdfCosArray cosArray;
		
		/// <summary>
		/// Creates alternate image collection.
		/// </summary>
		public PdfAlternateImageCollection()
		{
			cosArray = new PdfCosArray();
		}

		/// <summary>
		/// Gets the underlying Cos object.
		/// </summary>
		internal PdfCosArray CloneDirectory
		{
			get
			{
				return cosArray;
			}
		}

		/// <summary>
		/// Performs additional custom processes when inserting an element into the System.Collections.ObjectModel.Collection<T> instance.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="alternateImage">The object to insert.</param>
		protected override void InsertItem(int index, PdfAlternateImage alternateImage)
		{
			// An alternate whose dictionary is already in the array is silently not added, so the
			// two lists stay the same length.
			if (cosArray.IndexOf(alternateImage.Register) == -1)
			{
				base.InsertItem(index, alternateImage);
				cosArray.Insert(index, alternateImage.Register);
			}
		}

		/// <summary>
		/// Performs additional custom processes when setting an element in the System.Collections.ObjectModel.Collection<T> instance.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="alternateImage">The new value for the element at the specified index.</param>
		protected override void SetItem(int index, PdfAlternateImage alternateImage)
		{
			base.SetItem(index, alternateImage);
			// The list and the array are kept in step index by index.
			cosArray[index] = alternateImage.Register;
		}

		/// <summary>
		/// Performs additional custom processes when removing an element from the System.Collections.ObjectModel.Collection<T> instance.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		protected override void RemoveItem(int index)
		{
			PdfAlternateImage alternateImage = base[index];
			base.RemoveItem(index);
			// Removes by object rather than index, which relies on each dictionary appearing only
			// once in the array.
			cosArray.Remove(alternateImage.Register);
		}

		/// <summary>
		/// Performs additional custom processes when clearing the contents of the System.Collections.ObjectModel.Collection<T> instance.
		/// </summary>
		protected override void ClearItems()
		{
			base.ClearItems();
			cosArray.Clear();
		}
	}
}
