/*
 * Wraps the two PDF objects behind an embedded file. StubManagerAddinService holds a dictionary
 * whose F entry is the file stream. StubTableAddinService wraps that stream and exposes its
 * decoded bytes, a subtype string, and creation and modification dates stored in its Params
 * dictionary. Assigning a stream wrapper to the manager writes it into F, and assigning null
 * removes it, keeping field and dictionary in step. Writing bytes stores them through
 * TextFileStackAddinService.EditNetwork, declares FlateDecode as the filter, records the original
 * length and stamps the modification time.
 */
using System.IO;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	internal class StubManagerAddinService
	{
		private PdfCosDictionary dictionary;
		private StubTableAddinService embeddedFile;

		internal StubManagerAddinService()
		{
			dictionary = new PdfCosDictionary();
		}

		internal StubManagerAddinService(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
			// Only a stream F entry gets a wrapper; any other value leaves embeddedFile null.
			PdfCosStream file = dictionary[MivaFen.Core.PdfNames.F] as PdfCosStream;
			if (file != null)
			{
				embeddedFile = new StubTableAddinService(file);
			}
		}

		/// <summary>
		/// FormSerializerAddinService writes this dictionary into its EF entry when a manager is
		/// assigned.
		/// </summary>
		internal PdfCosDictionary QuoteMenu
		{
			get
			{
				return dictionary;
			}
		}

		internal StubTableAddinService DisconnectForm
		{
			get
			{
				return embeddedFile;
			}

			set
			{
				embeddedFile = value;
				if (embeddedFile != null)
				{
					dictionary[MivaFen.Core.PdfNames.F] = embeddedFile.EditPlugin;
				}
				else
				{
					dictionary[MivaFen.Core.PdfNames.F] = null;
				}
			}
		}
	}

	internal class StubTableAddinService
	{
		private PdfCosStream stream;

		/// <summary>
		/// A fresh, empty stream for a file that is not yet part of a document.
		/// </summary>
		internal StubTableAddinService()
		{
			stream = new PdfCosStream();
		}

		internal StubTableAddinService(PdfCosStream stream)
		{
			this.stream = stream;
		}

		internal PdfCosStream EditPlugin
		{
			get
			{
				return stream;
			}
		}

		/// <summary>
		/// The getter returns the full decoded content by way of the decoded-stream reader.
		/// </summary>
		internal byte[] QuoteMenu
		{
			get
			{
				byte[] data = ((stream.DecodedStream as TreeNodeLoaderAddinService).DisableToolbar());
				return data;
			}

			set
			{
				// Null is rejected before any entry changes, so a failed set leaves the stream as
				// it was.
				if (value == null)
					throw new System.ArgumentNullException(VectorSiteAddinService.EditPlugin(198045), VectorSiteAddinService.EditPlugin(198062));

				stream.InternalStream = TextFileStackAddinService.EditNetwork(new MemoryStream(value));
				stream[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
				// DL and Params Size both record the original, unfiltered length, for example 4096
				// for a 4096-byte array.
				stream[MivaFen.Core.PdfNames.DL] = new PdfCosNumber(value.Length);

				// An existing Params dictionary is reused so entries already in it, such as the
				// creation date, are kept.
				PdfCosDictionary parameters = stream[MivaFen.Core.PdfNames.Params] as PdfCosDictionary;
				if (parameters == null)
				{
					parameters = new PdfCosDictionary();
					stream[MivaFen.Core.PdfNames.Params] = parameters;
				}

				parameters[MivaFen.Core.PdfNames.Size] = new PdfCosNumber(value.Length);
				// Every content write also sets the modification date to the current local time
				// through the ConnectPane setter.
				ConnectPane = System.DateTime.Now;
			}
		}

		internal string DisconnectForm
		{
			get
			{
				// A missing subtype yields "" unchanged; otherwise the first character is dropped
				// and the rest is passed through DiskProviderAddinService.DisconnectForm.
				string subtype = stream.OpenDrive(VectorSiteAddinService.EditPlugin(775), "");
				if (subtype.Length > 0)
				{
					subtype = DiskProviderAddinService.DisconnectForm(subtype.Substring(1));
				}

				return subtype;
			}

			set
			{
				stream[MivaFen.Core.PdfNames.Subtype] = new PdfCosName(VectorSiteAddinService.EditPlugin(340) + value);
			}
		}

		internal System.DateTime AddAddin
		{
			get
			{
				// Returns DateTime.MinValue when Params or the entry is missing or empty, and
				// otherwise parses it with DomainTokenAddinService.FormatConfig.
				System.DateTime creationDate = System.DateTime.MinValue;
				PdfCosDictionary parameters = stream[MivaFen.Core.PdfNames.Params] as PdfCosDictionary;
				if (parameters != null)
				{
					string creationDateEntry = parameters.OpenDrive(VectorSiteAddinService.EditPlugin(567), "");
					if (creationDateEntry != "")
					{
						creationDate = DomainTokenAddinService.FormatConfig(creationDateEntry);
					}
				}

				return creationDate;
			}

			set
			{
				PdfCosDictionary parameters = stream[MivaFen.Core.PdfNames.Params] as PdfCosDictionary;
				if (parameters == null)
				{
					parameters = new PdfCosDictionary();
					stream[MivaFen.Core.PdfNames.Params] = parameters;
				}

				// Stored in the string form produced by DomainTokenAddinService.ConnectPane, which
				// the getter parses back.
				parameters[MivaFen.Core.PdfNames.CreationDate] = new PdfCosString(DomainTokenAddinService.ConnectPane(value));
			}
		}

		public System.DateTime ConnectPane
		{
			get
			{
				// The same MinValue fallback as the creation date applies.
				System.DateTime modificationDate = System.DateTime.MinValue;
				PdfCosDictionary parameters = stream[MivaFen.Core.PdfNames.Params] as PdfCosDictionary;
				if (parameters != null)
				{
					string modificationDateEntry = parameters.OpenDrive(VectorSiteAddinService.EditPlugin(137451), "");
					if (modificationDateEntry != "")
					{
						modificationDate = DomainTokenAddinService.FormatConfig(modificationDateEntry);
					}
				}

				return modificationDate;
			}

			set
			{
				PdfCosDictionary parameters = stream[MivaFen.Core.PdfNames.Params] as PdfCosDictionary;
				if (parameters == null)
				{
					parameters = new PdfCosDictionary();
					stream[MivaFen.Core.PdfNames.Params] = parameters;
				}

				parameters[MivaFen.Core.PdfNames.ModDate] = new PdfCosString(DomainTokenAddinService.ConnectPane(value));
			}
		}
	}
}
