/*
 * Records a shading painted in a content stream: its resource name and the PdfShading object, both
 * settable only within the assembly, with the type fixed to Shading at construction.
 */
using System.Security;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Graphics;
using MivaFen.Graphics.JpegDecoder;
using MivaFen.Graphics.Operators;

namespace MivaFen.Content
{
	public class PdfShadingVisualObject : PdfVisualObject
	{
		private string shadingID;
		private PdfShading shading;

        internal PdfShadingVisualObject(PdfContentStreamContainer container)
            : base(container)
        {
			type = PdfVisualObjectType.Shading;
        }

		public string ShadingID
		{
			get { return shadingID; }
			internal set { shadingID = value; }
		}

        public PdfShading Shading
        {
            get { return shading; }
			internal set { shading = value; }
        }
	}
}
