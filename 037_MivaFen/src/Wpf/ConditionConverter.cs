/*
 * Three enum members, implicitly numbered 0, 1 and 2.
 */
using System.Windows;

namespace MivaFen.Wpf
{
	enum ConditionConverter
	{
		logPosition,
		managerInitialized,
		pathHeader
	}
}
