/*
 * Binds an ink annotation to a Deployment; unlike the free text and field wrappers, its
 * PublishDomain ignores the Locked flag and returns 0.
 */
namespace MivaFen.View.Wpf
{
	using System.Windows;
	using System.Windows.Ink;
	using MivaFen.View.Annotations;

	internal class VectorLoader : Deployment
	{
		#region Constructors (1) 

		internal VectorLoader(PdfVisualInkAnnotation generator, FormManager currentManager)
			: base(generator, currentManager)
		{

		}

		#endregion Constructors 

		#region Methods (1) 

		internal override int PublishDomain()
		{
			return 0;
		}

		#endregion Methods 
	}
}
