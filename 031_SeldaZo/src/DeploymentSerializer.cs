/*
 * Holds compile-time numeric constants only, with no state or methods. Some are tied together:
 * generator is the negation of currentManager (2^20), syncObjectList and reasonAvailable are both
 * 256, and caption is valuesLength minus one, 4095. keywordsHandle is Math.PI narrowed to float.
 */
using System;

namespace SeldaZo
{
    internal class DeploymentSerializer
    {
        internal const int generator = -(1 << 20);
        internal const int currentManager = 1 << 20;
        internal const double parentAddress = 2.220446049250313E-16d;
        internal const double syncObjectLength = 1.4142135623730951d;
        internal const int childName = 32;
        internal const float keywordsHandle = (float)Math.PI;

        internal const int rootGenerator = 17;
        internal const int nodeInstance = 15;
        internal const int syncObjectList = 1 << 8;
        internal const int wrapperCount = 8;
        internal const int reasonAvailable = 256;
        internal const int namesHeader = 255;

        internal const int versionPosition = 12;
        internal const int valuesLength = 4096;
        internal const int caption = valuesLength - 1;
    }
}
