/*
 * Declares an internal base type whose virtual methods come in seven-argument and six-argument
 * overloads and do no work of their own. Most of them throw NotSupportedException, so any overload
 * a subclass does not override fails at run time. No state is kept and no method calls another, so
 * overloads can be overridden in any combination.
 */
namespace MivaFen.Render.Mono
{
    using System;

    /// <summary>
    /// Holds no fields; only the overloads a subclass overrides gain behaviour, and the rest keep
    /// the base behaviour below.
    /// </summary>
    internal class TreeNodeHelper
    {
        /// <summary>
        /// Only DisableToolbox also takes int[] where the other methods take byte[]. Overload
        /// resolution chooses by the argument types passed, so a byte[] caller never reaches these
        /// two.
        /// </summary>
        internal virtual void DisableToolbox(int[] categoryList, int parentValues, int nodeCache, int[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
        {
            throw new NotSupportedException();
        }

        internal virtual void DisableToolbox(int[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled, int pathCache)
        {
            throw new NotSupportedException();
        }

        internal virtual void DisableToolbox(byte[] categoryList, int parentValues, int nodeCache, byte[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
        {
            throw new NotSupportedException();
        }

        internal virtual void DisableToolbox(byte[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled, int pathCache)
        {
            throw new NotSupportedException();
        }

        internal virtual void CleanServer(byte[] categoryList, int parentValues, int nodeCache, byte[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
        {
            throw new NotSupportedException();
        }

        internal virtual void CleanServer(byte[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled, int pathCache)
        {
            throw new NotSupportedException();
        }

        internal virtual void SortActivator(byte[] categoryList, int parentValues, int nodeCache, byte[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
        {
            throw new NotSupportedException();
        }

        internal virtual void SortActivator(byte[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled, int pathCache)
        {
            throw new NotSupportedException();
        }

        internal virtual void ViewPath(byte[] categoryList, int parentValues, int nodeCache, byte[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike every other overload, this one returns without effect, so calling it on an
        /// instance that does not override it raises no exception.
        /// </summary>
        internal virtual void ViewPath(byte[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled, int pathCache)
        {
        }
    }
}
