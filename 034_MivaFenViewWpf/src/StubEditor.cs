/*
 * Base Deployment for form field widgets, which EmulatorStream extends; PublishDomain reports 255
 * unless the widget's annotation is locked.
 */
namespace MivaFen.View.Wpf
{
	using System.Windows;
	using MivaFen.View.Forms;

	internal class StubEditor : Deployment
	{
		#region Constructors (1) 

		internal StubEditor(PdfVisualFieldWidget generator, FormManager currentManager):
			base (generator, currentManager)
		{

		}

		#endregion Constructors 

		#region Methods (1) 

		internal override int PublishDomain()
		{
			// 255, which is 0xFF, is returned only while the annotation is unlocked.
			const int result = (1 << 8) - 1;

			return childFilter.Annotation.Locked ? 0 : result;
		}

		#endregion Methods 
	}
}
