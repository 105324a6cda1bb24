/*
 * Holds a non-empty element or attribute name and splits it at the first occurrence of the
 * separator string from MemoryInfo.BatchBuildMethod(450873). Prefix is the text before the
 * separator, or empty when there is none. LocalName is the text from one character past the
 * separator's start, or the whole name when there is no separator. Equality and hashing use the
 * name string alone, so equal names act as one dictionary key.
 */
using System;

namespace MivaFen.Core.Xml
{
    class XmlName
    {
        string value;

        internal XmlName(string value)
        {
            this.Value = value;
        }

        internal string Value
        {
            get { return this.value; }
            set
            {
                // Both null and empty throw, and the constructor goes through this setter, so
                // every XmlName holds at least one character.
                if (string.IsNullOrEmpty(value) == true)
                {
                    throw new ArgumentNullException(Wpf.MemoryInfo.BatchBuildMethod(137983));
                }

                this.value = value;
            }
        }

        internal string Prefix
        {
            get
            {
                string prefix = "";
                //If the name has a prefix, return it
                int index = value.IndexOf(Wpf.MemoryInfo.BatchBuildMethod(450873));

                if (index != -1)
                {
                    prefix = value.Substring(0, index);
                }

                return prefix;
            }
        }

        internal string LocalName
        {
            get
            {
                string name = value;

                //If the name has a prefix, return the part after it
                int index = value.IndexOf(Wpf.MemoryInfo.BatchBuildMethod(450873));
                if (index != -1)
                {
                    name = value.Substring(index + 1);
                }

                return name;
            }
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            bool retVal = false;
            XmlName o = obj as XmlName;

            if (o != null)
            {
                // The comparison is ordinal and case-sensitive. A null argument or a non-XmlName
                // gives false.
                retVal = value.Equals(o.Value);
            }

            return retVal;
        }

        public override string ToString()
        {
            return value;
        }
    }
}
