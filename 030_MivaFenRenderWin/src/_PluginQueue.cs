using System.Collections.Generic;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

#if !PORTABLE
namespace MivaFen.Render.Win
{
    internal class PluginQueue : ProcessSet
	{
		private Dictionary<int, PdfStream> logDisposed;
		private PdfMatrix nextMessage;
		private double[] nameToken;
		private OtfEncodingRecordTable[] pathPosition;

		internal PluginQueue()
		{
			activeColor = VectorStack.previousQuery;
			nextMessage = new PdfMatrix();
			nameToken = new double[] { 0, 0, 1, 1 };
			logDisposed = new Dictionary<int, PdfStream>();
			pathPosition = new OtfEncodingRecordTable[1];
		}

		internal PdfMatrix RemoveDeployment
		{
			get { return nextMessage; }
			set { nextMessage = value; }
		}

		internal double[] SortOutline
		{
			get { return nameToken; }
			set { nameToken = value; }
		}

		internal override OtfEncodingRecordTable[] ReplacePane
		{
			get { return pathPosition; }

		}

		internal PdfStream EditAssistant(int cid)
		{
            PdfStream stream = null;
			if (logDisposed.ContainsKey(cid))
			{
				stream = logDisposed[cid];
			}

			return stream;
		}

		internal override int DeleteBitmap(int cid)
		{
			if (cid == 0xF000)
				cid = 0;

			return cid;
		}

		protected override GlyphDefinition DisableFile(int gid, double fontSize, ExtensibleGraphicPath path)
		{
			return null;
		}

		internal override int ViewGroup(string glyph)
		{
			return -1;
		}

		internal void RegisterComponent(PdfCosDictionary cs)
		{
            for (int i = 0; i < messageLength.Length; i++)
			{
				if (messageLength[i] != null)
				{
                    PdfCosStream stream = cs[Addin.NavigateActivity(42022) + messageLength[i]] as PdfCosStream;
					if (stream != null)
					{
                        logDisposed[i] = stream.DecodedStream;
					}
				}
			}
		}
	}
}

#else
namespace MivaFen.Render.Win {}
#endif
