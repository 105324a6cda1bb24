/*
 * Builds an OutlineConverter for a page, always using TeltanexConverter.firstId as the first base
 * argument.
 */
using System.Windows;
using System.Windows.Controls;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Interactive;
using MivaFen.View.Annotations;
using MivaFen.View.Content;

namespace MivaFen.View.Wpf;

internal class DirectorySerializer : OutlineConverter
{
    /* Internal Constructors */
    internal DirectorySerializer(PdfVisualPage valuesEnabled, int optionsCollection)
        : base(TeltanexConverter.firstId, valuesEnabled, optionsCollection)
    {
    }
}
