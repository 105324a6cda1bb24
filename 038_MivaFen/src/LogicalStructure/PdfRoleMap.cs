/*
 * Maps structure type names to other type names in a COS dictionary whose keys and values are name
 * objects. Keys carry the FileCollection.DetachQueue(131) prefix. The getter adds the prefix to
 * the key, strips the first character of the stored value and passes the rest to
 * ReferenceSite.PrintServer. The setter runs the value through ReferenceSite.ChangeNode and adds
 * the prefix only when the value lacks it.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.LogicalStructure
{
	public class PdfRoleMap
	{
        private PdfCosDictionary cosDictionary;

        public PdfRoleMap()
		{
            this.cosDictionary = new PdfCosDictionaryContainer();
		}

        internal PdfRoleMap(PdfCosDictionary cosDictionary)
		{
            this.cosDictionary = cosDictionary;
		}

		#region Internal Methods

        internal PdfCosDictionary CosData
		{
			get
			{
                return this.cosDictionary;
			}
		}
		#endregion

		#region Public Properties

		public string this[string structureType]
		{
			get
			{
				if (structureType == null)
				{
                    throw new ArgumentNullException(FileCollection.DetachQueue(15078));
				}

                // The getter adds the prefix without checking, so callers pass the type without
                // it, unlike the setter, which accepts either form.
                string value = this.cosDictionary.AddDomain(FileCollection.DetachQueue(131) + structureType, null);

				if (value != null)
				{
                    value = ReferenceSite.PrintServer(value.Substring(1));
				}

				return value;
			}

			set
			{
				if (structureType == null)
				{
                    throw new ArgumentNullException(FileCollection.DetachQueue(15078));
				}

                if (!structureType.StartsWith(FileCollection.DetachQueue(131)))
				{
                    structureType = FileCollection.DetachQueue(131) + structureType;
				}

                // A value that already starts with the prefix is kept as it is and ChangeNode is
                // told so through its second argument; otherwise the prefix is added outside the
                // ChangeNode call.
                string prefix = FileCollection.DetachQueue(131);
                bool hasSlashPrefix = false;

                if (value != null && value.StartsWith(FileCollection.DetachQueue(131)))
                {
                    prefix = "";
                    hasSlashPrefix = true;
                }

                if (value != null)
				{
                    this.cosDictionary[structureType] = new PdfCosName(prefix + ReferenceSite.ChangeNode(value, hasSlashPrefix));
				}
				else
				{
                    // A null value stores a null entry under the key.
                    this.cosDictionary[structureType] = null;
				}
			}
		}

		public string[] Keys
		{
			get
			{
                // Each key loses its first character, which matches the prefix the setter adds.
                string[] keys = this.cosDictionary.Keys;

				for (int i = 0; i < keys.Length; i++)
				{
					keys[i] = keys[i].Substring(1);
				}

				return keys;
			}
		}
		#endregion
	}
}
