/*
 * Maps class names to attributes inside a COS dictionary, either a new empty one or one read from
 * a document. Every method that takes a name trims it, adds the FileCollection.DetachQueue(131)
 * prefix if it is absent and passes it through ReferenceSite.ChangeNode, so the same text reaches
 * the same key in CreateMapping and RemoveMapping.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.LogicalStructure
{
	public class PdfAttributeClassMap
	{
        private PdfCosDictionary cosDictionary;

        public PdfAttributeClassMap()
		{
            this.cosDictionary = new PdfCosDictionaryContainer();
		}

        internal PdfAttributeClassMap(PdfCosDictionary cosDictionary)
		{
            this.cosDictionary = cosDictionary;
		}

		#region Public Properties

		public PdfCosDictionary CosDictionary
		{
			get
			{
                return this.cosDictionary;
			}
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Stores the attribute's dictionary under the normalized key and replaces any earlier
		/// mapping for that name.
		/// </summary>
		public void CreateMapping(string name, PdfStructureElementAttribute attribute)
		{
			if (string.IsNullOrEmpty(name))
			{
                throw new ArgumentNullException(FileCollection.DetachQueue(14997));
			}

			if (attribute == null)
			{
                throw new ArgumentNullException(FileCollection.DetachQueue(15006));
			}

			name = name.Trim();

            if (!name.StartsWith(FileCollection.DetachQueue(131)))
			{
                name = FileCollection.DetachQueue(131) + name;
			}

            name = ReferenceSite.ChangeNode(name, true);

            cosDictionary[name] = attribute.CosDictionary;
		}

		/// <summary>
		/// Handles the key the same way as the single-attribute overload but stores
		/// attributes.DetachQueue as the value, so one class name can map to a group of attributes.
		/// </summary>
		public void CreateMapping(string name, PdfStructureElementAttributeCollection attributes)
		{
			if (string.IsNullOrEmpty(name))
			{
                throw new ArgumentNullException(FileCollection.DetachQueue(14997));
			}

			if (attributes == null)
			{
				throw new ArgumentNullException(FileCollection.DetachQueue(15006));
			}

			name = name.Trim();

            if (!name.StartsWith(FileCollection.DetachQueue(131)))
			{
                name = FileCollection.DetachQueue(131) + name;
			}

            name = ReferenceSite.ChangeNode(name, true);

            cosDictionary[name] = attributes.DetachQueue;
		}

		public void RemoveMapping(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
                throw new ArgumentNullException(FileCollection.DetachQueue(14997));
			}

			name = name.Trim();

            if (!name.StartsWith(FileCollection.DetachQueue(131)))
			{
                name = FileCollection.DetachQueue(131) + name;
			}

            name = ReferenceSite.ChangeNode(name, true);

            // BuildSolution is given the same normalized key that CreateMapping wrote.
            cosDictionary.BuildSolution(name);
		}

		/// <summary>
		/// Strips the first character from each key; unlike PdfRoleMap's indexer, it does not pass
		/// the result through ReferenceSite.PrintServer.
		/// </summary>
		public string[] GetNames()
		{
            string[] keys = cosDictionary.Keys;

			for (int i = 0; i < keys.Length; i++)
			{
				keys[i] = keys[i].Substring(1);
			}

			return keys;
		}


		#endregion
	}
}
