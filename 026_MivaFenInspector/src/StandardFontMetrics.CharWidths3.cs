/*
 * Fills the charWidths3 table with character-to-width pairs read through
 * PaneManagerContextEditor.SaveLine.
 */
using System.Collections.Generic;
using MivaFen;
using System.Drawing.Drawing2D;
using System.Net.Sockets;

namespace MivaFen.Inspector
{
    partial class StandardFontMetrics
    {
        #region Methods

        static void FillCharWidths3()
        {
            charWidths3 = new Dictionary<char, int>();
            for (int index = 1357890; index <= 1360402; index += 8)
            {
                // Each step of 8 reads a key at index and its width at index + 4, giving 315
                // reads; a repeated key keeps the later width.
                charWidths3[(char)PaneManagerContextEditor.SaveLine(index)] = PaneManagerContextEditor.SaveLine(index + 4);
            }
        }
        #endregion
    }
}
