/*
 * Keeps a list of attribute class names in step with its PDF form, which is either a single name
 * object or an array of names, and maps class names to attribute objects in a dictionary. The
 * collection's insert, set, remove and clear overrides update the base list and the backing COS
 * object together, so list index i matches array index i once the array form is in use. Names are
 * trimmed, given a leading slash and passed through PdfSyntaxHelper.EncodeName before they become
 * array entries or dictionary keys. GetNames only strips the first character of each key and does
 * not decode it.
 */
using System.Collections.ObjectModel;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.LogicalStructure
{
    public class PdfAttributeClassCollection : Collection<string>
    {
        #region var..
        /// <summary>
        /// At most one of these two fields is in use. The public constructor and every insert or
        /// removal leave the array set; only the single-name constructor leaves the array null and
        /// the name set.
        /// </summary>
        PdfCosArray m_cosArray;
        PdfCosName m_cosName;
        #endregion

        #region ..constructors..
        public PdfAttributeClassCollection()
        {
            m_cosArray = new PdfCosArray();
        }

        /// <summary>
        /// Calls base.InsertItem directly so that the overridden InsertItem does not run. That
        /// override would throw on null entries and would insert every element into m_cosArray a
        /// second time. An element that is not a name is listed as null, which keeps the list
        /// indices aligned with the array.
        /// </summary>
        internal PdfAttributeClassCollection(PdfCosArray cosObject)
        {
            m_cosArray = cosObject;

            for (var i = 0; i < cosObject.Length; i++)
            {
                var cName = cosObject[i] as PdfCosName;

                if (cName != null)
                {
                    base.InsertItem(i, cName.Value);
                }
                else
                {
                    base.InsertItem(i, null);
                }
            }
        }

        /// <summary>
        /// Single-name form: the list holds one item and m_cosArray stays null until the first
        /// insert or removal.
        /// </summary>
        internal PdfAttributeClassCollection(PdfCosName cosObject)
        {
            m_cosName = cosObject;
            base.InsertItem(0, cosObject.Value);
        }
        #endregion

        #region ..properties..
        /// <summary>
        /// Returns the single name only while no array exists. After any insert, removal or clear,
        /// this returns the array.
        /// </summary>
        internal PdfCosObject CosObject
        {
            get
            {
                if (m_cosArray == null)
                {
                    return m_cosName;
                }

                return m_cosArray;
            }
        }
        #endregion

        #region ..events..
        /// <summary>
        /// Rejects null or empty names before touching either store, so a failed call leaves the
        /// list and the COS object unchanged.
        /// </summary>
        protected override void InsertItem(int index, string newItem)
        {
            if (string.IsNullOrEmpty(newItem))
            {
                throw new System.ArgumentNullException("Attribute class name cannot be null or empty.");
            }

            // Converting the single name into a one-element array keeps indices aligned. For
            // example, with "A" held as a name, Add("B") inserts at index 1: the array first
            // becomes [A], then receives the encoded B at index 1.
            if (m_cosArray == null && m_cosName != null)
            {
                m_cosArray = new PdfCosArray();
                m_cosArray.Add(m_cosName);
                m_cosName = null;
            }

            // The trimmed name without a slash is kept in the list, while the array gets the
            // slash-prefixed name converted by PdfSyntaxHelper.EncodeName.
            newItem = newItem.Trim();
            base.InsertItem(index, newItem);

            if (!newItem.StartsWith("/"))
            {
                newItem = "/" + newItem;
            }

            newItem = PdfSyntaxHelper.EncodeName(newItem, true);
            m_cosArray.Insert(index, new PdfCosName(newItem));
        }

        /// <summary>
        /// Replaces the item at the same index in both stores. In single-name form, a new name
        /// object replaces m_cosName, so CosObject returns that new object afterwards.
        /// </summary>
        protected override void SetItem(int index, string newItem)
        {
            if (string.IsNullOrEmpty(newItem))
            {
                throw new System.ArgumentNullException("Attribute class name cannot be null or empty.");
            }

            newItem = newItem.Trim();
            base.SetItem(index, newItem);

            if (!newItem.StartsWith("/"))
            {
                newItem = "/" + newItem;
            }

            newItem = PdfSyntaxHelper.EncodeName(newItem, true);
            if (m_cosArray == null)
            {
                m_cosName = new PdfCosName(newItem);
            }
            else
            {
                m_cosArray[index] = new PdfCosName(newItem);
            }
        }

        /// <summary>
        /// In single-name form the list held only one item, so removing it leaves an empty array
        /// and drops the name. CosObject then returns the empty array.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            if (m_cosArray == null)
            {
                m_cosArray = new PdfCosArray();
                m_cosName = null;
            }
            else
            {
                m_cosArray.RemoveAt(index);
            }
        }

        /// <summary>
        /// Ends in the array form in both branches, so CosObject returns an empty array after a
        /// clear.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            if (m_cosArray == null)
            {
                m_cosArray = new PdfCosArray();
                m_cosName = null;
            }
            else
            {
                m_cosArray.Clear();
            }
        }
        #endregion
    }

    /// <summary>
    /// Dictionary keys are the encoded, slash-prefixed class names; each value is the COS form of
    /// one attribute or of an attribute collection.
    /// </summary>
    public class PdfAttributeClassMap
    {
        #region var..
        PdfCosDictionary m_cosDictionary;
        #endregion

        #region ..constructors..
        public PdfAttributeClassMap()
        {
            m_cosDictionary = new PdfCosDictionaryContainer();
        }

        internal PdfAttributeClassMap(PdfCosDictionary cosObject)
        {
            m_cosDictionary = cosObject;
        }
        #endregion

        #region ..properties..
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return m_cosDictionary;
            }
        }
        #endregion

        #region ..methods..
        /// <summary>
        /// Assigning by key replaces any mapping already stored under the same normalized name. For
        /// example, " Table " and "/Table" both trim and prefix to "/Table" before encoding, so
        /// they address the same entry.
        /// </summary>
        public void CreateMapping(string name, PdfStructureElementAttribute attribute)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new System.ArgumentNullException("name");
            }

            if (attribute == null)
            {
                throw new System.ArgumentNullException("attribute");
            }

            name = name.Trim();

            if (!name.StartsWith("/"))
            {
                name = "/" + name;
            }

            name = PdfSyntaxHelper.EncodeName(name, true);
            m_cosDictionary[name] = attribute.CosDictionary;
        }

        /// <summary>
        /// Stores whatever attributes.CosObject returns at the time of the call.
        /// </summary>
        public void CreateMapping(string name, PdfStructureElementAttributeCollection attributes)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new System.ArgumentNullException("name");
            }

            if (attributes == null)
            {
                throw new System.ArgumentNullException("attribute");
            }

            name = name.Trim();

            if (!name.StartsWith("/"))
            {
                name = "/" + name;
            }

            name = PdfSyntaxHelper.EncodeName(name, true);
            m_cosDictionary[name] = attributes.CosObject;
        }

        /// <summary>
        /// Normalizes the name exactly as CreateMapping does, so the same input string finds the
        /// key that CreateMapping stored.
        /// </summary>
        public void RemoveMapping(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new System.ArgumentNullException("name");
            }

            name = name.Trim();

            if (!name.StartsWith("/"))
            {
                name = "/" + name;
            }

            name = PdfSyntaxHelper.EncodeName(name, true);
            m_cosDictionary.RemoveKey(name);
        }

        /// <summary>
        /// Returns names of all attribute class mappings defined in map.
        /// </summary>
        /// <returns>Array of names of all defined attribute class mappings.</returns>
        public string[] GetNames()
        {
            // Substring(1) drops the leading slash that every key receives. The rest of the key is
            // not decoded, so a name changed by EncodeName comes back in its encoded form.
            string[] result = m_cosDictionary.Keys;

            for (var i = 0; i < result.Length; i++)
            {
                result[i] = result[i].Substring(1);
            }

            return result;
        }
        #endregion
    }
}
