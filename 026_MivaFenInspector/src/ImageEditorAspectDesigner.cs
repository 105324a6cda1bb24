/*
 * Constant user-facing license messages whose embedded newlines split them into lines.
 * DoubleInflationBaseline is a composite format string whose {0} and {1} are filled by
 * string.Format.
 */
namespace MivaFen.Inspector
{
    internal static class ImageEditorAspectDesigner
    {
        public const string MaxFindDistacne = "Please provide a valid license key.\nVisit https://vendor.example/jpeg2000/ for more info.";
        /// <summary>
        /// string.Format with this text needs at least two arguments; passing fewer throws
        /// FormatException.
        /// </summary>
        public const string DoubleInflationBaseline = "This build of Jpeg2000.Net library requires maintenance through {0}.\nYour license includes maintenance through {1}.\nPlease update your license at https://vendor.example/jpeg2000/";
        public const string FirstLevel = "Your temporary license key is expired.\nPlease replace it with permanent license key.\nСontact support@vendor.example if you have any questions.";
    }
}
