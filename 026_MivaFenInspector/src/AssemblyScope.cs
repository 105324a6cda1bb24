/*
 * Declares a base type of overridable operations, each in a seven-argument and a six-argument
 * overload over byte or int arrays and int values. The base bodies do no work, so a derived class
 * gets behavior only by overriding the overloads it uses. Nine of the ten throw
 * NotSupportedException, so an unoverridden call fails at once.
 */
using System;
namespace MivaFen.Inspector
{
    internal class AssemblyScope
    {
        public AssemblyScope() { }
        /// <summary>
        /// Only AddProcess also takes int arrays, and the compiler picks the overload from the
        /// argument types at the call site.
        /// </summary>
        internal virtual void AddProcess(int[] firstContainer, int activeAddress, int userDataDisposed, int[] currentNode, int addressSet, byte[] queryHeader, int addressMap) { throw new global::System.NotSupportedException(); }
        internal virtual void AddProcess(int[] firstContainer, int activeAddress, int userDataDisposed, int currentNode, byte[] addressSet, int queryHeader) { throw new global::System.NotSupportedException(); }
        internal virtual void AddProcess(byte[] firstContainer, int activeAddress, int userDataDisposed, byte[] currentNode, int addressSet, byte[] queryHeader, int addressMap) { throw new global::System.NotSupportedException(); }
        internal virtual void AddProcess(byte[] firstContainer, int activeAddress, int userDataDisposed, int currentNode, byte[] addressSet, int queryHeader) { throw new global::System.NotSupportedException(); }
        internal virtual void BuildDomain(byte[] firstContainer, int activeAddress, int userDataDisposed, byte[] currentNode, int addressSet, byte[] queryHeader, int addressMap) { throw new global::System.NotSupportedException(); }
        internal virtual void BuildDomain(byte[] firstContainer, int activeAddress, int userDataDisposed, int currentNode, byte[] addressSet, int queryHeader) { throw new global::System.NotSupportedException(); }
        internal virtual void HideSolution(byte[] firstContainer, int activeAddress, int userDataDisposed, byte[] currentNode, int addressSet, byte[] queryHeader, int addressMap) { throw new global::System.NotSupportedException(); }
        internal virtual void HideSolution(byte[] firstContainer, int activeAddress, int userDataDisposed, int currentNode, byte[] addressSet, int queryHeader) { throw new global::System.NotSupportedException(); }
        internal virtual void OrderPackage(byte[] firstContainer, int activeAddress, int userDataDisposed, byte[] currentNode, int addressSet, byte[] queryHeader, int addressMap) { throw new global::System.NotSupportedException(); }
        /// <summary>
        /// Unlike its seven-argument sibling, this overload is empty, so calling it on an
        /// unoverridden instance raises no exception and changes nothing in the arrays passed in.
        /// </summary>
        internal virtual void OrderPackage(byte[] firstContainer, int activeAddress, int userDataDisposed, int currentNode, byte[] addressSet, int queryHeader) { }
    }
}
