/*
 * Holds two long values and an array of longs behind read-write properties that store and return
 * them without checks.
 */
namespace MivaFen.Render.Uwp
{
	internal class MemoryAttribute
	{
		private long firstValue;
		private long secondValue;
		private long[] values;


		internal long CheckLine
		{
			get { return firstValue; } 
			set { firstValue = value; }
		}

		internal long GenerateServer
		{
			get { return secondValue; } 
			set { secondValue = value; }
		}

		internal long[] ExitAssembly
		{
			get { return values; } 
			set { values = value; }
		}
	}
}
