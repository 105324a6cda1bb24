/*
 * Sets the cloud intensity of a cloud square or cloud polygon annotation from a string parameter.
 * Any other annotation type is left unchanged.
 */
using System.Windows.Input;
using System.Globalization;

using MivaFen.Annotations;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class SetCloudIntensityCommand : ICommand
	{
		PdfVisualAnnotation annotation;

        public SetCloudIntensityCommand(PdfVisualAnnotation annotation)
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
			// The parameter must be an integer string. It is parsed with the invariant culture, so
			// "2" gives 2 whatever the user's locale.
			int result = int.Parse(parameter as string, CultureInfo.InvariantCulture);

			switch (annotation.Annotation.Type)
			{
				case PdfAnnotationType.CloudSquare:
					(annotation as PdfVisualCloudSquareAnnotation).Intensity = result;
					break;
				case PdfAnnotationType.CloudPolygon:
					(annotation as PdfVisualCloudPolygonAnnotation).Intensity = result;
					break;
				default:
					break;
			}
		}

		#endregion
	}
}
