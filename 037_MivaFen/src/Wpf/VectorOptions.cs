/*
 * Holds an integer and a PageToken in internal fields, with no behaviour of its own.
 */
using System;
using MivaFen.Internal;
using MivaFen.Resources;
using MivaFen.Objects.Security;
using MivaFen.Structure.Security;

namespace MivaFen.Wpf
{
    internal class VectorOptions
    {
        internal Int32 handlerHeader;

        internal PageToken timerID;

        public VectorOptions()
        {

        }
    }
}
