/*
 * Sets the start or end line-end symbol of a line annotation from a command parameter string.
 * Where the DeleteMenu(8317) marker sits decides which end changes. A marker at the end of the
 * string selects the start symbol, and a marker at the start selects the end symbol. The rest of
 * the string is matched against four names to pick None, OpenArrow, ClosedArrow or Butt.
 */
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
    internal class ActivatorEventArgs : ICommand
    {
        /// <summary>
        /// The annotation whose line ends change; Execute treats it as a PdfVisualLineAnnotation.
        /// </summary>
        PdfVisualAnnotation annotation;
        public ActivatorEventArgs(PdfVisualAnnotation annotation)
        {
            this.annotation = annotation;
        }

        public event System.EventHandler CanExecuteChanged;

        /// <summary>
        /// Returns true for any parameter, so a bound control is never disabled by this command.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            string parameterAsString = parameter as string;

            PdfVisualLineAnnotation lineAnnotation = this.annotation as PdfVisualLineAnnotation;
            // The end-marker test runs first, so a string that both starts and ends with the
            // marker updates only the start symbol.
            if (parameterAsString.EndsWith(PartitionStream.DeleteMenu(8317)))
            {
                // Drops the last character, the one the marker test matched, leaving the symbol
                // name; a name matching none of the four below leaves the symbol unchanged.
                parameterAsString = parameterAsString.Substring(0, parameterAsString.Length - 1);

                if (parameterAsString == PartitionStream.DeleteMenu(8320))
                {
                    lineAnnotation.StartLineSymbol = PdfLineEndSymbol.None;
                }
                else if (parameterAsString == PartitionStream.DeleteMenu(8329))
                {
                    lineAnnotation.StartLineSymbol = PdfLineEndSymbol.OpenArrow;
                }
                else if (parameterAsString == PartitionStream.DeleteMenu(8348))
                {
                    lineAnnotation.StartLineSymbol = PdfLineEndSymbol.ClosedArrow;
                }
                else if (parameterAsString == PartitionStream.DeleteMenu(8371))
                {
                    lineAnnotation.StartLineSymbol = PdfLineEndSymbol.Butt;
                }
            }
            else if (parameterAsString.StartsWith(PartitionStream.DeleteMenu(8317)))
            {
                // Drops the first character for the same reason, then the same four names set the
                // end symbol instead.
                parameterAsString = parameterAsString.Substring(1);

                if (parameterAsString == PartitionStream.DeleteMenu(8320))
                {
                    lineAnnotation.EndLineSymbol = PdfLineEndSymbol.None;
                }
                else if (parameterAsString == PartitionStream.DeleteMenu(8329))
                {
                    lineAnnotation.EndLineSymbol = PdfLineEndSymbol.OpenArrow;
                }
                else if (parameterAsString == PartitionStream.DeleteMenu(8348))
                {
                    lineAnnotation.EndLineSymbol = PdfLineEndSymbol.ClosedArrow;
                }
                else if (parameterAsString == PartitionStream.DeleteMenu(8371))
                {
                    lineAnnotation.EndLineSymbol = PdfLineEndSymbol.Butt;
                }
            }
        }
    }
}
