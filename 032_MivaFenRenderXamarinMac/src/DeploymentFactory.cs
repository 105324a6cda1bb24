using System.Linq;
using System.Drawing;
using System.CodeDom.Compiler;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Layer state holding the blend mode and a drawing-surface state object, copied when a layer
	/// is derived from another.
	/// </summary>
	internal class DeploymentFactory
	{
		internal string firstFilter;
		internal ProcessSerializer activeUrl;
		/// <summary>
		/// Blend mode property value.
		/// </summary>
		internal MivaFen.Graphics.PdfBlendMode variableSet;

		/// <summary>
		/// Constructs layer without style properties override.
		/// </summary>
		internal DeploymentFactory()
		{
			variableSet = MivaFen.Graphics.PdfBlendMode.Normal;
		}

		/// <summary>
		/// Constructs layer with style properties override.
		/// </summary>
		/// <param name="layer">the layer to get style properties from.</param>
		internal DeploymentFactory(DeploymentFactory layer)
		{
			// The copy constructor builds a new ProcessSerializer from the source layer's, so the
			// two layers do not share one instance. It does not copy firstFilter.
			activeUrl = new ProcessSerializer(layer.activeUrl);
			variableSet = layer.variableSet;
		}
	}
}
