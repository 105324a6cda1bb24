/*
 * Wraps the role map dictionary, which maps structure type names to other type names. Keys and
 * values are stored as names built with the ClientSettings.CloneDirectory(131) prefix and
 * ComponentTable.ListPage. The getter and Keys strip the first character to hand back plain
 * strings.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.LogicalStructure
{
	public class PdfRoleMap
	{
		private PdfCosDictionary dictionary;
		
		public PdfRoleMap()
		{
			/// <summary>
			/// Creates a new instance of the PdfRoleMap class.
			/// </summary>
			
			dictionary = new PdfCosDictionaryContainer();
		}
		
		
		internal PdfRoleMap(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
		}
		
		
		internal PdfCosDictionary CloneDirectory
		{
			get
			{
				return dictionary;
			}
		}
		
		
		public string this[string structureType]
		{
			get
			{
				if(structureType == null)
				{
					throw new ArgumentNullException(ClientSettings.CloneDirectory(14936));
				}
				
				// The getter always prepends the prefix and does not call ListPage. A missing
				// entry returns null.
				string name = dictionary.ViewCommand(ClientSettings.CloneDirectory(131) + structureType, null);
				
				if(name != null)
				{
					name = ComponentTable.DisconnectFile(name.Substring(1));
				}
				
				return name;
			}
			set
			{
				if(structureType == null)
				{
					throw new ArgumentNullException(ClientSettings.CloneDirectory(14936));
				}
				
				if(!structureType.StartsWith(ClientSettings.CloneDirectory(131)))
				{
					structureType = ClientSettings.CloneDirectory(131) + structureType;
				}
				
				string prefix = ClientSettings.CloneDirectory(131);
				// A value that already carries the prefix goes to ListPage unchanged, with format
				// set to true. Otherwise ListPage gets the bare value with format set to false,
				// and the prefix is added outside it; for example, "P" is stored as prefix +
				// ListPage("P", false).
				bool format = false;
				
				if(value != null && value.StartsWith(ClientSettings.CloneDirectory(131)))
				{
					prefix = "";
					format = true;
				}
				
				if(value != null)
				{
					dictionary[structureType] = new PdfCosName(prefix + ComponentTable.ListPage(value, format));
				}
				else
				{
					// Assigning null writes null to the entry for that structure type.
					dictionary[structureType] = null;
				}
			}
		}
		
		public string[] Keys
		{
			get
			{
				string[] names = dictionary.Keys;
				
				for(int i = 0; i < names.Length; i++)
				{
					names[i] = names[i].Substring(1);
				}
				
				return names;
			}
		}
	}
}
