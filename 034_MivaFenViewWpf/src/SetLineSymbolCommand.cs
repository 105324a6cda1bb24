/*
 * Sets the start or end symbol of a line annotation from a short string parameter. A trailing bar
 * selects the start and a leading bar selects the end. The remaining character picks Diamond,
 * Square, Circle or None.
 */
using System.Windows.Input;

using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class SetLineSymbolCommand : ICommand
	{
		PdfVisualAnnotation annotation;

        public SetLineSymbolCommand(PdfVisualAnnotation annotation)
		{
			this.annotation = annotation;
		}

		#region ICommand Members

		public event System.EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// Example: "X|" sets StartLineSymbol to Diamond and "|>" sets EndLineSymbol to Circle.
			// A lone "|" passes the first test and leaves an empty string, which matches no case.
			string s = parameter as string;
			PdfVisualLineAnnotation obj = annotation as PdfVisualLineAnnotation;

            // The trailing-bar test runs first. So a string with bars on both sides, such as
            // "|X|", becomes "|X" and matches no start case.
            if (s.EndsWith("|"))
            {
                s = s.Substring(0, s.Length - 1);

                switch (s)
                {
                    case "X":
                        obj.StartLineSymbol = PdfLineEndSymbol.Diamond;
                        break;
                    case "-":
                        obj.StartLineSymbol = PdfLineEndSymbol.Square;
                        break;
                    case ">":
                        obj.StartLineSymbol = PdfLineEndSymbol.Circle;
                        break;
                    case "/":
                        obj.StartLineSymbol = PdfLineEndSymbol.None;
                        break;
                    // Unrecognised symbols leave the annotation unchanged.
                    default:
                        break;
                }
            }
            else if (s.StartsWith("|"))
            {
                s = s.Substring(1);

                switch (s)
                {
                    case "X":
                        obj.EndLineSymbol = PdfLineEndSymbol.Diamond;
                        break;
                    case "-":
                        obj.EndLineSymbol = PdfLineEndSymbol.Square;
                        break;
                    case ">":
                        obj.EndLineSymbol = PdfLineEndSymbol.Circle;
                        break;
                    case "/":
                        obj.EndLineSymbol = PdfLineEndSymbol.None;
                        break;
                    default:
                        break;
                }
            }
            
		}

		#endregion

	}
}
