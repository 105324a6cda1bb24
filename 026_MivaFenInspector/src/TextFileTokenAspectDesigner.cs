/*
 * Header fields written by the GroupInfoAspectDesigner parser; generatorCache is set only after
 * all of the final header checks pass, and BuildDomain reads none of the other fields until then.
 */
namespace MivaFen.Inspector
{
    internal class TextFileTokenAspectDesigner
    {
        public int firstContainer;
        public int activeAddress;
        public int userDataDisposed;
        public int currentNode;
        public int addressSet;
        public bool queryHeader;
        public bool addressMap;
        public bool timer;
        public bool managerInstance;
        public bool previousContainer;
        public bool generatorCache;
    }
}
