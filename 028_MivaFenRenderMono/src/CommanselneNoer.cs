/*
 * Holds two floats and an int; both constructors are private, so only code within the class can
 * create instances.
 */
using MivaFen.Graphics;
namespace MivaFen.Render.Mono
{
	internal class CommanselneNoer
	{
		internal float previousName, idInstance;
		internal int variableCache;
		private CommanselneNoer()
		{
		}
		private CommanselneNoer(float previousName, float idInstance, int variableCache = 0)
		{
			this.previousName = previousName;
			this.idInstance = idInstance;

			this.variableCache = variableCache;
		}
	}
}
