/*
 * Groups three integer constants, 0, 1 and 2, under one class.
 */
namespace MivaFen.Wpf
{
	internal class TemplateToken
	{
		internal const int logPosition = 0;
		internal const int managerInitialized = 1;
		internal const int pathHeader = 2;
	}
}
