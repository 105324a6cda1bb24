/*
 * Wraps a WindowType dictionary and reads or writes its stored bytes, a server-name entry, and two
 * dates kept in a nested AddinHelper under SelectionLoader.parentPropStore. Setting the bytes
 * stores the StubService.DisposeMethod result for a MemoryStream over them, records the input
 * length in two places, and stamps AttachDrive with the current time. Each date getter returns
 * DateTime.MinValue when the nested dictionary or its text is absent. Each date setter creates the
 * nested dictionary on first use.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    internal class TextFileSite
    {
        private WindowType dictionary;

        internal TextFileSite()
        {
            this.dictionary = new WindowType();
        }

        internal TextFileSite(WindowType dictionary)
        {
            this.dictionary = dictionary;
        }

        internal WindowType NavigateXmlFile
        {
            get
            {
                return dictionary;
            }
        }

        internal byte[] SaveLine
        {
            get
            {
                // The bytes are read back from the SaveMenu stream of the wrapped dictionary.
                byte[] data = (dictionary.SaveMenu as DirectoryContext).DetachVector();
                return data;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "The value specified can not be null.");
                }
                dictionary.RemoveImage = StubService.DisposeMethod(new MemoryStream(value));
                // queryHandle is set to activeOutput alongside the DisposeMethod result, the same
                // pairing StubContext uses when it transforms its stream.
                dictionary[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
                // Both length entries record value.Length, the size of the input array, not the
                // size of the stream that DisposeMethod returns.
                dictionary[SelectionLoader.messageInstance] = new Component(value.Length);
                AddinHelper attributes = dictionary[SelectionLoader.parentPropStore] as AddinHelper;
                if (attributes == null)
                {
                    attributes = new AddinHelper();
                    dictionary[SelectionLoader.parentPropStore] = attributes;
                }
                attributes[SelectionLoader.firstWindow] = new Component(value.Length);
                // This goes through the AttachDrive setter, which finds the attributes dictionary
                // created just above and writes the time under queryPosition.
                AttachDrive = DateTime.Now;
            }
        }

        internal string RebuildAddin
        {
            get
            {
                string serverName = dictionary.CleanPackage("ServerName", "");
                // A name longer than the threshold loses a leading part, sized by another
                // PaneManagerContextEditor value, and VectorAttribute.ToggleDatabase converts the
                // rest. Shorter names come back unchanged.
                if (serverName.Length > PaneManagerContextEditor.SaveLine(2244))
                {
                    serverName = VectorAttribute.ToggleDatabase(serverName.Substring(PaneManagerContextEditor.SaveLine(2248)));
                }
                return serverName;
            }
            set
            {
                // The entry is built from the converted key with an
                // "AlternateName=" prefix.
                string key = VectorAttribute.AttachDrive(value);
                dictionary[SelectionLoader.messageID] = new DriveLoader("AlternateName=" + key);
            }
        }

        internal DateTime ReplaceComponent
        {
            get
            {
                // DateTime.MinValue is returned when no attributes dictionary exists or the
                // "PositionDate" text is empty.
                DateTime positionDate = DateTime.MinValue;
                AddinHelper attributes = dictionary[SelectionLoader.parentPropStore] as AddinHelper;
                if (attributes != null)
                {
                    string positionText = attributes.CleanPackage("PositionDate", "");
                    if (positionText != "")
                    {
                        positionDate = AssistantEditor.EditSymbol(positionText);
                    }
                }
                return positionDate;
            }
            set
            {
                AddinHelper attributes = dictionary[SelectionLoader.parentPropStore] as AddinHelper;
                if (attributes == null)
                {
                    attributes = new AddinHelper();
                    dictionary[SelectionLoader.parentPropStore] = attributes;
                }
                // The date is stored as text formatted by AssistantEditor.ExitAssistant, inside a
                // BuilderResolver under reasonAvailable.
                attributes[SelectionLoader.reasonAvailable] = new BuilderResolver(AssistantEditor.ExitAssistant(value));
            }
        }

        public DateTime AttachDrive
        {
            get
            {
                DateTime modifiedDate = DateTime.MinValue;
                AddinHelper attributes = dictionary[SelectionLoader.parentPropStore] as AddinHelper;
                if (attributes != null)
                {
                    string modifiedText = attributes.CleanPackage("ModifiedDate", "");
                    if (modifiedText != "")
                    {
                        // AssistantEditor.EditSymbol parses the stored text, and this parse is
                        // reached only for non-empty text.
                        modifiedDate = AssistantEditor.EditSymbol(modifiedText);
                    }
                }
                return modifiedDate;
            }
            set
            {
                // As with the position date, the attributes dictionary is created on first use, so
                // this date can be set before any bytes are.
                AddinHelper attributes = dictionary[SelectionLoader.parentPropStore] as AddinHelper;
                if (attributes == null)
                {
                    attributes = new AddinHelper();
                    dictionary[SelectionLoader.parentPropStore] = attributes;
                }
                attributes[SelectionLoader.queryPosition] = new BuilderResolver(AssistantEditor.ExitAssistant(value));
            }
        }
    }
}
