using System.Drawing.Drawing2D;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

#if !PocketPC && !WindowsCE && !COMPACT_FRAMEWORK && !ANDROID
using System.Drawing.Imaging;
#endif

namespace MivaFen.View.Win
{
	internal class PackageSettings : BookmarkCollection
	{
		internal PackageSettings(PdfVisualSquareAnnotation annotation, ConditionHelper owner)
			: base(annotation, owner)
		{

		}

		protected override int OrderDomain()
		{
			if (!syncObjectInitialized.Annotation.Locked)
				return 0xff;
			return 0x0;
		}

	}
}
