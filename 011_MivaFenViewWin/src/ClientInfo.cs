/*
 * Converts between strings and page display layouts for property editing. A string is matched
 * against the ToString text of three layout instances, and those same three instances are offered
 * as the only allowed standard values.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using MivaFen.View.Content.Actions;
using MivaFen.View.Layouts;

namespace MivaFen.View.Win;

internal class ClientInfo : TypeConverter
{
    /// <summary>
    /// One shared instance per layout kind. ConvertFrom returns these same objects, so a converted
    /// value is reference-equal to an entry in the standard-values list.
    /// </summary>
    private PdfPageDisplayLayout[] layouts = new PdfPageDisplayLayout[3]
    {
        new PdfColumnBasedPageDisplayLayout(),
        new PdfRowBasedPageDisplayLayout(),
        new PdfFixedGridPageDisplayLayout()
    };

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        if (sourceType == typeof(string))
        {
            return true;
        }
        return base.CanConvertFrom(context, sourceType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        LayoutNameMatcher matcher = new LayoutNameMatcher();
        matcher.name = value as string;
        // The first layout whose ToString equals the input wins. With no match, or a non-string
        // input that leaves the name null, the base converter handles the value.
        return this.layouts.Where(matcher.Matches).FirstOrDefault() ?? ((object)base.ConvertFrom(context, culture, value));
    }

    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
        return true;
    }

    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
        return true;
    }

    public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
        return new TypeConverter.StandardValuesCollection(this.layouts);
    }

    private sealed class LayoutNameMatcher
    {
        public string name;

        public LayoutNameMatcher()
        {
        }

        internal bool Matches(PdfPageDisplayLayout layout)
        {
            return layout.ToString() == this.name;
        }
    }
}
