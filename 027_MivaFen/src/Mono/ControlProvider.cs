/*
 * Base of BookmarkConverter, DriveFactory and QueueFactory; it adds nothing to VectorAttribute.
 */
using MivaFen;

namespace MivaFen.Mono
{
    
    internal class ControlProvider : VectorAttribute
    {
        public ControlProvider()
        {
        }
    }
}
