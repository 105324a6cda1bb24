/*
 * Flags enum in which queryHeader and addressMap share 512, so the two cannot be told apart at run
 * time.
 */
using System;


namespace MivaFen.Inspector
{
    [Flags]
    enum ActivityListAspectDesigner
    {
        firstContainer = 0,
        activeAddress = 1,
        userDataDisposed = 2,
        currentNode = 4,
        addressSet = 256,
        queryHeader = 512,
        addressMap = 512
    }
}
