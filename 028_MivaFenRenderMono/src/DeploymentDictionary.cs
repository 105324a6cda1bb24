/*
 * Plain data record of arrays, doubles, ints and one uint, with no behaviour and no accessors, so
 * other code reads and writes the fields directly.
 */
namespace MivaFen.Render.Mono
{
    internal class DeploymentDictionary
    {
        /// <summary>
        /// No constructor or initializers are declared, so the array fields stay null and the
        /// numeric fields stay zero until assigned.
        /// </summary>
        internal double[] idHeader;
        internal double[] windowCount;
        internal double[] sessionCache;
        internal double[] rootGenerator;
        internal double valuesList;
        internal int parentCancel;
        internal int urlCount;
        internal int outputMap;
        internal int filterHeader;
        internal double[] userDataCollection;
        internal double[] generatorCount;
        internal double handlerPosition;
        internal double wrapperSet;
        internal int namesList;
        internal int valuesHeader;
        internal double previousVariable;
        internal int nextId;
        internal uint optionsCollection;
        internal int syncObjectEnabled;
        internal int nextCategory;
    }
}
