/*
 * Base kernel whose radius is fontMap, 0 unless a subclass sets it; ReduceCondition returns its
 * input.
 */
namespace MivaFen.Render.Mono
{
	internal class TextFileQueue
	{
		protected double fontMap;
		public TextFileQueue()
		{
		}

		internal double RemoveNode
		{
			get { return fontMap; }
		}

		internal virtual double ReduceCondition(double height)
		{
			return height;
		}
	}
}
