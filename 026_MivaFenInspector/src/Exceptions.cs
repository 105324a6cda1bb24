/*
 * Defines an exception hierarchy: GroupConverter passes a message and optional inner exception to
 * ApplicationException, and DeploymentStream and ActivityFactory derive from it, so catching the
 * base handles both.
 */
using System;

namespace MivaFen.Inspector
{
    public class GroupConverter : ApplicationException
    {
        internal GroupConverter (string firstContainer) : this(firstContainer, null)
        {
        }

        internal GroupConverter(string firstContainer, Exception activeAddress) : base(firstContainer, activeAddress)
        {
        }
    }

    public class DeploymentStream : GroupConverter
    {
        /// <summary>
        /// This is the only public constructor here, so code outside this assembly can create only
        /// a DeploymentStream, and only without an inner exception.
        /// </summary>
        public DeploymentStream(string firstContainer) : this(firstContainer, null)
        {
        }

        internal DeploymentStream(string firstContainer, Exception activeAddress) : base(firstContainer, activeAddress)
        {
        }
    }

    public class ActivityFactory : GroupConverter
    {
        internal ActivityFactory(string firstContainer) : this(firstContainer, null)
        {
        }

        internal ActivityFactory(string firstContainer, Exception activeAddress) : base(firstContainer, activeAddress)
        {
        }
    }
}
