/*
 * Holds what was recorded for a form XObject drawn in a content stream: its resource ID, width and
 * height, the visual objects found inside it, its corner points and its transparency group. Every
 * setter is internal, so only code in the same assembly can fill these values in, and the type is
 * fixed to FormXObject at construction.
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
	public class PdfFormXObjectVisualObject : PdfVisualObject
	{
		private string formXObjectID;
		private double width;
		private double height;
		private PdfVisualObjectCollection visualObjects;
		/// <summary>
		/// Corner points of the form's placed area; VisualBounds is recomputed from them by
		/// PackageSet.ExtractWindow on every read, so it reflects whatever corners were last
		/// assigned.
		/// </summary>
		private PdfPoint[] formXObjectCorners;
		private PdfGroupXObject transparencyGroup;

        internal PdfFormXObjectVisualObject(PdfContentStreamContainer container)
            : base(container)
        {
			type = PdfVisualObjectType.FormXObject;
        }

        public string FormXObjectID
        {
            get { return formXObjectID; }
			internal set { formXObjectID = value; }
        }

        public double Width
        {
            get { return width; }
			internal set { width = value; }
        }

        public double Height
        {
            get { return height; }
			internal set { height = value; }
        }

		public PdfVisualObjectCollection VisualObjects
		{
			get { return visualObjects; }
			internal set { visualObjects = value; }
		}

		public PdfPoint[] FormXObjectCorners
		{
			get { return formXObjectCorners; }
			internal set { formXObjectCorners = value; }
		}

		public PdfGroupXObject TransparencyGroup
		{
			get { return transparencyGroup; }
			internal set { transparencyGroup = value; }
		}

		public override PdfVisualRectangle VisualBounds
		{
			get { return MivaFen.Xamarin.Mac.PackageSet.ExtractWindow(formXObjectCorners); }
		}
	}
}
