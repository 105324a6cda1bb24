/*
 * Internal enumeration with four names valued 0 to 3, repeating the first four AssistantAttribute
 * names and values.
 */
namespace SeldaZo
{
    using System.Windows;

    using MivaFen.Core.Cos;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

	enum LineDesigner
	{
        logPosition = 0,
        managerInitialized = 1,
        pathHeader = 2,
        firstWindow = 3,
	}
}
