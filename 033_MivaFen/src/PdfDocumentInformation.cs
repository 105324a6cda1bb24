using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

namespace MivaFen
{
	/// <summary>
	/// Represents fixed format document information.
	/// </summary>
	public class PdfDocumentInformation
	{
		#region Members

    private PdfCosDictionaryContainer docInfo;

		#endregion

		#region Constructor

      /// <summary>
      /// Creates document information with default creator, producer and dates.
      /// </summary>
        public PdfDocumentInformation() : this(new PdfCosDictionaryContainer())
        {
            // Only the parameterless constructor fills defaults; loaded information is left as
            // found.
            Creator = "MivaFen (http://www.docproducer.example)";
            Producer = "MivaFen (http://www.docproducer.example)";
            CreationDate = DateTime.Now;
            ModifyDate = DateTime.Now;
        }

    internal PdfDocumentInformation(PdfCosDictionaryContainer docInfo)
		{
			this.docInfo = docInfo;
		}

		#endregion

		#region Internal Members

    internal PdfCosDictionaryContainer DocInfo
		{
			get
			{
				return docInfo;
			}
		}

    #endregion

    #region Public Members

    /// <summary>
    /// Gets document information in the form of COS (Carousel Object System) dictionary.
    /// </summary>
    public PdfCosDictionary CosDictionary
    {
      get
      {
        return docInfo;
      }
    }

		/// <summary>
		/// Gets or sets document title.
		/// </summary>
		public string Title
		{
			get
			{
				// A missing entry reads as an empty string, never null.
				return docInfo.GetStringValue("/Title", "");
			}

			set
			{
				InternalSetString(PdfNames.Title, value);
			}
		}

		/// <summary>
		/// Gets or sets the name of the person who created the document.
		/// </summary>
		public string Author
		{
			get
			{
				return docInfo.GetStringValue("/Author", "");
			}

			set
			{
				InternalSetString(PdfNames.Author, value);
			}
		}

		/// <summary>
		/// Gets or sets document subject.
		/// </summary>
		public string Subject
		{
			get
			{
				return docInfo.GetStringValue("/Subject", "");
			}

			set
			{
				InternalSetString(PdfNames.Subject, value);
			}
		}

		/// <summary>
		/// Gets or sets document related keywords.
		/// </summary>
		public string Keywords
		{
			get
			{
				return docInfo.GetStringValue("/Keywords", "");
			}

			set
			{
				InternalSetString(PdfNames.Keywords, value);
			}
		}

		/// <summary>
		/// Gets or sets document creator.
		/// </summary>
		public string Creator
		{
			get
			{
				return docInfo.GetStringValue("/Creator", "");
			}

			set
			{
				InternalSetString(PdfNames.Creator, value);
			}
		}

		/// <summary>
		/// Gets or sets document producer.
		/// </summary>
		public string Producer
		{
			get
			{
				return docInfo.GetStringValue("/Producer", "");
			}

			set
			{
				InternalSetString(PdfNames.Producer, value);
			}
		}

		/// <summary>
		/// Gets or sets the date and time the document was created.
		/// </summary>
		public DateTime CreationDate
    {
      get
      {
        string date = docInfo.GetStringValue("/CreationDate", "");
        
        // A missing date reads as DateTime.MinValue.
        if (date.Length == 0)
        {
          return DateTime.MinValue;
        }
        else
        {
          return PdfDateHelper.ToDateTime(date);
        }
      }

      set
      {
        // DateTime.MinValue removes the entry, matching what the getter returns when none is
        // stored.
        string date = value == DateTime.MinValue ? null : PdfDateHelper.ToCosDateString(value);
				InternalSetString(PdfNames.CreationDate, date);
      }
    }

    /// <summary>
    /// Gets or sets the date and time the document was modified.
    /// </summary>
    public DateTime ModifyDate
		{
			get
			{
        string date = docInfo.GetStringValue("/ModDate", "");

        if (date.Length == 0)
        {
          return DateTime.MinValue;
        }
        else
        {
          return PdfDateHelper.ToDateTime(date);
        }
      }

      set
      {
        string date = value == DateTime.MinValue ? null : PdfDateHelper.ToCosDateString(value);
				InternalSetString(PdfNames.ModDate, date);
			}
		}

		#region Private Members

		/// <summary>
		/// Null removes the key rather than storing an empty string.
		/// </summary>
		private void InternalSetString(Core.Cos.PdfCosName index, string value)
		{
			if (value == null)
			{
				docInfo[index] = null;
			}
			else
			{
				docInfo[index] = new PdfCosString(value);
			}
		}

		#endregion

		#endregion
	}
}
