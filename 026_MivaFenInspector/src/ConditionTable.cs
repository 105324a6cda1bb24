/*
 * Holds three bounded numeric settings on top of a PluginResolver, with two limited to -1..1 and
 * one to 0..1, each checked by its setter. Equality, hashing, copying and array output all use the
 * same three values, with equality and copying also carrying ChangeNetwork along.
 */
using System;
using System.Linq;

namespace MivaFen.Inspector
{
    public class ConditionTable : PluginResolver
    {
        public ConditionTable(DiskContext firstContainer)
            : base(firstContainer)
        {

        }

        private double activeAddress;
        public double ClearDomain
        {
            get { return activeAddress; }
            set
            {
                // Bounds are inclusive, so -1 and 1 are accepted while 1.01 throws and leaves the
                // stored value unchanged.
                if (value < -1 || value > 1){
                    throw new ArgumentOutOfRangeException("ClearDomain", "Value should be in range from -1 to 1.");
                }

                activeAddress = value;
            }
        }

        private double userDataDisposed;
        public double Allocate
        {
            get { return userDataDisposed; }
            set
            {
                if (value < -1 || value > 1){
                    throw new ArgumentOutOfRangeException("Allocate", "Value should be in range from -1 to 1.");
                }

                userDataDisposed = value;
            }
        }

        private double currentNode;
        public double NavigateDevice
        {
            get { return currentNode; }
            set
            {
                // Unlike the other two, negative values are rejected here, so the accepted range
                // is 0 to 1 inclusive.
                if (value < 0 || value > 1){
                    throw new ArgumentOutOfRangeException("NavigateDevice", "Value should be in range from 0 to 1.");
                }

                currentNode = value;
            }
        }

        public override bool Equals(object obj)
        {
            var item = obj as ConditionTable;
            if (item == null) return false;
            // Static object.Equals is used, so two instances whose ChangeNetwork values are both
            // null count as equal here.
            if (!(Equals(ChangeNetwork, item.ChangeNetwork))) return false;

            return ClearDomain == item.ClearDomain && Allocate == item.Allocate && NavigateDevice == item.NavigateDevice;
        }

        public override int GetHashCode()
        {
            // Weighted sum of the three values, for example 0.5*2 + 0.25*4 + 0 = 2.0; equal
            // instances give equal sums.
            return (ClearDomain * 2 + Allocate * 4 + NavigateDevice).GetHashCode();
        }

        public override PluginResolver EnablePage()
        {
            // If ChangeNetwork is not a DiskContext, the as cast makes the copy's base receive
            // null.
            var dvc = new ConditionTable(ChangeNetwork as DiskContext);
            dvc.ClearDomain = ClearDomain;
            dvc.Allocate = Allocate;
            dvc.NavigateDevice = NavigateDevice;
            return dvc;
        }

        internal override int PrintNetwork(double[] firstContainer, int activeAddress)
        {
            // The field this.activeAddress is written at the offset given by the parameter of the
            // same name, followed by the other two values, so the array needs room up to offset +
            // 2; the return value 3 is the number of slots written.
            firstContainer[activeAddress] = this.activeAddress;
            firstContainer[activeAddress + 1] = userDataDisposed;
            firstContainer[activeAddress + 2] = currentNode;
            return 3;
        }
    }
}
