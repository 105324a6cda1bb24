/*
 * Applies the flag bits in a ConnectionAttribute's ResolveBuilder mask to the totals in a
 * SymbolOptions, converting each value through the MenuOptions' FormatSymbol.
 */
namespace MivaFen.Mono
{
    class FunctionEventArgs
    {
        internal static bool CloseConnection(MenuOptions rootPath, ConnectionAttribute captionCollection, SymbolOptions addressHeader)
        {
            bool cascadeRect = false;
            var mask = captionCollection.ResolveBuilder;
            var font = rootPath.FormatSymbol;
            // fillRemain decides bits 4 and 8: bit 4 adds only when it is true, and bit 8
            // subtracts only when it is false. For example, mask 5 runs bit 1 and, if fillRemain
            // holds, bit 4.
            bool fillRemain = ClientStack.ReplacePane(rootPath.DeleteConfig.PrintWindow.captionCollection);

            if ((mask & 1) == 1)
            {
                addressHeader.ReplacePane += font.ReduceAspect(captionCollection.ListReference);
            }

            if ((mask & 2) == 2)
            {
                addressHeader.ConnectDrive += font.CloseResource(captionCollection.CheckTeltanex);
            }

            if ((mask & 4) == 4)
            {
                if (fillRemain)
                {
                    addressHeader.SearchBitmap += font.ReduceAspect(captionCollection.BuildAspect);
                }
            }

            if ((mask & 8) == 8)
            {
                if (!fillRemain)
                {
                    addressHeader.AllocateProject -= font.CloseResource(captionCollection.DisconnectCondition);
                }
            }

            // cascadeRect is never reassigned, so every call returns false.
            return cascadeRect;
        }
    }
}
