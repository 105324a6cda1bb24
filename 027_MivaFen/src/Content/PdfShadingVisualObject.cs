using MivaFen.Graphics;

namespace MivaFen.Content {
	/// <summary>
	/// Represents a visual object that displays a shading.
	/// </summary>
	public class PdfShadingVisualObject : PdfVisualObject {
		/// <summary>
		/// The resource name of the shading; the parsed object is held separately in Shading.
		/// </summary>
		private string optionsLength;
		private PdfShading outputList;
		
		internal PdfShadingVisualObject(PdfContentStreamContainer syncObjectHandle)
			: base(syncObjectHandle) {
			type = PdfVisualObjectType.Shading;
		}

		/// <summary>
		/// Gets the shading.
		/// </summary>
		public string ShadingID {
			get { return optionsLength; }
			internal set { optionsLength = value; }
		}

		/// <summary>
		/// Gets the shading object.
		/// </summary>
		public PdfShading Shading {
			get { return outputList; }
			internal set { outputList = value; }
		}
	}
}
