/*
 * Internal enumeration with three names valued 0 to 2, the same names and values as the first
 * three AssistantAttribute members.
 */
namespace SeldaZo
{
    using System.Windows;

    using MivaFen.Core.Cos;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    enum ClientType
    {
        logPosition = 0,
        managerInitialized = 1,
        pathHeader = 2,
    }
}
