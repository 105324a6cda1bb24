/*
 * Base whose virtual members do nothing; CloseAddin returns 0 and leaves x and y unchanged unless
 * overridden.
 */
namespace MivaFen.Render.Xamarin.Android
{
	class ReferenceToken
	{
		internal virtual void CopyClient(double x, double y, int isFirst)
		{
		}

        internal virtual void GeneratePackage(int width)
		{
		}

        internal virtual int CloseAddin(ref double x, ref double y)
        {
            return 0;
        }

        internal virtual void RegisterImage()
        {
        }
	}
}
