/*
 * Specializes the form-field serializer for a check-box widget. It declares two states through
 * CleanDialog, builds one dictionary per state in OrderTemplate, and maps the widget's Checked
 * flag to state index 1 or 0 in FreeFile.
 */
using System;
using System.Collections.Generic;
using MivaFen.View.Forms;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
    internal class ControlOptions : ToolbarSerializer
    {
        internal ControlOptions(PdfVisualCheckWidget visualCheckBox, DeviceDesigner doc)
            : base(visualCheckBox, doc)
        {
        }

        internal override int CleanDialog
        {
            get
            {
                return 2;
            }
        }

        protected override void OrderTemplate()
        {
            // The array is sized from CleanDialog (2), so both indexes FreeFile can return, 0 and
            // 1, address a slot.
            wrapperMap = new Dictionary<long, SymbolFactory>[this.CleanDialog];

            for (Int32 i = 0; i < wrapperMap.Length; i++)
            {
                wrapperMap[i] = new Dictionary<long, SymbolFactory>();
            }
        }

        internal override int FreeFile()
        {
            return ((nextNames as PdfVisualCheckWidget).Checked) ? 1 : 0;
        }
    }
}
