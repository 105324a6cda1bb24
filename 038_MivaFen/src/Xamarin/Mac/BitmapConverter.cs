using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Represents a class that helps to manipulate a PDF stream object 
	/// with EmbeddedFile type as embedded file content.  
	/// </summary>
	internal class BitmapConverter
	{
		private PdfCosStream stream;

		#region Constructors

		internal BitmapConverter()
		{
			stream = new PdfCosStream();
		}

		internal BitmapConverter(PdfCosStream stream)
		{
			this.stream = stream;
		}
		#endregion

		#region Internal Properties

		internal PdfCosStream DetachQueue
		{
			get
			{
				return stream;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the file content.
		/// </summary>
		internal byte[] ExtractWindow
		{
			get
			{
				return (stream.DecodedStream as PdfBlockStream).ToArray();
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				// The content is stored compressed, so Filter is set to FlateDecode and DL holds
				// the decoded length. A 1000-byte input gives DL 1000 and Params Size 1000,
				// whatever the compressed size.
				stream.InternalStream = Filter.BuildActivity(new MemoryStream(value));
				stream[PdfNames.Filter] = PdfNames.FlateDecode;
				stream[PdfNames.DL] = new PdfCosNumber(value.Length);
				// Params is created on first use, so that Size can be written even for a new
				// stream.
				PdfCosDictionary paramsDictionary = stream[PdfNames.Params] as PdfCosDictionary;
				if (paramsDictionary == null)
				{
					paramsDictionary = new PdfCosDictionary();
					stream[PdfNames.Params] = paramsDictionary;
				}
				paramsDictionary[PdfNames.Size] = new PdfCosNumber(value.Length);
				// Replacing the content also stamps ModDate with the local time. Assign ChangeNode
				// afterwards to keep a different date.
				ChangeNode = DateTime.Now;
			}
		}

		/// <summary>
		/// Gets or sets the MIME content type of the file. Example: "text/plain", "text/html", "application/pdf".
		/// </summary>
		internal string JoinPlugin
		{
			get
			{
				// A missing Subtype yields an empty string. Otherwise the leading character is cut
				// before the value is passed on.
				string result = stream.AddDomain("Subtype", "");
				if (result.Length > 0)
				{
					result = ReferenceSite.PrintServer(result.Substring(1));
				}
				return result;
			}
			set
			{
				ReferenceSite.ChangeNode(value);
				// The value is stored as a name, so the slash is prepended here and stripped again
				// by the getter.
				stream[PdfNames.Subtype] = new PdfCosName("/" + value);
			}
		}

		/// <summary>
		/// Gets or sets date and time when the attachment was created.
		/// </summary>
		internal DateTime PrintDockingPane
		{
			get
			{
				// DateTime.MinValue means "no date": either Params or CreationDate is absent, or
				// the entry is empty.
				DateTime result = DateTime.MinValue;
				PdfCosDictionary paramsDictionary = stream[PdfNames.Params] as PdfCosDictionary;
				if (paramsDictionary != null)
				{
					string value = paramsDictionary.AddDomain("CreationDate", "");
					if (value != "")
					{
						result = ResourceTable.DisconnectPlugin(value);
					}
				}
				return result;
			}
			set
			{
				PdfCosDictionary paramsDictionary = stream[PdfNames.Params] as PdfCosDictionary;
				if (paramsDictionary == null)
				{
					paramsDictionary = new PdfCosDictionary();
					stream[PdfNames.Params] = paramsDictionary;
				}
				paramsDictionary[PdfNames.CreationDate] = new PdfCosString(ResourceTable.DisconnectCommand(value));
			}
		}

		/// <summary>
		/// Gets or sets date and time when attachment was last modified. 
		/// </summary>
		public DateTime ChangeNode
		{
			get
			{
				// As for the creation date, MinValue is returned when Params or ModDate is missing
				// or empty.
				DateTime result = DateTime.MinValue;
				PdfCosDictionary paramsDictionary = stream[PdfNames.Params] as PdfCosDictionary;
				if (paramsDictionary != null)
				{
					string value = paramsDictionary.AddDomain("ModDate", "");
					if (value != "")
					{
						result = ResourceTable.DisconnectPlugin(value);
					}
				}
				return result;
			}
			set
			{
				PdfCosDictionary paramsDictionary = stream[PdfNames.Params] as PdfCosDictionary;
				if (paramsDictionary == null)
				{
					paramsDictionary = new PdfCosDictionary();
					stream[PdfNames.Params] = paramsDictionary;
				}
				paramsDictionary[PdfNames.ModDate] = new PdfCosString(ResourceTable.DisconnectCommand(value));
			}
		}
		#endregion
	}
}
