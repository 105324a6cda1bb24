/*
 * Wraps a check-box widget. DeleteCommand allocates TestLine (two) empty dictionaries that map
 * long keys to PageOptions, and FindOptions reports the widget's checked state as 1 or 0.
 */
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    internal class StubHelper: ProjectToken
    {
        internal StubHelper(MivaFen.View.Forms.PdfVisualCheckWidget widget, VectorSet owner): base(widget, owner)
        {
        }
        
        internal override int TestLine
        {
            get
            {
                return 2;
            }
        }
        
        protected override void DeleteCommand()
        {
            // Running this again replaces the whole array and discards any entries held before.
            variableCount = new Dictionary<long, PageOptions>[TestLine];
            for (int i = 0; i < variableCount.Length; i++)
            {
                variableCount[i] = new Dictionary<long, PageOptions>();
            }
        }
        
        internal override int FindOptions()
        {
            // The results 0 and 1 both fall within the two slots that DeleteCommand creates.
            return ((previousGenerator as MivaFen.View.Forms.PdfVisualCheckWidget).Checked ? 1 : 0);
        }
    }
}
