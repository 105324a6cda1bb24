/*
 * Holds a name, a SolutionStack and a blend mode that starts as Normal; copying builds a new
 * SolutionStack from the source's and takes its blend mode.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ConfigSerializer
	{
		internal string name;
		internal SolutionStack dash;
		internal MivaFen.Graphics.PdfBlendMode blendMode;
		internal ConfigSerializer()
		{
			blendMode = Graphics.PdfBlendMode.Normal;
		}
		
		internal ConfigSerializer(MivaFen.Render.Xamarin.Mac.ConfigSerializer gs)
		{
			dash = new SolutionStack(gs.dash);
			blendMode = gs.blendMode;
		}
	}
}
