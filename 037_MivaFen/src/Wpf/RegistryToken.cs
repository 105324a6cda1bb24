/*
 * Rebuilds the ToolbarResolver in one pass between OpenPlugin and ProcessTreeNode. During that
 * pass it inserts a copy of a template entry before entries whose SortBuilder low nibble equals a
 * given value. ToolboxCollection calls it with 1 and 11, with no skip value and no ExitProject
 * value.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf {
    class RegistryToken {
        /// <summary>
        /// Returns false and leaves the buffer untouched if bit 16 of syncObjectDisposed is set,
        /// bit 64 of colorAvailable is clear, or the font gives -1 for 0x25CC. True means the pass
        /// ran, not that anything was inserted.
        /// </summary>
        internal static bool OrderMemory(OtfFont valuesEnabled, ToolbarResolver optionsCollection, int currentMessage, int currentLog, int firstId, int parentFilter) {
            if ((optionsCollection.syncObjectDisposed & 16)!=0)
                return false;
            if ((optionsCollection.colorAvailable & 64)==0)
                return false;
            int indexGetFeature = valuesEnabled.JoinDatabase(0x25CC, null);
            if (indexGetFeature==-1)
                return false;
            ResourceOptions komponenLangkah = new ResourceOptions();
            komponenLangkah.OpenAspect = 0x25CC;
            komponenLangkah.JoinToolbox = (byte)currentLog;
            if (parentFilter!=-1)
                komponenLangkah.ExitProject = (byte)parentFilter;
            // OpenAspect is replaced by the index JoinDatabase returned; the copies made below
            // inherit it along with JoinToolbox and, if given, ExitProject.
            komponenLangkah.OpenAspect = indexGetFeature;
            optionsCollection.OpenPlugin();
            optionsCollection.PrintNode = 0;
            int iprevCode = 0;
            while (optionsCollection.PrintNode<optionsCollection.ListDevice) {
                int code = optionsCollection.ReduceDevice().SortBuilder;
                // Because iprevCode takes this code, later entries with the same SortBuilder fall
                // to the else branch until the code changes, so one entry is added per run of
                // equal codes.
                if (iprevCode!=code&&(code&0x0F)==currentMessage) {
                    iprevCode = code;
                    ResourceOptions komponen = new ResourceOptions(komponenLangkah);
                    komponen.DetachDomain = optionsCollection.ReduceDevice().DetachDomain;
                    komponen.ProcessPane = optionsCollection.ReduceDevice().ProcessPane;
                    komponen.SortBuilder = optionsCollection.ReduceDevice().SortBuilder;
                    // With firstId given, CleanDeployment passes over current entries that share
                    // this code and whose JoinToolbox equals firstId, before the new entry is
                    // added.
                    if (firstId!=-1) {
                        while (optionsCollection.PrintNode<optionsCollection.ListDevice&&iprevCode==optionsCollection.ReduceDevice().SortBuilder&&optionsCollection.ReduceDevice().JoinToolbox==firstId) {
                            optionsCollection.CleanDeployment();
                        }
                    }
                    optionsCollection.AddSymbol(komponen);
                }
                else {
                    bool d = optionsCollection.CleanDeployment();
                }
            }
            bool jd = optionsCollection.ProcessTreeNode();
            return true;
        }
    }
}
