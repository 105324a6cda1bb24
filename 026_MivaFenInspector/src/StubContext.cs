/*
 * Keeps an AddinHelper dictionary whose SelectionLoader.timerAvailable entry is a WindowType
 * carrying the content behind the AttachDrive string, plus a separate BuilderResolver behind
 * ReplaceComponent. Every other constructor chains to the default one, which builds an AspectStack
 * holding these entries. The dictionary constructor then swaps in the given dictionary and brings
 * its timerAvailable entry into WindowType form. AttachDrive converts between a string and the
 * bytes of that WindowType's stream.
 */
using System;

namespace MivaFen.Inspector
{
    public class StubContext
    {
        private AddinHelper dictionary;
        private BuilderResolver _imageValue;

        public StubContext()
        {
            WindowType xmlFile = new WindowType();
            dictionary = new AspectStack();
            dictionary[SelectionLoader.userDataPosition] = SelectionLoader.nextId;
            dictionary[SelectionLoader.timerAvailable] = xmlFile;
            _imageValue = new BuilderResolver();
        }

        public StubContext(string path)
            : this()
        {
            this.AttachDrive = path;
        }

        /// <summary>
        /// The given dictionary is kept and used in place of the one built by the default
        /// constructor.
        /// </summary>
        internal StubContext(AddinHelper dictionary)
            : this()
        {
            this.dictionary = dictionary;
            // A missing entry becomes an empty WindowType, and a BuilderResolver becomes a
            // WindowType filled from its AddMethod text. Anything else is stored back unchanged.
            OptionsConverter value = dictionary[SelectionLoader.timerAvailable];
            if (value == null)
            {
                value = new WindowType();
                this.dictionary[SelectionLoader.timerAvailable] = value;
            }
            else
            {
                BuilderResolver addressValue = value as BuilderResolver;
                if (addressValue != null)
                {
                    // The WindowType must be stored before AttachDrive is set, because that setter
                    // reads timerAvailable as a WindowType and writes into it.
                    value = new WindowType();
                    this.dictionary[SelectionLoader.timerAvailable] = value;
                    this.AttachDrive = addressValue.AddMethod;
                }
                else
                {
                    this.dictionary[SelectionLoader.timerAvailable] = value;
                }
            }
        }

        internal AddinHelper SaveLine
        {
            get
            {
                return dictionary;
            }
        }

        internal BuilderResolver RebuildAddin
        {
            get
            {
                return _imageValue;
            }
            set
            {
                _imageValue = value;
            }
        }

        public string ReplaceComponent
        {
            get
            {
                return _imageValue.AddMethod;
            }
            set
            {
                // Empty text is refused along with null, and both raise ArgumentNullException.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value");
                }
                _imageValue.AddMethod = value;
            }
        }

        public string AttachDrive
        {
            get
            {
                string data = "";
                WindowType xmlFile = dictionary[SelectionLoader.timerAvailable] as WindowType;
                // The bytes are read from the WindowType's SaveMenu stream. AssistantEditor then
                // converts them to text, using an offset from PaneManagerContextEditor and the
                // full byte count.
                byte[] bytes = (xmlFile.SaveMenu as DirectoryContext).DetachVector();
                data = AssistantEditor.ReplaceComponent(bytes, PaneManagerContextEditor.SaveLine(2252), bytes.Length);

                return data;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "The value specified can not be null.");
                }
                byte[] bytes = TreeNodeQueue.AddAssembly.DetachStore(value);
                DirectoryContext stream = new DirectoryContext();
                stream.Write(bytes, PaneManagerContextEditor.SaveLine(2256), bytes.Length);
                bytes = null;
                WindowType xmlFile = dictionary[SelectionLoader.timerAvailable] as WindowType;
                // Only when the written stream is longer than this threshold is it replaced by the
                // result of StubService.DisposeMethod and queryHandle set to activeOutput, which
                // marks that the stored stream went through that step.
                if (stream.Length > PaneManagerContextEditor.SaveLine(2260))
                {
                    stream = StubService.DisposeMethod(stream);
                    xmlFile[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
                }
                // The stream is assigned to RemoveImage whether or not it was replaced above.
                xmlFile.RemoveImage = stream;
            }
        }
    }
}
