/*
 * Holds two resource name constants: a shared prefix and the loading animation's full name.
 */
using MivaFen.Rendering;
using System.Drawing.Imaging;

namespace MivaFen.View.Win
{
	internal class TemplateSite
	{
		internal const string ResourceName = "MivaFen.View.MivaFen.Viewers2.WinForms.Resources.";
		internal const string Watermark = "MivaFen.View.MivaFen.Viewers2.WinForms.Resources.loading.gif";
	}
}
