/*
 * Lets a property grid pick one of three fixed ReferenceFactory objects from a drop-down list and
 * turns the chosen text back into that same object. Text that matches none of them goes to the
 * base TypeConverter. ConfigConverter only holds a string constant.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace MivaFen.Inspector
{
    internal class ConfigConverter
    {
        internal const string firstContainer = "MivaFen.Inspector.MivaFen.Viewers2.WinForms.Resources.loading.gif";
    }
    internal class Solution : TypeConverter
    {
        /// <summary>
        /// These shared instances are the standard values. ConvertFrom returns these exact objects,
        /// so a choice in the list maps back to the same instance each time.
        /// </summary>
        private ReferenceFactory[] firstContainer;

        public Solution()
        {
            firstContainer = new ReferenceFactory[] { new PartitionTable(), new DirectoryManager(), new ActionProvider() };
        }

        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            var local = new MenuItemService() { firstContainer = value as string };
            // Takes the first entry whose ToString text equals the input, so if two entries had
            // the same text, the later one could never be returned.
            var packages = firstContainer.Where(local.BuildDomain).FirstOrDefault();
            if (packages is object)
            {
                return packages;
            }

            // Input that matches no entry, including input that is not a string, goes to the base
            // converter.
            return base.ConvertFrom(context, culture, value);
        }

        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Exclusive means the list holds the only allowed values, so the grid offers a
            // drop-down rather than free text.
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            return new TypeConverter.StandardValuesCollection(firstContainer);
        }

        private sealed class MenuItemService
        {
            public string firstContainer;

            
            /// <summary>
            /// Uses ordinal string equality, so the comparison is case-sensitive and ignores
            /// culture.
            /// </summary>
            internal bool BuildDomain(ReferenceFactory firstContainer) => firstContainer.ToString() == this.firstContainer;
        }
    }
    
}
