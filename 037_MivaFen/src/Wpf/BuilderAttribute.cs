/*
 * An internal interface with a single method, NavigateForm, which takes a QueueConverter, an
 * OtfFont and a ConnectionLayout and returns a bool.
 */
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal interface BuilderAttribute
	{
		bool NavigateForm(QueueConverter urlList, MivaFen.Graphics.Fonts.Otf.OtfFont colorHeader, ConnectionLayout propStoreAvailable);
	}
}
