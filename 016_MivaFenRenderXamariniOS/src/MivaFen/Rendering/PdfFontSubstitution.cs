/*
 * Holds font substitution tables: a public map from base font name to font stream, and an internal
 * map keyed by string.
 */
using System.IO;
using System.Collections.Generic;


namespace MivaFen.Rendering
{
	public class PdfFontSubstitution
	{
		/// <summary>
		/// Created empty and exposed only inside the assembly through DisconnectForm.
		/// </summary>
		Dictionary<string, MivaFen.Render.Xamarin.iOS.ConfigQueue> disconnectForm;

		Dictionary<string, Stream> mappings; //BaseFont Name->Font Stream

		public PdfFontSubstitution()
		{
			mappings = new Dictionary<string, Stream>();

			disconnectForm = new Dictionary<string, MivaFen.Render.Xamarin.iOS.ConfigQueue>();
		}

		internal Dictionary<string, MivaFen.Render.Xamarin.iOS.ConfigQueue> DisconnectForm
		{
			get { return disconnectForm; }
		}

		public Dictionary<string, Stream> Mappings
		{
			get { return mappings; }
		}
	}
}
