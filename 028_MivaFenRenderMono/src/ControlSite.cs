/*
 * Lists no unit plus point, inch and centimeter; None is zero, so it is the default.
 */
namespace MivaFen.Render.Mono
{
	enum ControlSite
	{
		None = 0,
		Point = 1,
		Inch = 2,
		Centimeter = 3,
	}
}
