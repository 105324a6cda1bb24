/*
 * Carries a URL string, a CommandSettings and a blend mode that starts as Normal; the copying
 * constructor builds new settings from the source's settings and copies its blend mode.
 */
using MivaFen.Graphics;
using System.Drawing.Imaging;

namespace MivaFen.Render.Win
{
	internal class QueueStream
	{
		internal string SiteRelativeUrl;

		internal CommandSettings Properties;

		internal PdfBlendMode BlendMode;

		internal QueueStream()
			: base()
		{
			this.BlendMode = PdfBlendMode.Normal;
		}

		internal QueueStream(QueueStream dataStore)
			: base()
		{
			this.Properties = new CommandSettings(dataStore.Properties);
			this.BlendMode = dataStore.BlendMode;
		}
	}
}
