/*
 * A point that also carries an integer code and a link to another point of the same kind.
 */
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
	class ConfigResolver: ProjectQueue
	{
		internal int variableCollection;
		internal ConfigResolver previousReason;

		internal ConfigResolver(double x, double y, int code) : base(x, y)
		{
			variableCollection = code;
		}
	}
}
