/*
 * Internal enumeration with five names valued 0 to 4, repeating the first five AssistantAttribute
 * names and values.
 */
namespace SeldaZo
{
    using System.Windows;

    using MivaFen.Core.Cos;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

	enum DriveEditor
	{
        logPosition = 0,
        managerInitialized = 1,
        pathHeader = 2,
        firstWindow = 3,
        lockMap = 4,
	}
}
