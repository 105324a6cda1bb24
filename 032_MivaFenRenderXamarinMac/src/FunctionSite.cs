/*
 * Declares two internal enums with no explicit values, so members number from 0 in declaration
 * order. The four members of Pane repeat the first four names of FunctionSite with a suffix added.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Represents an enum.
    /// </summary>
    internal enum FunctionSite
    {
        Source_S32_Opaque_BlitRow32_Opaque,

        Source_S32_Blend_BlitRow32_MaskBing,

        Source_S32_Opaque_BlitAntiH,

        Source_S32_Opaque_BlitMask,

        Source_S32_Blend_BlitAntiH
    }

    /// <summary>
    /// Represents an enum.
    /// </summary>
    internal enum Pane
    {
        Source_S32_Opaque_BlitRow32_Opaque_CS,

        Source_S32_Blend_BlitRow32_MaskBing_CS,

        Source_S32_Opaque_BlitAntiH_CS,

        Source_S32_Opaque_BlitMask_CS
    }
}
