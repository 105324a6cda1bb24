using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.ComponentModel;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents logical structure element.
	/// </summary>
	public class PdfStructureElement : IPdfStructureElement, IPdfStructureElementContent
	{
		#region Fields

		// whether generate marked content sequence marking
		bool generateMarkedContentSequence;

		// parent element
		PdfStructureElement parent;

		// container for properties and collections
		PdfCosDictionary properties;

		// children
		IPdfStructureElementContent children;
		PdfPage page;
		PdfStructureElementCollection references;
		PdfStructureElementAttributeCollection attributes;
		PdfAttributeClassCollection classNames;

		#endregion

		#region Constructors
		/// <summary>
		/// Initialize a new instance of the <see cref="PdfStructureElement"/> class.
		/// </summary>
		public PdfStructureElement()
		{
			// Elements built here start with the structure element type marker and automatic
			// marked content generation on; the internal constructor below wraps an existing
			// dictionary and sets neither.
			properties = new PdfCosDictionaryContainer();
			properties[PdfNames.Type] = PdfNames.StructElem;
			generateMarkedContentSequence = true;
		}

		/// <summary>
		/// Initialize a new instance of the <see cref="PdfStructureElement"/> class with specified type.
		/// </summary>
		/// <param name="type">Structure element type.</param>
		public PdfStructureElement(string type)
			: this()
		{
			Type = type;
		}

		internal PdfStructureElement(PdfCosDictionary cosStructElement)
		{
			// Wraps a dictionary already in the document; parent, page, children and collections
			// stay unset until FillProperties runs.
			properties = cosStructElement;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the <see cref="PdfCosDictionary"/>.
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get
			{
				return properties;
			}
		}

		/// <summary>
		/// Gets or sets parent element.
		/// </summary>
		public PdfStructureElement Parent
		{
			get
			{
				return parent;
			}
			internal set
			{
				parent = value;
				// Keeps the object parent field and the stored P entry in step; clearing the
				// parent removes the entry.
				properties[PdfNames.P] = parent != null ? parent.CosDictionary : null;
			}
		}

		internal PdfCosObject RawParent
		{
			get
			{
				return properties[PdfNames.P];
			}
			set
			{
				// Setting a raw value drops the object parent, since the raw entry may not
				// correspond to any wrapped element.
				parent = null;
				properties[PdfNames.P] = value;
			}
		}

		/// <inheritdoc/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosObject CosContent
		{
			get
			{
				return properties;
			}
		}

		/// <summary>
		/// Gets or sets structure element children.
		/// </summary>
		/// <remarks>
		/// <para>If property value is null - valid value is single instance of <see cref="PdfStructureElement"/>, <see cref="PdfMarkedContentReference"/>, <see cref="PdfMarkedContentSequenceIdentifier"/> or <see cref="PdfObjectReference"/> classes or array of instances.</para>
		/// </remarks>
		public IPdfStructureElementContent Children
		{
			get
			{
				return children;
			}
			set
			{
				children = value;
				// The stored K entry always mirrors the assigned content, and null removes it.
				properties[PdfNames.K] = children != null ? children.CosContent : null;
				var structureElement = children as PdfStructureElement;
				if ( structureElement != null )
				{
					// A single child element is linked back to this element as its parent; nothing
					// more is needed for one child.
					structureElement.Parent = this;
					return;
				}
				var cosStructureElementContentCollection = value as PdfStructureElementContentCollection;
				if ( cosStructureElementContentCollection != null )
				{
					// For a collection, the collection learns its owner and every element in it is
					// re-parented; marked content and object references have no parent to set.
					cosStructureElementContentCollection.Owner = this;
					for ( var i = 0; i < cosStructureElementContentCollection.Count; i++ )
					{
						structureElement = cosStructureElementContentCollection[i] as PdfStructureElement;
						if ( structureElement != null )
						{
							structureElement.Parent = this;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the page object.
		/// </summary>
		public PdfPage Page
		{
			get
			{
				return page;
			}
			set
			{
				page = value;
				properties[PdfNames.Pg] = page != null ? page.CosDictionary : null;
			}
		}

		/// <summary>
		/// Gets or sets a type of the current structure element.
		/// </summary>
		public string Type
		{
			get
			{
				// A missing type reads as "/" and so comes back as an empty string once the slash
				// is stripped.
				string value = properties.GetKeyValueAsString(PdfNames.S, "/");
				if ( value.StartsWith("/") )
				{
					value = value.Substring(1);
				}
				value = StandardStructureTypeStrategy.ToPrintField(value);
				return value;
			}
			set
			{
				// Null or empty clears the type instead of storing an empty name.
				if ( string.IsNullOrEmpty(value) )
				{
					properties[PdfNames.S] = null;
					return;
				}
				value = value.Trim();
				// Input is trimmed and given a leading slash if it lacks one, so "P" and " /P "
				// store the same name.
				if ( !value.StartsWith("/") )
				{
					value = "/" + value;
				}
				value = StandardStructureTypeStrategy.ToStandard(value, true);
				properties[PdfNames.S] = new PdfCosName(value);
			}
		}

		/// <summary>
		/// Gets or sets an element identifier.
		/// </summary>
		public string ID
		{
			get
			{
				return properties.GetKeyValueAsString(PdfNames.ID, null);
			}
			set
			{
				// Empty strings are treated like null and remove the ID.
				properties[PdfNames.ID] = !string.IsNullOrEmpty(value) ? new PdfCosString(value) : null;
			}
		}

		/// <summary>
		/// Gets or sets element references collection.
		/// </summary>
		public PdfStructureElementCollection References
		{
			get
			{
				return references;
			}
			set
			{
				references = value;
				properties[PdfNames.Ref] = references != null ? references.CosObject : null;
			}
		}

		/// <summary>
		/// Gets or sets element attributes.
		/// </summary>
		public PdfStructureElementAttributeCollection Attributes
		{
			get
			{
				return attributes;
			}
			set
			{
				attributes = value;
				properties[PdfNames.A] = attributes != null ? attributes.CosObject : null;
			}
		}

		/// <summary>
		/// Gets or sets zero or more attribute class names or a single attribute class name.
		/// </summary>
		public PdfAttributeClassCollection ClassNames
		{
			get
			{
				return classNames;
			}
			set
			{
				classNames = value;
				properties[PdfNames.C] = classNames != null ? classNames.CosObject : null;
			}
		}

		/// <summary>
		/// Gets or sets a document change revision number.
		/// </summary>
		public int Revision
		{
			get
			{
				return properties.GetKeyValueAsInt(PdfNames.R, 0);
			}
			set
			{
				// Negative revisions remove the key; a missing key reads as 0.
				properties[PdfNames.R] = value >= 0 ? new PdfCosNumber(value) : null;
			}
		}

		/// <summary>
		/// Gets or sets a text string representing the title.
		/// </summary>
		public string Title
		{
			get
			{
				return properties.GetKeyValueAsString(PdfNames.T, null);
			}
			set
			{
				properties[PdfNames.T] = !string.IsNullOrEmpty(value) ? new PdfCosString(value) : null;
			}
		}

		/// <summary>
		/// Gets or sets a language code .
		/// </summary>
		public string Language
		{
			get
			{
				return properties.GetKeyValueAsString(PdfNames.Lang, null);
			}
			set
			{
				properties[PdfNames.Lang] = !string.IsNullOrEmpty(value) ? new PdfCosString(value) : null;
			}
		}

		/// <summary>
		/// Gets or sets an alternate description.
		/// </summary>
		public string AlternateDescription
		{
			get
			{
				return properties.GetKeyValueAsString(PdfNames.Alt, null);
			}
			set
			{
				properties[PdfNames.Alt] = string.IsNullOrEmpty(value) ? null : new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets an expanded form of an abbreviation.
		/// </summary>
		public string ExpandedForm
		{
			get
			{
				return properties.GetKeyValueAsString(PdfNames.E, null);
			}
			set
			{
				properties[PdfNames.E] = !string.IsNullOrEmpty(value) ? new PdfCosString(value) : null;
			}
		}

		/// <summary>
		/// Gets or sets a text that is an exact replacement.
		/// </summary>
		public string ActualText
		{
			get
			{
				return properties.GetKeyValueAsString(PdfNames.ActualText, null);
			}
			set
			{
				// Unlike Title or Alt, an empty string is stored here; only null removes the
				// entry.
				properties[PdfNames.ActualText] = value == null ? null : new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets a phonetic alphabet dictionary PdfNames.
		/// </summary>
		public string PhoneticAlphabet
		{
			get
			{
				return properties.GetKeyValueAsString(PdfNames.PhoneticAlphabet, null);
			}
			set
			{
				properties[PdfNames.PhoneticAlphabet] = value != null ? new PdfCosString(value) : null;
			}
		}

		/// <summary>
		/// Gets or sets a phonetic alphabet string.
		/// </summary>
		public string Phoneme
		{
			get
			{
				return properties.GetKeyValueAsString(PdfNames.Phoneme, null);
			}
			set
			{
				properties[PdfNames.Phoneme] = value != null ? new PdfCosString(value) : null;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to generate marked content sequence marking on structure element save automatically.
		/// </summary>
		/// <remarks>
		/// <para>Default value is true.</para>
		/// </remarks>
		public bool GenerateMarkedContentSequence
		{
			get
			{
				return generateMarkedContentSequence;
			}
			set
			{
				generateMarkedContentSequence = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Appends a child to the structure element children.
		/// </summary>
		/// <param name="child">The child to append.</param>
		public void AppendChild(IPdfStructureElementContent child)
		{
			// The first child is stored on its own; a collection is only created when a second
			// child arrives.
			if ( Children == null )
			{
				Children = child;
				return;
			}
			PdfStructureElementContentCollection cosStructureElementContentCollection = Children as PdfStructureElementContentCollection;
			if ( cosStructureElementContentCollection == null )
			{
				// The existing single child is moved into a new collection, and assigning it
				// through Children re-parents both and updates the K entry.
				cosStructureElementContentCollection = new PdfStructureElementContentCollection();
				cosStructureElementContentCollection.Add(Children);
				Children = cosStructureElementContentCollection;
			}
			// Adding to an existing collection bypasses the Children setter, so K is not
			// reassigned here.
			cosStructureElementContentCollection.Add(child);
		}

		void CreateChildren(PdfCosDictionary cosStructElement, PdfFixedDocument document, Dictionary<PdfCosObject, IPdfStructureElementContent> structureElementCache)
		{
			// K may hold an array of kids or a single kid; each case builds children differently.
			PdfCosArray kidsArray = cosStructElement[PdfNames.K] as PdfCosArray;
			if ( kidsArray != null )
			{
				children = new PdfStructureElementContentCollection(this, kidsArray, document, structureElementCache);
			}
			else if ( cosStructElement[PdfNames.K] != null )
			{
				children = CreateChild(this, cosStructElement[PdfNames.K], document, structureElementCache);
			}
		}

		internal void FillProperties(PdfFixedDocument owner, Dictionary<PdfCosObject, IPdfStructureElementContent> structureElementCache)
		{
			// The element is registered in the document map before its children are built, so
			// lookups during recursion can find it.
			owner.StructureElementMap[properties] = this;
			PdfCosDictionary pageDictionary = properties[PdfNames.Pg] as PdfCosDictionary;
			// A page dictionary that is missing or not among the document pages leaves page unset.
			int pageIndex = owner.Pages.GetIndex(pageDictionary);
			if ( pageIndex != -1 )
			{
				page = owner.Pages[pageIndex];
			}
			CreateChildren(properties, owner, structureElementCache);
			PdfCosArray referencesArray = properties[PdfNames.Ref] as PdfCosArray;
			if ( referencesArray != null )
			{
				references = new PdfStructureElementCollection(referencesArray, owner, structureElementCache);
			}
			PdfCosArray attributesArray = properties[PdfNames.A] as PdfCosArray;
			if ( attributesArray != null )
			{
				attributes = new PdfStructureElementAttributeCollection(attributesArray);
			}
			PdfCosArray classNamesArray = properties[PdfNames.C] as PdfCosArray;
			if ( classNamesArray != null )
			{
				classNames = new PdfAttributeClassCollection(classNamesArray);
			}
			else
			{
				// Class names may be stored as one name instead of an array; both forms become a
				// collection.
				PdfCosName className = properties[PdfNames.C] as PdfCosName;
				if ( className != null )
				{
					classNames = new PdfAttributeClassCollection(className);
				}
			}
		}

		internal static IPdfStructureElementContent CreateChild(PdfStructureElement parent, PdfCosObject child,
			PdfFixedDocument owner, Dictionary<PdfCosObject, IPdfStructureElementContent> cosStructureElementCache)
		{
			IPdfStructureElementContent childObject = null;
			// The cache keeps one wrapper per stored object, so a shared or repeated kid resolves
			// to the same instance and the recursion does not revisit elements.
			if ( cosStructureElementCache.ContainsKey(child) )
			{
				childObject = cosStructureElementCache[child];
			}
			else
			{
				// A plain number kid is a marked content identifier.
				PdfCosNumber mcid = child as PdfCosNumber;
				if ( mcid != null )
				{
					childObject = new PdfMarkedContentSequenceIdentifier(mcid);
				}
				else
				{
					PdfCosDictionary documentObject = child as PdfCosDictionary;
					if ( documentObject != null )
					{
						// Dictionaries typed MCR or OBJR are references; any other dictionary is
						// treated as a nested structure element.
						string docType = documentObject.GetKeyValueAsString(PdfNames.Type, "");
						if ( docType == "/MCR" )
						{
							childObject = new PdfMarkedContentReference(documentObject, owner);
						}
						else if ( docType == "/OBJR" )
						{
							childObject = new PdfObjectReference(documentObject);
						}
						else
						{
							childObject = new PdfStructureElement(documentObject);
							// The element is cached before its properties are filled so a cycle
							// back to it hits the cache instead of recursing again.
							cosStructureElementCache[child] = childObject;
							(childObject as PdfStructureElement).FillProperties(owner, cosStructureElementCache);
							(childObject as PdfStructureElement).Parent = parent;
						}
					}
				}
				// Unrecognised kids are cached as null and come back as null.
				cosStructureElementCache[child] = childObject;
			}
			return childObject;
		}

		#endregion
	}
}
