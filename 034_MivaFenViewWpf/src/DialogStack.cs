/*
 * Command that sets one end symbol of a line annotation from a string parameter. A trailing "2"
 * selects the start symbol and a leading "2" selects the end symbol. The rest of the string is
 * matched against Closed, Diamond, Circle and None.
 */
using System;
using System.Windows.Input;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
	{
	internal class DialogStack : ICommand
		{
		private PdfVisualAnnotation _annotation;

		public DialogStack(PdfVisualAnnotation annotation)
			{
			_annotation = annotation;
			}

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
			{
			return true;
			}

        public void Execute(object parameter)
			{
			// The parameter must be a non-null string, since EndsWith is called on it directly.
			string nameValue = parameter as string;
			// pdfLine is null if the annotation is not a line annotation, so a matched name would
			// then throw on assignment.
			PdfVisualLineAnnotation pdfLine = this._annotation as PdfVisualLineAnnotation;
			// Checked first, so "2Closed2" only reaches this branch and becomes "2Closed", which
			// matches no case.
			if (nameValue.EndsWith("2"))
				{
				// Example: "Diamond2" loses its last character, becomes "Diamond", and sets
				// StartLineSymbol to Diamond.
				nameValue = nameValue.Substring(0, nameValue.Length - 1);
				// Names outside the four cases leave the symbol unchanged.
				switch (nameValue)
					{
					case "Closed":
						{
						pdfLine.StartLineSymbol = MivaFen.Annotations.PdfLineEndSymbol.ClosedArrow;
						break;
						}
					case "Diamond":
						{
						pdfLine.StartLineSymbol = MivaFen.Annotations.PdfLineEndSymbol.Diamond;
						break;
						}
					case "Circle":
						{
						pdfLine.StartLineSymbol = MivaFen.Annotations.PdfLineEndSymbol.Circle;
						break;
						}
					case "None":
						{
						pdfLine.StartLineSymbol = MivaFen.Annotations.PdfLineEndSymbol.None;
						break;
						}
					}
				}
			else if (nameValue.StartsWith("2"))
				{
				// Example: "2Circle" drops its first character and sets EndLineSymbol to Circle.
				nameValue = nameValue.Substring(1);
				switch (nameValue)
					{
					case "Closed":
						{
						pdfLine.EndLineSymbol = MivaFen.Annotations.PdfLineEndSymbol.ClosedArrow;
						break;
						}
					case "Diamond":
						{
						pdfLine.EndLineSymbol = MivaFen.Annotations.PdfLineEndSymbol.Diamond;
						break;
						}
					case "Circle":
						{
						pdfLine.EndLineSymbol = MivaFen.Annotations.PdfLineEndSymbol.Circle;
						break;
						}
					case "None":
						{
						pdfLine.EndLineSymbol = MivaFen.Annotations.PdfLineEndSymbol.None;
						break;
						}
					}
				}
			}

		#endregion
		}
	}
