/*
 * Command that sets the start or end line-ending symbol of a line annotation from a string
 * parameter that names the symbol and marks which end with a 1.
 */
using System;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	class BookmarkOptions : ICommand
	{
		PdfVisualAnnotation _annotation;
		public event EventHandler CanExecuteChanged;

		public BookmarkOptions(PdfVisualAnnotation annotations)
		{
			this._annotation = annotations;
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			string param = parameter as string;
			PdfVisualLineAnnotation annotation = _annotation as PdfVisualLineAnnotation;
			// A trailing 1 selects the start: "Arrow1" is cut to "Arrow" and sets StartLineSymbol
			// to Arrow. The suffix test runs first, so it wins when both ends carry a 1.
			if (param.EndsWith("1"))
			{
				param = param.Substring(0, param.Length - 1);
				switch (param)
				{
					case "None":
						annotation.StartLineSymbol = PdfLineEndSymbol.None;
						break;
					case "Square":
						annotation.StartLineSymbol = PdfLineEndSymbol.Square;
						break;
					case "Circle":
						annotation.StartLineSymbol = PdfLineEndSymbol.Circle;
						break;
					case "Arrow":
						annotation.StartLineSymbol = PdfLineEndSymbol.Arrow;
						break;
				}
			}
			else if (param.StartsWith("1"))
			{
				param = param.Substring(1);
				switch (param)
				{
					case "None":
						annotation.EndLineSymbol = PdfLineEndSymbol.None;
						break;
					case "Square":
						annotation.EndLineSymbol = PdfLineEndSymbol.Square;
						break;
					case "Circle":
						annotation.EndLineSymbol = PdfLineEndSymbol.Circle;
						break;
					case "Arrow":
						annotation.EndLineSymbol = PdfLineEndSymbol.Arrow;
						break;
				}
			}
		}
	}
}
