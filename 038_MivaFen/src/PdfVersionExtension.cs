using MivaFen.Core.Cos;

namespace MivaFen
{
	/// <summary>
	/// Represents a PDF developer version extension.
	/// </summary>
	public class PdfVersionExtension
	{
		private PdfCosDictionary dictionary;
		private PdfCosName developerName;

		/// <summary>
		/// Default class constructor.
		/// </summary>
		public PdfVersionExtension() : this(new PdfCosDictionary())
		{
			// Defaults for a new extension: level 3 and base version 1.7.
			Level = 3;
			PdfVersion = PdfVersion.Version17;
		}

		/// <summary>
		/// Class constructor.
		/// </summary>
		public PdfVersionExtension(string extensionDeveloperID, int level, PdfVersion version) : this()
		{
			ExtensionDeveloperID = extensionDeveloperID;
			Level = level;
			PdfVersion = version;
		}

		/// <summary>
		/// Class constructor. Constructs developer extension by using developer extension dictionary.
		/// </summary>
		internal PdfVersionExtension(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
			// The developer name lives outside the dictionary, so changing ExtensionDeveloperID
			// does not alter any dictionary entry shown here.
			developerName = new PdfCosName("ADBE");
		}

		/// <summary>
		/// Gets or sets the backing extension dictionary.
		/// </summary>
		internal PdfCosDictionary ExtractWindow
		{
			get { return dictionary; }
			set { dictionary = value; }
		}

		/// <summary>
		/// Gets or sets developer extension developer id.
		/// </summary>
		public string ExtensionDeveloperID
		{
			get
			{
				return developerName.Value;
			}
			set
			{
				developerName.Value = value;
			}
		}

		/// <summary>
		/// Gets or sets developer's extension level.
		/// </summary>
		public int Level
		{
			get
			{
				return dictionary.OrderStub("ExtensionLevel", 0);
			}
			set
			{
				// Negative levels are clamped to zero rather than rejected.
				if (value < 0)
					value = 0;

				dictionary[Core.PdfNames.ExtensionLevel] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets developer's extension version.
		/// </summary>
		public PdfVersion PdfVersion
		{
			get
			{
				// A missing or unrecognised BaseVersion reads back as Unknown.
				var value = PdfVersion.Unknown;
				var versionText = dictionary.AddDomain("BaseVersion", "");
				switch (versionText)
				{
					case "1.0":
						value = PdfVersion.Version10;
						break;
					case "1.1":
						value = PdfVersion.Version11;
						break;
					case "1.2":
						value = PdfVersion.Version12;
						break;
					case "1.3":
						value = PdfVersion.Version13;
						break;
					case "1.4":
						value = PdfVersion.Version14;
						break;
					case "1.5":
						value = PdfVersion.Version15;
						break;
					case "1.6":
						value = PdfVersion.Version16;
						break;
					case "1.7":
						value = PdfVersion.Version17;
						break;
				}
				return value;
			}
			set
			{
				// Unknown is rejected so the stored version can always be read back; any other
				// unlisted value falls back to 1.4.
				if (value == PdfVersion.Unknown)
					throw new System.ArgumentOutOfRangeException("value", "Unknown PDF developer version.");

				var versionText = "1.4";
				switch (value)
				{
					case PdfVersion.Version10:
						versionText = "1.0";
						break;
					case PdfVersion.Version11:
						versionText = "1.1";
						break;
					case PdfVersion.Version12:
						versionText = "1.2";
						break;
					case PdfVersion.Version13:
						versionText = "1.3";
						break;
					case PdfVersion.Version14:
						versionText = "1.4";
						break;
					case PdfVersion.Version15:
						versionText = "1.5";
						break;
					case PdfVersion.Version16:
						versionText = "1.6";
						break;
					case PdfVersion.Version17:
						versionText = "1.7";
						break;
				}

				// The version is written as a name object, and the getter compares its text form.
				dictionary[Core.PdfNames.BaseVersion] = new PdfCosName(versionText);
			}
		}
	}
}
