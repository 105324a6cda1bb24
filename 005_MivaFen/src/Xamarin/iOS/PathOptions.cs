/*
 * Concrete XmlFileDesigner holding three curves and three colorants; new instances come from the
 * static ShowActivity factory.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class PathOptions : XmlFileDesigner
	{
		protected internal PathOptions(ToolboxLayout firstCurve, ToolboxLayout secondCurve, ToolboxLayout thirdCurve,
			EmulatorHelper firstColorant, EmulatorHelper secondColorant, EmulatorHelper thirdColorant) :
			base(firstCurve, secondCurve, thirdCurve, firstColorant, secondColorant, thirdColorant)
		{
		}

		/// <summary>
		/// Reports kind 1. ProcessSerializer.LoadFile accepts a designer of this kind only in its
		/// three-channel case and rejects it in the one-channel case.
		/// </summary>
		internal override int RemoveDirectory
		{
			get
			{
				return 1;
			}
		}

		internal static XmlFileDesigner ShowActivity(ToolboxLayout firstCurve, ToolboxLayout secondCurve,
			ToolboxLayout thirdCurve, EmulatorHelper firstColorant, EmulatorHelper secondColorant, EmulatorHelper thirdColorant)
		{
			return new PathOptions(firstCurve, secondCurve, thirdCurve, firstColorant, secondColorant, thirdColorant);
		}
	}
}
