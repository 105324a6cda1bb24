/*
 * Reads an extension substitution subtable and returns the subtable it wraps. After skipping the
 * format field, it reads the wrapped lookup type, which goes back through the out parameter, and a
 * 32-bit offset from the extension's start. It then seeks to that offset and calls the reader for
 * types 1 to 6.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class TextFileEventArgs : TreeNodeToken
    {
        /// <summary>
        ///     Initializes a new instance of MivaFen.Uwp.TextFileEventArgs class
        /// </summary>
        public TextFileEventArgs() { }

        internal static TreeNodeToken FreeBookmark(Stream stream, ActivatorScope substitutionTable, out ushort lookupType)
        {
            long startPosition = stream.Position;
            bool valid = true;
            OtfTable.CloseDomain(stream, ref valid);
            lookupType = OtfTable.CloseDomain(stream, ref valid);
            uint extensionOffset = OtfTable.FormatDomain(stream, ref valid);
            stream.Seek(startPosition + extensionOffset, SeekOrigin.Begin);
            switch (lookupType)
            {
                case EditorInvoker.keywordsToken:
                    return PageAttribute.FreeBookmark(stream);
                case EditorInvoker.idInitialized:
                    return ProjectLayout.FreeBookmark(stream);
                case EditorInvoker.pathAvailable:
                    return StoreInfo.FreeBookmark(stream);
                case EditorInvoker.handler:
                    return ToolbarSite.FreeBookmark(stream);
                case EditorInvoker.nodeMap:
                    // Only the context readers, types 5 and 6, receive the substitution table
                    // passed in.
                    return ProjectSettings.FreeBookmark(stream, substitutionTable);
                case EditorInvoker.wrapperAvailable:
                    return ProjectStream.FreeBookmark(stream, substitutionTable);
                // A wrapped type 7 yields null, type 8 throws NotSupportedException, and any type
                // outside one to eight yields null.
                case EditorInvoker.childGenerator:
                    return null;
                case EditorInvoker.filterCollection:
                    throw new NotSupportedException();
                default:
                    return null;
            }
        }

        public override string ToString()
        {
            return "Extension substitution lookup";
        }
    }
}
