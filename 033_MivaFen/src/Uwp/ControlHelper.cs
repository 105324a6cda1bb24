using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
	// A control helper class for file specification dictionaries.
	internal class ControlHelper
	{
		private PdfCosDictionary cosDictionary;
		private XmlFileType embeddedFile;

		// Initializes a new instance of the file specification wrapper.
		internal ControlHelper() : this(new PdfCosDictionaryContainer())
		{
			// Set the "Type" key in the dictionary to "Filespec".
			this.cosDictionary[PdfNames.Type] = PdfNames.Filespec;
		}
		// Constructor for creating a file specification wrapper over an existing dictionary.
		internal ControlHelper(PdfCosDictionary dictionary)
		{
			// The EF entry is read once here; later changes to the dictionary's EF key are not
			// reflected in ExitAssembly.
			this.cosDictionary = dictionary;

			// Retrieve the PdfCosDictionary object from the input dictionary's EF key.
			PdfCosDictionary _efToken = dictionary[PdfNames.EF] as PdfCosDictionary;

			// Create an embedded file wrapper from the retrieved dictionary.
			if (_efToken != null)
			{
				embeddedFile = new XmlFileType(_efToken);
			}
		}

		// Property for accessing the PdfCosDictionary object for the file specification dictionary.
		internal PdfCosDictionary ResolveSymbol
		{
			get
			{
				// Retrieves the PdfCosDictionary object for the file specification dictionary.
				return this.cosDictionary;
			}
		}

		// Get the file name from the dictionary.
		internal string CheckLine
		{
			get
			{
				// Retrieve the file name from the dictionary, prefering the UF key over the F key.
				string result = cosDictionary.DeployWindow("/UF", null);
				// UF wins when present; without either key the name is an empty string, never
				// null.
				if (result == null)
				{
					result = cosDictionary.DeployWindow("/F", "");
				}
				return result;
			}
			set
			{
				// Check if the value is null or empty, and throw an exception if so.
				if (string.IsNullOrEmpty(value))
				{
					throw new System.ArgumentNullException("FileName");
				}

				// Set the F and UF keys to the specified file name.
				cosDictionary[PdfNames.F] = new PdfCosString(value);
				// Both keys get the same value, so readers preferring either one see one name.
				cosDictionary[PdfNames.UF] = new PdfCosString(value);
			}
		}


		// Get the file description from the dictionary.
		internal string GenerateServer
		{
			get
			{
				// Get the Desc value from the dictionary
				return cosDictionary.DeployWindow("/Desc", "");
			}
			set
			{
				if (value != null)
				{
					cosDictionary[PdfNames.Desc] = new PdfCosString(value);
				}
				else
				{
					// Assigning null clears the description entry; the getter then returns an
					// empty string.
					cosDictionary[PdfNames.Desc] = null;
				}
			}
		}

		internal XmlFileType ExitAssembly
		{
			get
			{
				// Return the dictionary object for embedded file metadata.
				return embeddedFile;
			}
			set
			{
				// Set the embedded file metadata dictionary and update the underlying CosDictionary object.
				embeddedFile = value;

				// Keeps the EF entry in step with the wrapper; null removes it.
				if (embeddedFile != null)
				{
					// If the embedded file metadata dictionary is not null, update the underlying CosDictionary object.
					cosDictionary[PdfNames.EF] = embeddedFile.ResolveSymbol;
				}
				else
				{
					// If the embedded file metadata dictionary is null, remove the key from the underlying CosDictionary object.
					cosDictionary[PdfNames.EF] = null;
				}
			}
		}
	}
}
