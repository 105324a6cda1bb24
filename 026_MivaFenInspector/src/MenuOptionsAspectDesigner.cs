/*
 * Wraps a jagged array built once by a caller-supplied factory delegate from two sizes and hands
 * out runs of its rows; an optional ConnectionAspectDesigner receives a code when a run would pass
 * the end.
 */
using System;

namespace MivaFen.Inspector
{
    internal class MenuOptionsAspectDesigner<T0>
    {
        private ConnectionAspectDesigner connection;
        private T0[][] activeAddress;

        internal MenuOptionsAspectDesigner(int firstContainer, int activeAddress, DirectoryInvokerAspectDesigner userDataDisposed)
        {
            connection = null;
            this.activeAddress = userDataDisposed(firstContainer, activeAddress);
        }

        public ConnectionAspectDesigner HideSolution { get { return connection; } set { connection = value; } }

        /// <summary>
        /// The returned outer array is new, but its entries are the stored row arrays themselves,
        /// so writing through a returned row changes the wrapped data.
        /// </summary>
        public T0[][] firstContainer(int firstContainer, int activeAddress)
        {
            if (firstContainer + activeAddress > this.activeAddress.Length)
                if (connection != null) connection.addressMap((DirectoryHelperAspectDesigner)PaneScopeAspectDesigner.HideSolution(2928775));
                else throw new InvalidOperationException(ImageOptionsAspectDesigner.BuildDomain(777104));

            T0[][] result = new T0[activeAddress][];
            for (int index = PaneScopeAspectDesigner.HideSolution(2928779); index < activeAddress; index += PaneScopeAspectDesigner.HideSolution(2928783))
                result[index] = this.activeAddress[firstContainer + index];
            return result;
        }

        internal delegate T0[][] DirectoryInvokerAspectDesigner(int p0, int p1);
    }
}
