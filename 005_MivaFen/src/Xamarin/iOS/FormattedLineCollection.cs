/*
 * Holds the wrapped lines of formatted content in order, and TotalHeight adds up the raw height of
 * every line.
 */
using System.Collections.ObjectModel;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Xamarin.iOS
{
    internal class FormattedLineCollection : Collection<FormattedLine>
    {
        internal FormattedLineCollection()
        {
        }

        /// <summary>
        /// Only line heights are summed. Paragraph spacing and line spacing modes are not applied,
        /// unlike PdfFormattedContent.Height.
        /// </summary>
        internal double TotalHeight
        {
            get
            {
                double Height = 0;
                for (int i = 0; i < Count; i++)
                {
                    Height += this[i].Height;
                }

                return Height;
            }
        }
    }
}
