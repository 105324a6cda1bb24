/*
 * Reads an 8-byte wrapper header and dispatches to the subtable parser named by its type. The
 * header holds a 16-bit version, a 16-bit type returned through filterList and a 32-bit offset.
 * The stream seeks to the offset, measured from the header's start, before parsing. Types 1 to 8
 * map to ResourceScope, PageSite, MenuItemContext, DomainLoader, Control, ResourceStream,
 * MenuItemResolver and StubInfo, in that order.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Mono;

namespace MivaFen.Mono
{
    internal class ImageEditor : BuilderScope
    {
        public ImageEditor()
        {
        }

        internal static BuilderScope LoadGroup(Stream activeUserData, MivaFen.Mono.ServerSet generatorHandle, out ushort filterList)
        {
            long startPosition = activeUserData.Position;

            // Read failures go only into this local flag, so the seek and dispatch run even after
            // a short read.
            bool isValid = true;

            ushort versionValue = ExitBitmap(activeUserData, ref isValid);
            filterList = ExitBitmap(activeUserData, ref isValid);
            uint lengthValue = CloneVector(activeUserData, ref isValid);

            // For example, a header at 1000 with offset 16 starts the chosen parser at 1016.
            long outputRegistry = activeUserData.Seek(startPosition + lengthValue, SeekOrigin.Begin);

            switch (filterList)
            {
                case 1:
                    {
                        return ResourceScope.LoadGroup(activeUserData);
                    }
                case 2:
                    {
                        return PageSite.LoadGroup(activeUserData);
                    }
                case 3:
                    {
                        return MenuItemContext.LoadGroup(activeUserData);
                    }
                case 4:
                    {
                        return DomainLoader.LoadGroup(activeUserData);
                    }
                case 5:
                    {
                        return Control.LoadGroup(activeUserData);
                    }
                case 6:
                    {
                        return ResourceStream.LoadGroup(activeUserData);
                    }
                case 7:
                    {
                        return MenuItemResolver.LoadGroup(activeUserData, null);
                    }
                case 8:
                    {
                        return StubInfo.LoadGroup(activeUserData, null);
                    }
                // Type 9 and unknown types return null. Callers still receive the type through
                // filterList and must handle the null result.
                case 9:
                default:
                    {
                        return null;
                    }
            }
        }

        public override string ToString()
        {
            return EmulatorEventArgs.EditComponent(131675);
        }
    }
}
