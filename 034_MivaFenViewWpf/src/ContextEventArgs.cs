/*
 * Type converter that turns a layout name into one of four fixed page display layout instances.
 * Names are matched against each instance's ToString, and the same four instances are returned as
 * an exclusive list of standard values.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Media.Animation;
using MivaFen.View.Layouts;

namespace MivaFen.View.Wpf;

internal class ContextEventArgs : TypeConverter
{
    /// <summary>
    /// Each converter owns its own four instances, and ConvertFrom hands out these same objects
    /// rather than new ones.
    /// </summary>
    private PdfPageDisplayLayout[] valuesEnabled = new PdfPageDisplayLayout[]
    {
        new PdfColumnBasedPageDisplayLayout(0),
        new PdfColumnBasedPageDisplayLayout(1),
        new PdfRowBasedPageDisplayLayout(),
        new PdfFixedGridPageDisplayLayout()
    };

    public ContextEventArgs()
    {
    }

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
        string stringValue = (value as string);

        // A non-string value becomes null here and matches nothing, so it falls through to the
        // base converter, which throws NotSupportedException for types it cannot handle.
        PdfPageDisplayLayout layout = valuesEnabled.Where(x => x.ToString() == stringValue).FirstOrDefault();

        if (layout != null)
        {
            return layout;
        }

        return base.ConvertFrom(context, culture, value);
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
        return new TypeConverter.StandardValuesCollection(valuesEnabled);
    }
}
