/*
 * Implements arithmetic in a 256-element binary field through exp and log tables. Two shared
 * instances are built, from the primitives 285 and 301. Multiplication, inversion and logarithms
 * go through the tables, while addition is plain XOR. Each instance also hands out EditorSite
 * values for zero, one and single-coefficient arrays, each tied back to this field.
 */
namespace MivaFen.Xamarin.Android
{
    using System;

    internal sealed class DriveResolver
    {
        private int[] expTable;
        private int[] logTable;
        private EditorSite zero;
        private EditorSite one;
        private DriveResolver(int primitive)
        {
            expTable = new int[256];

            logTable = new int[256];

            int value = 1;

            // Fills all 256 powers. With a primitive polynomial expTable[255] is 1 again, and
            // ReduceTreeNode relies on that entry when inverting 1.
            for (int index = 0; index < 256; index++)
            {
                expTable[index] = value;

                value <<= 1;

                if (value >= 256)
                {
                    value ^= primitive;
                }
            }

            // Stops at 254 so logTable[1] stays 0 and is not overwritten by the wrapped power at
            // index 255.
            for (int index = 0; index < 255; index++)
            {
                logTable[expTable[index]] = index;
            }

            zero = new EditorSite(this, new int[1]);

            one = new EditorSite(this, new int[] { 1 });
        }

        /// <summary>
        /// Shared instances; each builds its tables once.
        /// </summary>
        internal static readonly DriveResolver rootSyncObject = new DriveResolver(285);

        internal static readonly DriveResolver childReason = new DriveResolver(301);

        internal EditorSite CheckComponent()
        {
            return zero;
        }

        internal EditorSite Replace()
        {
            return one;
        }

        /// <summary>
        /// Builds an array of degree+1 entries with the coefficient first and zeros after it. A
        /// zero coefficient returns the shared zero instead.
        /// </summary>
        internal EditorSite CloneDockingPane(int degree, int coefficient)
        {
            if (degree < 0)
            {
                throw new ArgumentException();
            }

            if (coefficient == 0)
            {
                return zero;
            }

            int[] coefficients = new int[degree + 1];

            coefficients[0] = coefficient;

            return new EditorSite(this, coefficients);
        }

        /// <summary>
        /// In this field addition and subtraction are the same XOR.
        /// </summary>
        internal static int AttachControl(int left, int right)
        {
            return left ^ right;
        }

        /// <summary>
        /// There is no range check, so power must be 0–255.
        /// </summary>
        internal int ShowControl(int power)
        {
            return expTable[power];
        }

        internal int FormatAssembly(int value)
        {
            if (value == 0)
            {
                throw new ArgumentException();
            }

            return logTable[value];
        }

        internal int ReduceTreeNode(int value)
        {
            if (value == 0)
            {
                throw new ArithmeticException();
            }

            // Computes the inverse as α^(255−log v). For v=1 this reads expTable[255], the wrapped
            // entry equal to 1.
            return expTable[255 - logTable[value]];
        }

        internal int FreeXmlFile(int left, int right)
        {
            if (left == 0 || right == 0)
            {
                return 0;
            }

            if (left == 1)
            {
                return right;
            }

            if (right == 1)
            {
                return left;
            }

            // Adds the logs modulo 255 because the nonzero elements form a cycle of 255 powers.
            return expTable[(logTable[left] + logTable[right]) % 255];
        }
    }
}
