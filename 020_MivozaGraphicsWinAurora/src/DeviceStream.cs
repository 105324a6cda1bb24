/*
 * Holds five internal double fields and nothing else, so each stays zero until some code assigns
 * it.
 */
using System;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class DeviceStream
    {
        internal Double previousMessage;

        internal Double wrapperInitialized;

        internal Double fontCollection;

        internal Double handlerDisposed;

        internal Double windowCollection;
    }
}
