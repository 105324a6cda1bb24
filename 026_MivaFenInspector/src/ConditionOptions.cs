namespace MivaFen.Inspector
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// ConditionOptions: type converter offering a fixed set of StubSettings values.
    /// </summary>
    internal class ConditionOptions : TypeConverter
    {
        /// <summary>
        /// Available settings values.
        /// </summary>
        private readonly StubSettings[] settings;

        /// <summary>
        /// Initializes a new instance of the ConditionOptions class.
        /// </summary>
        public ConditionOptions()
        {
            // The order of this array is the order the standard values appear in a property grid
            // drop-down, and ConvertFrom returns the first entry whose ToString matches, so two
            // entries with the same text would make the second unreachable.
            this.settings = new StubSettings[]
            {
                new TemplateResolver(),
                new FunctionInvoker(),
                new ProjectManager(),
            };
        }

        /// <inheritdoc/>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Strings are accepted so that text typed or stored for the property can be turned
            // back into one of the fixed instances.
            if (sourceType == typeof(string))
            {
                // A string can be converted to a settings value.
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        /// <inheritdoc/>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The text to match.
            var valueString = value as string;

            // Get the first settings value whose text matches the specified string value.
            StubSettings match = this.settings.Where(current => current.ToString() == valueString).FirstOrDefault();

            // A null or non-string value never matches here because no entry's text compares equal
            // to null unless its ToString returns null; such input falls through to the base
            // converter, which throws for types it cannot convert.
            if (match != null)
            {
                // We found a matching settings value.
                return match;
            }

            // Not found, let the base class try to convert the specified value.
            return base.ConvertFrom(context, culture, value);
        }

        /// <inheritdoc/>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Standard values are supported.
            return true;
        }

        /// <inheritdoc/>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Standard values are exhaustive.
            return true;
        }

        /// <inheritdoc/>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The settings values are offered as standard values.
            return new StandardValuesCollection(this.settings);
        }
    }
}
