/*
 * Presents an AddinHelper as a string-keyed map of strings whose stored keys and values carry a
 * looked-up prefix. The indexer prefixes keys and encodes values with VectorAttribute.AttachDrive
 * on write; on read it strips a leading part of configured length and decodes with
 * VectorAttribute.ToggleDatabase. RebuildAddin lists stored keys with the same leading part
 * removed. The default constructor uses an AspectStack as the helper.
 */
namespace MivaFen.Inspector
{
    public class ReferenceHelper
    {
        private AddinHelper dictionary;

        /// <summary>
        /// Initializes a new instance of the ReferenceHelper class.
        /// </summary>
        public ReferenceHelper()
        {
            this.dictionary = new AspectStack();
        }

        internal ReferenceHelper(AddinHelper dictionary)
        {
            this.dictionary = dictionary;
        }

        internal AddinHelper NavigateXmlFile
        {
            get
            {
                return this.dictionary;
            }
        }

        [System.Runtime.CompilerServices.IndexerName("SaveLine")]
        public string this[string key]
        {
            get
            {
                if (key == null)
                {
                    throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(49943));
                }
                // Reading always looks up the prefixed key with null as fallback, so a missing
                // entry returns null without being decoded.
                string s = this.dictionary.CleanPackage(IconConverterContextEditor.NavigateXmlFile(1671) + key, null);
                if (s != null)
                {
                    s = VectorAttribute.ToggleDatabase(s.Substring(PaneManagerContextEditor.SaveLine(1074223)));
                }

                return s;
            }
            set
            {
                if (key == null)
                {
                    throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(49943));
                }

                // The key gains the prefix under a configured comparison on whether it already has
                // it.
                if ((key.StartsWith(IconConverterContextEditor.NavigateXmlFile(1671)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1074227))
                {
                    key = IconConverterContextEditor.NavigateXmlFile(1671) + key;
                }

                string pre = IconConverterContextEditor.NavigateXmlFile(1671);

                bool upDB = PaneManagerContextEditor.SaveLine(1074231) != 0;

                // A value already starting with the prefix is stored without a second prefix and
                // encoded with a different configured flag; a null value stores null under the
                // key.
                if (value != null && value.StartsWith(IconConverterContextEditor.NavigateXmlFile(1671)))
                {
                    pre = "";

                    upDB = PaneManagerContextEditor.SaveLine(1074235) != 0;
                }
                if (value != null)
                {
                    this.dictionary[key] = new DriveLoader(pre + VectorAttribute.AttachDrive(value, upDB));
                }
                else
                {
                    this.dictionary[key] = null;
                }
            }
        }

        public string[] RebuildAddin
        {
            get
            {
                string[] keys = this.dictionary.PublishProcess;
                // Each key in the array from PublishProcess is shortened in place and that same
                // array is returned.
                for (int i = PaneManagerContextEditor.SaveLine(1074239); i < keys.Length; i += PaneManagerContextEditor.SaveLine(1074247))
                {
                    keys[i] = keys[i].Substring(PaneManagerContextEditor.SaveLine(1074243));
                }
                return keys;
            }
        }
    }
}
