namespace MivaFen.Render.Xamarin.iOS
{
    internal class AssemblyInfo
    {
        internal double[] nodeInitialized;
        internal double[] nextData;
        internal double[] childId;
        internal double[] sessionLength;
        internal double containerSet;
        internal int syncObjectSet;
        internal int userDataHeader;
        internal int valuesEnabled;
        internal int parentCancel;
        internal double[] parentAddress;
        internal double[] filterAvailable;
        internal double parentSession;
        internal double valuesList;
        internal int childNames;
        internal int logID;
        internal double rootNames;
        internal int lineHandle;
        internal uint userDataInstance;
        internal int currentCancel;
        internal int generatorID;
    }
}
