/*
 * Wraps a media clip data dictionary, created with S set to MCD and a dictionary holding a TF
 * string under P, and exposes its name, content type and data stream entries.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win;

internal class RegistryDictionary
{
	private PdfCosDictionaryContainer dictionary;
	private StreamLoader data;

	internal RegistryDictionary()
	{
		dictionary = new PdfCosDictionaryContainer();
		dictionary[PdfNames.S] = PdfNames.MCD;
		var permissions = new PdfCosDictionary();
		permissions[PdfNames.TF] = new PdfCosString(ActivatorEditor.ConnectActivity(25184));
		dictionary[PdfNames.P] = permissions;
	}

	internal PdfCosDictionaryContainer RegisterClient
	{
		get
		{
			return dictionary;
		}
		// Replacing the dictionary leaves the cached StreamLoader as it was, so DisconnectMemory
		// can then return data not held under the new dictionary's D.
		set
		{
			dictionary = value;
		}
	}

	internal string OrderDockingPane
	{
		get
		{
			return dictionary.ClearEditor(ActivatorEditor.ConnectActivity(15867), string.Empty);
		}
		set
		{
			dictionary[PdfNames.N] = new PdfCosString(value);
		}
	}

	public string SelectSolution
	{
		get
		{
			return dictionary.ClearEditor(ActivatorEditor.ConnectActivity(25177), string.Empty);
		}
		set
		{
			dictionary[PdfNames.CT] = new PdfCosString(value);
		}
	}

	internal StreamLoader DisconnectMemory
	{
		get
		{
			return data;
		}
		set
		{
			data = value;
			if (data != null)
			{
				dictionary[PdfNames.D] = data.RegisterClient;
			}
			else
			{
				dictionary[PdfNames.D] = null;
			}
		}
	}
}
