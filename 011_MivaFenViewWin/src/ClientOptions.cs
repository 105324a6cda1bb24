/*
 * Specialises NodeLayout for a PdfVisualCheckWidget: it reports two items, allocates one empty
 * buffer dictionary per item, and maps checked to 1 and unchecked to 0, which stays within those
 * two buffer indices.
 */
using MivaFen.View.Forms;
using System.Drawing.Drawing2D;

namespace MivaFen.View.Win
{
	internal class ClientOptions : NodeLayout
	{
		internal ClientOptions(PdfVisualCheckWidget visualCheckBox, PluginConfigCollection configurations) : base(visualCheckBox, configurations)
		{

		}

		internal override int ItemsCount
		{
			get
			{
				return 2;
			}
		}

		protected override void CreateBuffers()
		{
			_pixelBuffers = new System.Collections.Generic.Dictionary<long, ImageBuffer>[ItemsCount];

			for (int i = 0; i < _pixelBuffers.Length; i++)
			{
				_pixelBuffers[i] = new System.Collections.Generic.Dictionary<long, ImageBuffer>();
			}
		}

		internal override int GetTransparency()
		{
			return (_control as PdfVisualCheckWidget).Checked ? 1 : 0;	
		}
	}
}
