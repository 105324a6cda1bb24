/*
 * Maps structure element identifiers to elements and holds each pair in two stores: a dictionary
 * used for lookups and a ConnectionSettings tree whose object Register exposes. The indexer setter
 * keeps both stores in step, but the getter reads only the dictionary. So after loading from an
 * existing PDF dictionary, the getter returns null for an identifier until that identifier is set
 * through this object.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.LogicalStructure
{
	public class PdfIdMap
	{
		private Dictionary<string, PdfStructureElement> elements;
		private ConnectionSettings idTree;
		
		public PdfIdMap()
		{
			/// <summary>
			/// Creates a new empty instance of the PdfIdMap class.
			/// </summary>
			
			idTree = new ConnectionSettings();
			elements = new Dictionary<string, PdfStructureElement>();
		}
		
		
		internal PdfIdMap(PdfCosDictionary dictionary)
		{
			idTree = new ConnectionSettings(dictionary);
			elements = new Dictionary<string, PdfStructureElement>();
		}
		
		
		internal PdfCosObject Register
		{
			get
			{
				return idTree.CloneDirectory;
			}
		}
		
		
		public PdfStructureElement this[string identifier]
		{
			get
			{
				if(identifier == null)
				{
					throw new ArgumentNullException(ClientSettings.CloneDirectory(14883));
				}
				
				PdfStructureElement structureElement = null;
				
				if(elements.ContainsKey(identifier))
				{
					structureElement = elements[identifier];
				}
				
				return structureElement;
			}
			set
			{
				if(identifier == null)
				{
					throw new ArgumentNullException(ClientSettings.CloneDirectory(14883));
				}
				
				if(value != null)
				{
					elements[identifier] = value;
					idTree.Register(identifier, value.CosDictionary);
				}
				else
				{
					// Assigning null deletes the identifier from both stores instead of storing a
					// null entry.
					elements.Remove(identifier);
					idTree.DeployDatabase(identifier);
				}
			}
		}
	}
}
