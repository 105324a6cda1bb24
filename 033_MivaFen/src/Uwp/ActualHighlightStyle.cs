/*
 * DockingPane, an IconDesigner subclass, sets inherited flags in its constructor and, in
 * SortContext, registers a fixed sequence of tag values on the argument's SearchSolution, with
 * DeleteIcon calls placed between the groups. PrintMenu builds a FormSite for a ReferenceTable and
 * attaches an EmulatorLayout result only when FileStream.ChangeStub accepts the SaveFile.
 * ReduceControl casts DeployMemory to that FormSite type and then rewrites every line of the
 * EditorLayout. SolutionContext is a ReferenceSerializer with two shared instances that differ
 * only in isVertical, and it writes strings as two bytes per char, high byte first. RegistryInfo
 * is the flags enum passed as the second argument of ClonePackage.
 */
using System;

namespace MivaFen.Uwp
{
    internal class DockingPane : IconDesigner
    {
        /// <summary>
        /// Sets the inherited boolean flags to fixed values and copies two static values from
        /// TextFileInfo and DirectoryDictionary.
        /// </summary>
        internal DockingPane() : base()
        {
            rootTimer = true;
            urlPosition = false;
            nextNames = true;
            currentPropStore = true;
            filterLength = false;
            managerPosition = false;
            firstUrl = true;
            urlHeader = true;
            childUserData = false;
            nameInitialized = TextFileInfo.nameInitialized;
            keywordsSet = DirectoryDictionary.keywordsSet;
        }

        /// <summary>
        /// SortContext registers these seven tags in array order, each with nameEnabled |
        /// managerPosition, which is 8 | 64 = 72.
        /// </summary>
        private static uint[] optionsHeader = new uint[7] {
            ReferenceTree.NavigateEmulator(114U, 107U, 114U, 102U),
            ReferenceTree.NavigateEmulator(97U, 98U, 118U, 102U),
            ReferenceTree.NavigateEmulator(98U, 108U, 119U, 102U),
            ReferenceTree.NavigateEmulator(104U, 97U, 108U, 102U),
            ReferenceTree.NavigateEmulator(112U, 115U, 116U, 102U),
            ReferenceTree.NavigateEmulator(118U, 97U, 116U, 117U),
            ReferenceTree.NavigateEmulator(99U, 106U, 99U, 116U)
        };
        /// <summary>
        /// SortContext registers these four tags with RegistryInfo.uriEnabled, whose value is 0, so
        /// they carry no flag bits.
        /// </summary>
        internal static uint[] captionEnabled = new uint[4] {
            ReferenceTree.NavigateEmulator(105U, 115U, 111U, 108U),
            ReferenceTree.NavigateEmulator(105U, 110U, 105U, 116U),
            ReferenceTree.NavigateEmulator(109U, 101U, 100U, 105U),
            ReferenceTree.NavigateEmulator(102U, 105U, 110U, 97U)
        };
        /// <summary>
        /// SortContext registers these five tags with nameEnabled only, which is 8.
        /// </summary>
        private static uint[] handlerInstance = new uint[5] {
            ReferenceTree.NavigateEmulator(97U, 98U, 118U, 115U),
            ReferenceTree.NavigateEmulator(98U, 108U, 119U, 115U),
            ReferenceTree.NavigateEmulator(104U, 97U, 108U, 110U),
            ReferenceTree.NavigateEmulator(112U, 114U, 101U, 115U),
            ReferenceTree.NavigateEmulator(112U, 115U, 116U, 115U)
        };

        /// <summary>
        /// The calls run strictly in sequence, so each DeleteIcon call, whether it gets an object
        /// or null, marks a boundary between the registrations before and after it. Moving a call
        /// changes which group a tag ends up in.
        /// </summary>
        internal override void SortContext(DeploymentEventArgs uriEnabled)
        {
            uriEnabled.SearchSolution.ClonePackage(ReferenceTree.NavigateEmulator(115U, 116U, 99U, 104U), RegistryInfo.uriEnabled, 1U);
            uriEnabled.SearchSolution.DeleteIcon(new ViewCollection());
            uriEnabled.SearchSolution.ClonePackage(ReferenceTree.NavigateEmulator(99U, 99U, 109U, 112U), RegistryInfo.nameEnabled, 1U);
            uriEnabled.SearchSolution.ClonePackage(ReferenceTree.NavigateEmulator(108U, 111U, 99U, 108U), RegistryInfo.nameEnabled, 1U);
            uriEnabled.SearchSolution.DeleteIcon(null);
            uriEnabled.SearchSolution.DeleteIcon(new DriveType());
            uriEnabled.SearchSolution.ClonePackage(ReferenceTree.NavigateEmulator(108U, 111U, 99U, 108U), RegistryInfo.managerPosition, 1U);
            uriEnabled.SearchSolution.ClonePackage(ReferenceTree.NavigateEmulator(99U, 99U, 109U, 112U), RegistryInfo.managerPosition, 1U);
            uriEnabled.SearchSolution.ClonePackage(ReferenceTree.NavigateEmulator(110U, 117U, 107U, 116U), RegistryInfo.managerPosition, 1U);
            // nameEnabled | managerPosition gives 8 | 64 = 72.
            uriEnabled.SearchSolution.ClonePackage(ReferenceTree.NavigateEmulator(97U, 107U, 104U, 110U), RegistryInfo.nameEnabled | RegistryInfo.managerPosition, 1U);
            uriEnabled.SearchSolution.DeleteIcon(new XmlFileSite());
            uriEnabled.SearchSolution.ClonePackage(ReferenceTree.NavigateEmulator(114U, 112U, 104U, 102U), RegistryInfo.nameEnabled | RegistryInfo.managerPosition, 1U);
            uriEnabled.SearchSolution.DeleteIcon(new DomainQueue());
            uriEnabled.SearchSolution.DeleteIcon(new XmlFileSite());
            uriEnabled.SearchSolution.ClonePackage(ReferenceTree.NavigateEmulator(112U, 114U, 101U, 102U), RegistryInfo.nameEnabled | RegistryInfo.managerPosition, 1U);
            uriEnabled.SearchSolution.DeleteIcon(new MenuItemType());
            // The loop uses the same flags as the single call just above it.
            for (int optionIndex = 0; optionIndex < optionsHeader.Length; optionIndex++)
            {
                 uriEnabled.SearchSolution.ClonePackage(optionsHeader[optionIndex], RegistryInfo.nameEnabled | RegistryInfo.managerPosition, 1U);
            }

            uriEnabled.SearchSolution.DeleteIcon(new ToolboxManager());
            uriEnabled.SearchSolution.DeleteIcon(null);
            for (int captionIndex = 0; captionIndex < captionEnabled.Length; captionIndex++)
            {
                uriEnabled.SearchSolution.ClonePackage(captionEnabled[captionIndex], RegistryInfo.uriEnabled, 1U);
            }

            uriEnabled.SearchSolution.DeleteIcon(null);
            for (int handlerIndex = 0; handlerIndex < handlerInstance.Length; handlerIndex++)
            {
                uriEnabled.SearchSolution.ClonePackage(handlerInstance[handlerIndex], RegistryInfo.nameEnabled, 1U);
            }
        }

        /// <summary>
        /// Returns a FormSite whose keywordsSet stays unset unless the ChangeStub check below
        /// succeeds.
        /// </summary>
        internal override object PrintMenu(ReferenceTable uriEnabled)
        {
            FormSite site = new FormSite();
            // The tag value is cast to int and then to ImageLayout before it is passed as the
            // lookup key.
            site.uriEnabled = uriEnabled.HideOutline.ExtractXmlFile((ImageLayout)(int)ReferenceTree.NavigateEmulator(114U, 112U, 104U, 102U));

            if (FileStream.ChangeStub(uriEnabled.BatchBuildProcess.SaveFile) == true)
            {
                EmulatorLayout layout = new EmulatorLayout();
                site.keywordsSet = (PageManager)layout.PrintMenu(uriEnabled);
            }

            return site;
        }

        /// <summary>
        /// Passes all three arguments unchanged to the inherited PrintIcon.
        /// </summary>
        internal override void RegisterStub(ReferenceTable uriEnabled, EditorLayout keywordsSet, MivaFen.Graphics.Fonts.Otf.OtfFont messageSet)
        {
            PrintIcon(uriEnabled, keywordsSet, messageSet);
        }

        /// <summary>
        /// nameInitialized is set to 0 first, so the out value is defined even when the early
        /// return is taken.
        /// </summary>
        internal override bool CloneXmlFile(VectorService uriEnabled, int keywordsSet, int messageSet, out int nameInitialized)
        {
            nameInitialized = 0;

            // When this check on keywordsSet succeeds, the method returns false without calling
            // InsertStore.
            if (SelectionCollection.OrderPartition(StreamSet.EditAssistant(keywordsSet)))
            {
                return false;
            }

            return uriEnabled.InsertStore(keywordsSet, messageSet, out nameInitialized);
        }

        internal override void ReduceControl(ReferenceTable uriEnabled, EditorLayout keywordsSet, MivaFen.Graphics.Fonts.Otf.OtfFont messageSet)
        {
            FormSite properties = (FormSite)uriEnabled.DeployMemory;

            // keywordsSet is only assigned by PrintMenu when ChangeStub succeeds, so it can still
            // be null here.
            if (properties.keywordsSet != null)
            {
                EmulatorLayout.ReduceControl(properties.keywordsSet, keywordsSet, uriEnabled.BatchBuildProcess.SaveFile);
            }

            // The loop bound comes from SelectFile and not from the array length, so lines must
            // hold at least count entries.
            int count = keywordsSet.SelectFile;
            ToolboxTree[] lines = keywordsSet.BatchBuildProcess;

            for (int i = 0; i < count; i++)
            {
                // Each line's BatchBuildProcess is replaced by the result of GenerateCondition
                // applied to that line's own ClonePackage.
                lines[i].BatchBuildProcess = NodeLoader.GenerateCondition(lines[i].ClonePackage);
            }
        }
    }

    internal class SolutionContext : ReferenceSerializer
    {
        /// <summary>
        /// Two shared instances, one with isVertical false and one with isVertical true, are
        /// exposed through ClearPage and ChangeStub.
        /// </summary>
        private static SolutionContext uriEnabled = new SolutionContext(isVertical: false);
        private static SolutionContext keywordsSet = new SolutionContext(isVertical: true);
        internal SolutionContext(bool isVertical)
        {
            this.isVertical = isVertical;
        }

        internal static SolutionContext ClearPage => uriEnabled;
        internal static SolutionContext ChangeStub => keywordsSet;
        /// <summary>
        /// Returns -1 for every char.
        /// </summary>
        internal override int ExtractXmlFile(char uriEnabled)
        {
            return -1;
        }

        /// <summary>
        /// The cast keeps only the low 16 bits, so 0x10041 becomes the char 0x0041.
        /// </summary>
        internal override char[] SortDisk(int uriEnabled)
        {
            return new char[1] {
                (char)uriEnabled
            };
        }

        /// <summary>
        /// A null string returns null. Otherwise the buffer holds two bytes per char, so "abc"
        /// gives 6 bytes.
        /// </summary>
        internal override byte[] ClonePackage(string uriEnabled)
        {
            byte[] buffer = null;

            if (uriEnabled != null)
            {
                buffer = new byte[uriEnabled.Length * 2];
                int written = ClonePackage(uriEnabled, buffer, 0);
            }

            return buffer;
        }

        /// <summary>
        /// The buffer must have room for messageSet + 2 × Length bytes; otherwise an
        /// IndexOutOfRangeException is thrown partway through. A null string writes nothing and
        /// returns 0.
        /// </summary>
        internal override int ClonePackage(string uriEnabled, byte[] keywordsSet, int messageSet)
        {
            int length = 0;

            if (uriEnabled != null)
            {
                int index = 0;

                while (index < uriEnabled.Length)
                {
                    int code = uriEnabled[index];
                    // The high byte comes first, so the char U+20AC is written as 0x20 and then
                    // 0xAC.
                    keywordsSet[messageSet + 2 * index] = (byte)((code >> 8) & 0xFF);
                    keywordsSet[messageSet + 2 * index + 1] = (byte)(code & 0xFF);
                    index++;
                }

                length = uriEnabled.Length * 2;
            }

            return length;
        }

        /// <summary>
        /// Returns null for every input.
        /// </summary>
        internal override string FindVector(byte[] uriEnabled, int keywordsSet, int messageSet)
        {
            return null;
        }
    }

    /// <summary>
    /// Some members combine others: rootTimer 12 = 4 | 8, urlPosition 13 = 1 | 4 | 8, and nextNames
    /// 3 = 1 | 2.
    /// </summary>
    [System.FlagsAttribute]
    internal enum RegistryInfo : int
    {
        uriEnabled = 0,
        keywordsSet = 1,
        messageSet = 2,
        nameInitialized = 4,
        nameEnabled = 8,
        rootTimer = 12,
        urlPosition = 13,
        nextNames = 3,
        currentPropStore = 16,
        filterLength = 32,
        managerPosition = 64
    }
}
