/*
 * Holds two longs and a long array behind internal read-write properties, with no checks or logic
 * of its own.
 */
namespace MivaFen.Render.Mono
{
	using MivaFen.Graphics;
	using MivaFen.Graphics.Fonts;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;
	using MivaFen.Services;

	internal class ConfigSerializer
	{
		private long firstValue;
		private long secondValue;
		private long[] values;

		public ConfigSerializer()
		{
		}
		internal long ReduceSelection
		{
			get { return this.firstValue; }
			set { this.firstValue = value; }
		}
		internal long UnregisterIcon
		{
			get { return this.secondValue; }
			set { this.secondValue = value; }
		}
		
		/// <summary>
		/// The setter stores the caller's array reference itself, so changes through either
		/// reference are seen by both.
		/// </summary>
		internal long[] GenerateMenuItem
		{
			get { return this.values; }
			set { this.values = value; }
		}
	}
}
