using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents a collection of <see cref="PdfStructureElementAttribute"/>s referenced by name.
	/// </summary>
	public class PdfAttributeClassMap
	{
		PdfCosDictionary _header;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfAttributeClassMap"/> class.
		/// </summary>
		public PdfAttributeClassMap()
		{
			_header = new PdfCosDictionaryContainer();
		}

		internal PdfAttributeClassMap(PdfCosDictionary header)
		{
			_header = header;
		}

		/// <summary>
		/// Gets a <see cref="MivaFen.Core.Cos.PdfCosDictionary"/> associated with the map.
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get
			{
				return _header;
			}
		}

		/// <summary>
		/// Adds a given <see cref="PdfStructureElementAttribute"/> to the <see cref="PdfAttributeClassMap"/>.
		/// </summary>
		/// <param name="name">The <see cref="System.String"/> name of the attribute.</param>
		/// <param name="attribute">The <see cref="PdfStructureElementAttribute"/> to add.</param>
		public void CreateMapping(string name, PdfStructureElementAttribute attribute)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException("name");
			}

			if (attribute == null)
			{
				throw new ArgumentNullException("attribute");
			}

			// Names are trimmed and given a leading slash so that mapping, removal and lookup use
			// one key form.
			name = name.Trim();
			if (!name.StartsWith(Symbols.Slash))
			{
				name = Symbols.Slash + name;
			}

			DocumentInfrastructure documentInfrastructure = DocumentInfrastructure.Current;
			name = documentInfrastructure.MapPathSeparators(name, true);
			_header[name] = attribute.CosDictionary;
		}

		public void CreateMapping(string name, PdfStructureElementAttributeCollection attributes)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException("name");
			}

			if (attributes == null)
			{
				throw new ArgumentNullException("attributes");
			}

			name = name.Trim();
			if (!name.StartsWith(Symbols.Slash))
			{
				name = Symbols.Slash + name;
			}

			DocumentInfrastructure documentInfrastructure = DocumentInfrastructure.Current;
			name = documentInfrastructure.MapPathSeparators(name, true);
			_header[name] = attributes.Header;
		}

		/// <summary>
		/// Removes an attribute located at given <see cref="System.String"/> name.
		/// </summary>
		/// <param name="name">The name of the attribute.</param>
		public void RemoveMapping(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException("name");
			}

			name = name.Trim();
			if (!name.StartsWith(Symbols.Slash))
			{
				name = Symbols.Slash + name;
			}

			DocumentInfrastructure documentInfrastructure = DocumentInfrastructure.Current;
			name = documentInfrastructure.MapPathSeparators(name, true);
			_header.Remove(name);
		}

		/// <summary>
		/// Gets an <see cref="System.String"/> array of the names in this collection.
		/// </summary>
		/// <returns>An <see cref="System.String"/> array of the names in this collection.</returns>
		public string[] GetNames()
		{
			// Each key has its first character removed, assuming keys carry the slash added by
			// CreateMapping.
			string[] names = _header.Keys;

			for (int i = 0; i < names.Length; i++)
			{
				names[i] = names[i].Substring(1);
			}

			return names;
		}
	}
}
