/*
 * Handles rules given as three PathAttribute arrays from the PathService, where each position in a
 * sequence is tested against its own set. XmlFileInvoker wraps each array and pairs position i
 * with set i through the identity array RebuildAddin. ProjectService bundles the three wrappers
 * for the XmlFileDictionary helpers. AttachDrive passes them to DisableAssistant and
 * ReplaceComponent passes them to AddAssembly, while the three protected overrides return fresh
 * wrappers over the same arrays.
 */
namespace MivaFen.Inspector
{
    internal class ClientSite : XmlFileDictionary
    {
        PathService ReplaceBitmap;

        internal ClientSite(PathService buildBitmap)
        {
            ReplaceBitmap = buildBitmap;
        }

        public override bool AttachDrive(XmlFileSerializer CleanVector)
        {
            XmlFileDictionary.XmlFileInvoker removeEvent = new XmlFileDictionary.XmlFileInvoker(ReplaceBitmap.JoinMenu);

            ProjectService rootUri = new ProjectService(new XmlFileDictionary.XmlFileInvoker(ReplaceBitmap.DisableAspect), null, removeEvent, null,
                new XmlFileDictionary.XmlFileInvoker(ReplaceBitmap.SaveProcess), null);

            // The count passed for JoinMenu is its length minus one, with a start index of 0. The
            // DisableAspect and SaveProcess lengths are passed as the other two counts.
            return DisableAssistant(CleanVector, ReplaceBitmap.JoinMenu.Length - 1, removeEvent.RebuildAddin, 0, ReplaceBitmap.DisableAspect.Length,
                ReplaceBitmap.SaveProcess.Length, ReplaceBitmap.RebuildDirectory, rootUri);
        }

        public override bool ReplaceComponent(LineService CleanVector)
        {
            // When ReplaceStream reports true for the current item, no matching is tried and false
            // is returned.
            if ((ReplaceBitmap.ReplaceStream(CleanVector.SelectMenuItem.LoadCommand().JoinEmulator) ? true : false) == true)
            {
                return false;
            }
            XmlFileDictionary.XmlFileInvoker removeEvent = new XmlFileDictionary.XmlFileInvoker(ReplaceBitmap.JoinMenu);
            XmlFileDictionary.XmlFileInvoker abortCheck = new XmlFileDictionary.XmlFileInvoker(ReplaceBitmap.DisableAspect);
            XmlFileDictionary.XmlFileInvoker dispatchList = new XmlFileDictionary.XmlFileInvoker(ReplaceBitmap.SaveProcess);

            ProjectService rootUri = new ProjectService(abortCheck, null, removeEvent, null, dispatchList, null);

            // abortCheck and dispatchList supply identity index arrays, so entry i of
            // DisableAspect and of SaveProcess is tested at position i.
            return AddAssembly(CleanVector, ReplaceBitmap.JoinMenu.Length - 1, removeEvent.RebuildAddin, 0, abortCheck.RebuildAddin, ReplaceBitmap.DisableAspect.Length,
                dispatchList.RebuildAddin, ReplaceBitmap.SaveProcess.Length, ReplaceBitmap.RebuildDirectory, rootUri);
        }

        protected override ToolboxList.DeviceSite ToggleDatabase()
        {
            return new XmlFileDictionary.XmlFileInvoker(ReplaceBitmap.JoinMenu);
        }

        protected override ToolboxList.DeviceSite EditConfig()
        {
            return new XmlFileDictionary.XmlFileInvoker(ReplaceBitmap.SaveProcess);
        }

        protected override ToolboxList.DeviceSite RemoveProcess()
        {
            return new XmlFileDictionary.XmlFileInvoker(ReplaceBitmap.DisableAspect);
        }

    }
}
