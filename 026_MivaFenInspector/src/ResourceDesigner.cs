/*
 * Uses an AddinHelper, an AspectStack by default, as a directory of named entries. Both SaveLine
 * overloads store the wrapped helper of an EditorSite or NetworkTree under a normalised key,
 * RebuildAddin passes the same normalised key to QuoteWindow, and ReplaceComponent lists the
 * stored keys with a leading part of configured length removed. Normalisation is shared: reject a
 * null or empty key, trim it, add a looked-up prefix under a configured comparison, then encode
 * with VectorAttribute.AttachDrive.
 */
namespace MivaFen.Inspector
{
	using System;

    public class ResourceDesigner
    {
        private AddinHelper dictionary;

        /// <summary>
        /// Initializes a new instance of the ResourceDesigner class.
        /// </summary>
        public ResourceDesigner()
        {
            this.dictionary = new AspectStack();
        }

        internal ResourceDesigner(AddinHelper dictionary)
        {
            this.dictionary = dictionary;
        }

        /// <summary>
        /// Represents the base dictionary.
        /// </summary>
        public AddinHelper NavigateXmlFile
        {
            get
            {
                return this.dictionary;
            }
        }

        public void SaveLine(String key, EditorSite value)
        {
            if (String.IsNullOrEmpty(key))
            {
                throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(49862));
            }
            if (value == null)
            {
                throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(49871));
            }
            // The empty check runs before trimming, so a key of only spaces passes it and becomes
            // empty here; "  tools " becomes "tools" before any prefix is added.
            key = key.Trim();
            if ((key.StartsWith(IconConverterContextEditor.NavigateXmlFile(1671)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1074163))
            {
                key = IconConverterContextEditor.NavigateXmlFile(1671) + key;
            }

            key = VectorAttribute.AttachDrive(key, PaneManagerContextEditor.SaveLine(1074167) != 0);

            // Stores the site's own AttachCommand helper, so later changes made through the site
            // show in this directory.
            this.dictionary[key] = value.AttachCommand;
        }

        public void SaveLine(String key, NetworkTree value)
        {
            if (String.IsNullOrEmpty(key))
            {
                throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(49862));
            }
            if (value == null)
            {
                throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(49871));
            }
            key = key.Trim();
            if ((key.StartsWith(IconConverterContextEditor.NavigateXmlFile(1671)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1074171))
            {
                key = IconConverterContextEditor.NavigateXmlFile(1671) + key;
            }

            key = VectorAttribute.AttachDrive(key, PaneManagerContextEditor.SaveLine(1074175) != 0);

            this.dictionary[key] = value.NavigateXmlFile;
        }

        public void RebuildAddin(String key)
        {
            if (String.IsNullOrEmpty(key))
            {
                throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(49862));
            }
            key = key.Trim();
            if ((key.StartsWith(IconConverterContextEditor.NavigateXmlFile(1671)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1074179))
            {
                key = IconConverterContextEditor.NavigateXmlFile(1671) + key;
            }

            key = VectorAttribute.AttachDrive(key, PaneManagerContextEditor.SaveLine(1074183) != 0);

            // The key must be normalised exactly as in SaveLine, or QuoteWindow receives a
            // different key from the one stored.
            this.dictionary.QuoteWindow(key);
        }

        public String[] ReplaceComponent()
        {
            String[] array = this.dictionary.PublishProcess;
            // The array from PublishProcess is edited in place and returned.
            for (int i = PaneManagerContextEditor.SaveLine(1074187); i < array.Length; i += PaneManagerContextEditor.SaveLine(1074195))
            {
                array[i] = array[i].Substring(PaneManagerContextEditor.SaveLine(1074191));
            }
            return array;
        }
    }
}
