/*
 * An OutlineConverter that also keeps a dictionary mapping visual annotations to integers, with
 * the remaining arguments passed through to the base.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using MivaFen.View.Annotations;
using MivaFen.View.Content;

namespace MivaFen.View.Wpf;

internal class SelectionEditor : OutlineConverter
{
    protected Dictionary<PdfVisualAnnotation, int> valuesEnabled;

    internal SelectionEditor(
        TeltanexConverter valuesEnabled,
        Dictionary<PdfVisualAnnotation, int> optionsCollection,
        PdfVisualPage currentMessage,
        int currentLog)
        : base(valuesEnabled, currentMessage, currentLog)
    {
        // The caller's dictionary is stored by reference, so later changes by either side are
        // visible through ChangeGroup.
        this.valuesEnabled = optionsCollection;
    }

    internal Dictionary<PdfVisualAnnotation, int> ChangeGroup
    {
        get 
        { 
            return valuesEnabled; 
        }
    }
}
