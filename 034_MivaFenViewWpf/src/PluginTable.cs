/*
 * Wraps a visual file-attachment annotation in an AspectLoader whose only override makes
 * LoadXmlFile return 0.
 */
using System.Windows;
using System.Windows.Controls;
using MivaFen.Annotations;
using MivaFen.View.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    internal class PluginTable : AspectLoader
    {
        internal PluginTable(PdfVisualFileAttachmentAnnotation annotation, GroupDictionary owner) : base(annotation, owner)
        {
        }

        internal override int LoadXmlFile()
        {
            return 0;
        }
    }
}
