/*
 * Wraps a low-level PDF stream that holds a file's bytes. It reads and writes the content, a path
 * string stored as a name, and two dates kept in the stream's Params dictionary. Every setter that
 * touches Params creates that dictionary when it is missing. Setting the content also sets
 * ReduceAspect to the current time. The date getters return DateTime.MinValue when the value is
 * absent.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
	internal class FileType
	{
		private PdfLowLevelStream stream;

		/// <summary>
		/// Starts with a new empty stream; the other constructor keeps a reference to the stream it
		/// is given.
		/// </summary>
		internal FileType()
		{
			this.stream = new PdfLowLevelStream();
		}

		internal FileType(PdfLowLevelStream stream)
		{
			this.stream = stream;
		}

		internal PdfLowLevelStream BuildDomain
		{
			get
			{
				return this.stream;
			}
		}

		internal byte[] HideSolution
		{
			get
			{
				byte[] data = (this.stream.SearchMemory as PdfLowLevelMemoryStream).SearchAction();

				return data;
			}
			set
			{
				// Null is rejected before anything changes, so a failed set leaves the stream as
				// it was.
				if (value == null)
				{
					throw new ArgumentNullException("value", "Property Value cannot be null.");
				}

				// The content, Filter, DL and Params.Size are all set from the same array. DL and
				// Size both hold value.Length, the length of the bytes passed in; a 1000-byte
				// array gives 1000 for each.
				this.stream.ChangePartition = PdfStreamUtils.ReplaceConnection(new MemoryStream(value));
				this.stream[PdfName.Filter] = PdfName.FlateDecode;
				this.stream[PdfName.DL] = new PdfLowLevelInteger(value.Length);

				PdfLowLevelDictionary parameters = this.stream[PdfName.Params] as PdfLowLevelDictionary;

				if (parameters == null)
				{
					parameters = new PdfLowLevelDictionary();
					this.stream[PdfName.Params] = parameters;
				}

				parameters[PdfName.Size] = new PdfLowLevelInteger(value.Length);
				// Stamps the current time through ReduceAspect's setter, which writes ModDate into
				// Params.
				this.ReduceAspect = System.DateTime.Now;
			}
		}

		internal string OrderPackage
		{
			get
			{
				string subtype = this.stream.PrintResource("BookmarkFilePath", "");

				// Only strings longer than 32 characters are converted, and only from index 30 on,
				// so a 40-character value is cut to its last 10 characters before SplitBookmark.
				// Shorter values, including the "" default, are returned unchanged.
				if (subtype.Length > 32)
				{
					subtype = PdfLowLevelNameConverter.SplitBookmark(subtype.Substring(30));
				}

				return subtype;
			}
			set
			{
				// The value is encoded by ReduceAspect and stored under Subtype as a name that
				// carries the bookmarkfilePath= prefix.
				string encoded = PdfLowLevelNameConverter.ReduceAspect(value);
				this.stream[PdfName.Subtype] = new PdfLowLevelName("bookmarkfilePath=" + encoded);
			}
		}

		internal DateTime Publish
		{
			get
			{
				// Returns DateTime.MinValue when Params is missing or holds no FileCreationDate
				// text.
				DateTime date = DateTime.MinValue;
				PdfLowLevelDictionary parameters = this.stream[PdfName.Params] as PdfLowLevelDictionary;
				if (parameters != null)
				{
					string text = parameters.PrintResource("FileCreationDate", "");
					if (text != "")
					{
						date = PdfDateConverter.FormatPackage(text);
					}
				}

				return date;
			}
			set
			{
				PdfLowLevelDictionary parameters = this.stream[PdfName.Params] as PdfLowLevelDictionary;

				if (parameters == null)
				{
					parameters = new PdfLowLevelDictionary();
					this.stream[PdfName.Params] = parameters;
				}

				parameters[PdfName.CreationDate] = new PdfLowLevelString(PdfDateConverter.DetachControl(value));
			}
		}

		public DateTime ReduceAspect
		{
			get
			{
				DateTime date = DateTime.MinValue;
				PdfLowLevelDictionary parameters = this.stream[PdfName.Params] as PdfLowLevelDictionary;

				if (parameters != null)
				{
					string text = parameters.PrintResource("DocumentSplitFilterDate", "");
					if (text != "")
					{
						date = PdfDateConverter.FormatPackage(text);
					}
				}

				return date;
			}
			set
			{
				PdfLowLevelDictionary parameters = this.stream[PdfName.Params] as PdfLowLevelDictionary;

				if (parameters == null)
				{
					parameters = new PdfLowLevelDictionary();
					this.stream[PdfName.Params] = parameters;
				}

				parameters[PdfName.ModDate] = new PdfLowLevelString(PdfDateConverter.DetachControl(value));
			}
		}
	}
}
