/*
 * Wraps a free text annotation in a Deployment whose PublishDomain result depends on the
 * annotation's Locked flag.
 */
namespace MivaFen.View.Wpf
{
	using MivaFen.View.Annotations;

	internal class PageSite : Deployment
	{
		#region Constructors (1) 

		internal PageSite(PdfVisualFreeTextAnnotation generator, FormManager currentManager)
			: base(generator, currentManager)
		{

		}

		#endregion Constructors 

		#region Methods (1) 

		internal override int PublishDomain()
		{
			// (1 << 8) - 1 is 255, with all eight low bits set; a locked annotation gets 0
			// instead.
			const int result = (1 << 8) - 1;

			return childFilter.Annotation.Locked ? 0 : result;
		}

		#endregion Methods 
	}
}
