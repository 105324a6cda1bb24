/*
 * Parses a small table from a stream. It reads two values, keeps the first in activeGenerator, and
 * treats a non-zero second value as an offset at which a nested FormService is parsed.
 */
using System.IO;
namespace MivaFen.Xamarin.iOS
{
    class DatabaseDesigner : Graphics.Fonts.Otf.OtfTable
    {
        int activeGenerator;
        FormService namesCount;
        internal int AllocateTeltanex
        {
            get
            {
                return activeGenerator;
            }
        }
        internal FormService OrderAssembly
        {
            get
            {
                return namesCount;
            }
        }
        internal static DatabaseDesigner UnregisterNode(Stream managerCache, uint uriCache)
        {
            var a = new DatabaseDesigner();
            // Each read passes isValid by ref so the helper can update the inherited flag as it
            // goes.
            a.activeGenerator = Graphics.Fonts.Otf.OtfTable.BuildAspect(managerCache, ref a.isValid);
            var b = Graphics.Fonts.Otf.OtfTable.BuildAspect(managerCache, ref a.isValid);
            // A zero offset means there is no nested FormService, and namesCount stays null.
            if (b != 0)
            {
                var c = managerCache.Position;
                // The offset is relative to the table start passed in uriCache: for example, start
                // 100 and offset 20 seek to absolute position 120.
                var h = managerCache.Seek(uriCache + b, SeekOrigin.Begin);
                a.namesCount = FormService.UnregisterNode(managerCache);
                // Restoring the saved position leaves the stream just after the two values,
                // whether or not the nested parse ran.
                managerCache.Position = c;
            }
            return a;
        }
    }
}
