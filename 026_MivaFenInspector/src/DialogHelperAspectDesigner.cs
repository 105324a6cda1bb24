/*
 * The static constructor looks up an enum type by name in the assembly that defines System.Uri. It
 * then parses five member names, ignoring case, into int fields. If the type is not found, the
 * Type field stays null and all five ints stay 0. A name that does not parse makes Enum.Parse
 * throw inside the type initializer.
 */
using System;

namespace MivaFen.Inspector
{
    internal static class DialogHelperAspectDesigner
    {
        static DialogHelperAspectDesigner()
        {
            firstContainer = typeof(Uri).Assembly.GetType(ImageOptionsAspectDesigner.BuildDomain(788556));
            if (firstContainer == null) return;

            // The (int) cast unboxes the parsed value, so the enum's underlying type must be int.
            activeAddress = (int)Enum.Parse(firstContainer, ImageOptionsAspectDesigner.BuildDomain(788623), true);
            userDataDisposed = (int)Enum.Parse(firstContainer, ImageOptionsAspectDesigner.BuildDomain(788638), true);
            currentNode = (int)Enum.Parse(firstContainer, ImageOptionsAspectDesigner.BuildDomain(788661), true);
            addressSet = (int)Enum.Parse(firstContainer, ImageOptionsAspectDesigner.BuildDomain(788676), true);
            queryHeader = (int)Enum.Parse(firstContainer, ImageOptionsAspectDesigner.BuildDomain(788687), true);
        }

        internal static readonly Type firstContainer;

        internal static readonly int activeAddress;
        internal static readonly int userDataDisposed;
        internal static readonly int currentNode;
        internal static readonly int addressSet;
        internal static readonly int queryHeader;
    }
}
