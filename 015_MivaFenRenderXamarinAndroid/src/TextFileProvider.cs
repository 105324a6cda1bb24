/*
 * Passes x and y to DeploymentInfo and adds an integer id plus a reference to another instance.
 */
namespace MivaFen.Render.Xamarin.Android
{
    class TextFileProvider: DeploymentInfo
    {
        internal int generatorLength;
        internal TextFileProvider captionEnabled;

        internal TextFileProvider(double x, double y, int uid)
			: base(x, y)
		{
			this.generatorLength = uid;
		}
	}
}
