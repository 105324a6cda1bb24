/*
 * Defines a ProcessType whose ProcessConfig returns 1 minus its input, so 0.25 maps to 0.75.
 */
namespace MivaFen.Render.Win
{
	class DirectoryConverter : ProcessType
	{
		internal DirectoryConverter()
		{
			nodeCount = 1;
		}

		internal override double ProcessConfig(double nodeCount)
		{
			return 1 - nodeCount;
		}
	}
}
