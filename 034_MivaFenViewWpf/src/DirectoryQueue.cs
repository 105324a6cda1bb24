/*
 * Command that parses the parameter as an integer and writes it to the Intensity of a cloud square
 * or cloud polygon annotation, chosen by the annotation's type.
 */
using System;
using System.Windows.Input;
using System.Globalization;
using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class DirectoryQueue : ICommand
	{
		private PdfVisualAnnotation _annotation;

		public DirectoryQueue(PdfVisualAnnotation annotation)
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
			// Invariant culture keeps parsing the same on every machine; non-numeric text throws
			// FormatException.
			int intensity = int.Parse((string)parameter, CultureInfo.InvariantCulture);

			// Types other than Square and Polygon are left unchanged.
			switch (this._annotation.Annotation.Type)
				{
				case PdfAnnotationType.Square:
					{
					((PdfVisualCloudSquareAnnotation)this._annotation).Intensity = intensity;
					}
					break;
				case PdfAnnotationType.Polygon:
					{
					((PdfVisualCloudPolygonAnnotation)this._annotation).Intensity = intensity;
					}
					break;
				}
			}

		#endregion
		}
	}
