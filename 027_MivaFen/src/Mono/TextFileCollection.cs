namespace MivaFen.Mono
{
	using System;
	using System.IO;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Filters;

	/// <summary>
	/// Represents common embedded file properties.
	/// </summary>
	internal class TextFileCollection
	{
		#region Fields

		/// <summary>
		/// Embedded file stream.
		/// </summary>
		private PdfCosStream fileStream;

		#endregion

		/// <summary>
		/// Initializes a new instance of the TextFileCollection class.
		/// </summary>
		internal TextFileCollection()
		{
			fileStream = new PdfCosStream();
		}

		/// <summary>
		/// Initializes a new instance of the TextFileCollection class.
		/// </summary>
		/// <param name="fileStream">Embedded file stream.</param>
		internal TextFileCollection(PdfCosStream fileStream)
		{
			this.fileStream = fileStream;
		}

		/// <summary>
		/// Gets embedded file.
		/// </summary>
		internal PdfCosStream OrderToolbar
		{
			get
			{
				return fileStream;
			}
		}

		/// <summary>
		/// Gets or sets file data.
		/// </summary>
		internal byte[] BatchBuildTemplate
		{
			get
			{
				// The decoded stream is cast to PdfBlockStream, so the array returned is the
				// uncompressed file data, not the stored bytes.
				return (fileStream.DecodedStream as PdfBlockStream).ToArray();
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(TeltanexType.OrderToolbar(373), TeltanexType.OrderToolbar(390));
				}

				// The data is stored compressed, so Filter and DL below have to be set with it. DL
				// is the uncompressed length, e.g. 1000 for a 1000-byte array.
				fileStream.InternalStream = Filter.AllocateToolbar(new MemoryStream(value));

				fileStream[PdfNames.Filter] = PdfNames.FlateDecode;

				fileStream[PdfNames.DL] = new PdfCosNumber(value.Length);

				PdfCosDictionary paramsDict = fileStream[PdfNames.Params] as PdfCosDictionary;

				if (paramsDict == null)
				{
					paramsDict = new PdfCosDictionary();
					fileStream[PdfNames.Params] = paramsDict;
				}

				// Size in Params repeats the uncompressed length for readers of the file
				// parameters.
				paramsDict[PdfNames.Size] = new PdfCosNumber(value.Length);

				// Any new data also sets the modification date to the local current time.
				GenerateRegistry = DateTime.Now;
			}
		}

		/// <summary>
		/// Gets or sets embedded file MIME media type.
		/// </summary>
		internal string OpenToolbar
		{
			get
			{
				string name = fileStream.SortToolbar(TeltanexType.OrderToolbar(439), "");

				// An absent subtype gives an empty string. Otherwise the first character is
				// dropped before ImageScope.Uncheck.
				if (name.Length > 0)
				{
					name = ImageScope.Uncheck(name.Substring(1));
				}

				return name;
			}

			set
			{
				string name = ImageScope.GenerateRegistry(value);
				fileStream[PdfNames.Subtype] = new PdfCosName(TeltanexType.OrderToolbar(131) + name);
			}
		}

		/// <summary>
		/// Gets or sets creation date.
		/// </summary>
		internal DateTime ClearSymbol
		{
			get
			{
				// DateTime.MinValue is returned when Params or the date entry is absent.
				DateTime result = DateTime.MinValue;

				PdfCosDictionary paramsDict = fileStream[PdfNames.Params] as PdfCosDictionary;
				if (paramsDict != null)
				{
					string date = paramsDict.SortToolbar(TeltanexType.OrderToolbar(250), "");

					if (date != "")
					{
						result = OptionsInfo.DeployControl(date);
					}
				}

				return result;
			}

			set
			{
				PdfCosDictionary paramsDict = fileStream[PdfNames.Params] as PdfCosDictionary;

				// Params is created on demand and is shared with the data setter and the other
				// date property.
				if (paramsDict == null)
				{
					paramsDict = new PdfCosDictionary();
					fileStream[PdfNames.Params] = paramsDict;
				}

				paramsDict[PdfNames.CreationDate] = new PdfCosString(OptionsInfo.TestServer(value));
			}
		}

		/// <summary>
		/// Gets or sets date-time when embedded file was last modified.
		/// </summary>
		public DateTime GenerateRegistry
		{
			get
			{
				DateTime result = DateTime.MinValue;

				PdfCosDictionary paramsDict = fileStream[PdfNames.Params] as PdfCosDictionary;
				if (paramsDict != null)
				{
					string date = paramsDict.SortToolbar(TeltanexType.OrderToolbar(277), "");

					if (date != "")
					{
						result = OptionsInfo.DeployControl(date);
					}
				}

				return result;
			}

			set
			{
				PdfCosDictionary paramsDict = fileStream[PdfNames.Params] as PdfCosDictionary;

				if (paramsDict == null)
				{
					paramsDict = new PdfCosDictionary();
					fileStream[PdfNames.Params] = paramsDict;
				}

				paramsDict[PdfNames.ModDate] = new PdfCosString(OptionsInfo.TestServer(value));
			}
		}
	}
}
