/*
 * Float x, y point with an int curveLength; its private constructors let only this class create
 * one.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class ClientOptions
	{
		internal float x;
		internal float y;
		internal int curveLength;

		private ClientOptions() { }

		private ClientOptions(float x, float y, int curveLength = 0) 
		{
			this.x = x;
			this.y = y;
			this.curveLength = curveLength;
		}

		

	}
}
