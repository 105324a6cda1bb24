/*
 * Wraps a PDF dictionary that maps class names to a single attribute or to an attribute
 * collection. Every public call normalizes the name the same way: it trims the name, adds the
 * ClientSettings.CloneDirectory(131) prefix when absent, and passes the result through
 * ComponentTable.ListPage. As a result, CreateMapping and RemoveMapping address the same key for
 * the same input.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.LogicalStructure
{
	public class PdfAttributeClassMap
	{
		private PdfCosDictionary dictionary;
		
		public PdfAttributeClassMap()
		{
			/// <summary>
			/// Creates a new empty instance of the PdfAttributeClassMap class.
			/// </summary>
			
			dictionary = new PdfCosDictionaryContainer();
		}
		
		
		internal PdfAttributeClassMap(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
		}
		
		
		public PdfCosDictionary CosDictionary
		{
			get
			{
				return dictionary;
			}
		}
		
		
		public void CreateMapping(string name, PdfStructureElementAttribute attribute)
		{
			if(string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException(ClientSettings.CloneDirectory(14855));
			}
			if(attribute == null)
			{
				throw new ArgumentNullException(ClientSettings.CloneDirectory(14864));
			}
			
			// The empty check runs before trimming, so a name made only of spaces passes it and
			// trims to empty before the prefix is added.
			name = name.Trim();
			
			if(!name.StartsWith(ClientSettings.CloneDirectory(131)))
			{
				name = ClientSettings.CloneDirectory(131) + name;
			}
			
			name = ComponentTable.ListPage(name, true);
			
			// Assigning by key replaces any earlier mapping under the same name, whether that
			// mapping held one attribute or a collection.
			dictionary[name] = attribute.CosDictionary;
		}
		
		
		public void CreateMapping(string name, PdfStructureElementAttributeCollection attributes)
		{
			if(string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException(ClientSettings.CloneDirectory(14855));
			}
			if(attributes == null)
			{
				throw new ArgumentNullException(ClientSettings.CloneDirectory(14864));
			}
			
			name = name.Trim();
			
			if(!name.StartsWith(ClientSettings.CloneDirectory(131)))
			{
				name = ClientSettings.CloneDirectory(131) + name;
			}
			
			name = ComponentTable.ListPage(name, true);
			
			// Same normalization as the single-attribute overload; here the collection's
			// CloneDirectory object becomes the value.
			dictionary[name] = attributes.CloneDirectory;
		}
		
		
		public void RemoveMapping(string name)
		{
			if(string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException(ClientSettings.CloneDirectory(14855));
			}
			
			name = name.Trim();
			
			if(!name.StartsWith(ClientSettings.CloneDirectory(131)))
			{
				name = ClientSettings.CloneDirectory(131) + name;
			}
			
			name = ComponentTable.ListPage(name, true);
			
			dictionary.FindDeployment(name);
		}

		public string[] GetNames()
		{
			// Returns each key without its first character. Names are not passed back through
			// ComponentTable, so any change ListPage made on the way in stays visible.
			string[] names = dictionary.Keys;

			for(int i = 0; i < names.Length; i++)
			{
				names[i] = names[i].Substring(1);
			}

			return names;
		}
	}
}
