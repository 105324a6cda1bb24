/*
 * Presents an AddinHelper store as a map of named variables. Each name is encoded with
 * VectorAttribute.AttachDrive and prefixed with a fixed string to form the store key. Assigning
 * null removes the entry instead of storing null. RebuildAddin reverses the key scheme to list the
 * names currently stored, skipping one key compared against a constant string.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.StyleFormatConditions;

namespace MivaFen.Inspector
{
    public class PackageToken
    {
        private AddinHelper lineAvailable;

        public PackageToken()
        {
            lineAvailable = new AddinHelper();
            // A new token gets a category value in its own store. That entry is a store key, so it
            // is what RebuildAddin's skip test has to filter out of the listed names.
            lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.containerHeader;
        }

        internal PackageToken(AddinHelper lineAvailable)
        {
            this.lineAvailable = lineAvailable;
        }

        internal AddinHelper NavigateXmlFile
        {
            get
            {
                return lineAvailable;
            }
        }

        [System.Runtime.CompilerServices.IndexerName("SaveLine")]
        public OptionsConverter this[string lineAvailable]
        {
            get
            {
                // Make sure no null strings set.
                if (string.IsNullOrEmpty(lineAvailable))
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(49321), IconConverterContextEditor.NavigateXmlFile(49346));
                }

                // The getter and setter build the key in the same way, so a value written under a
                // name is read back under that name.
                lineAvailable = IconConverterContextEditor.NavigateXmlFile(1671) + VectorAttribute.AttachDrive(lineAvailable);

                // Return var.
                return this.lineAvailable[lineAvailable];
            }

            set
            {
                // Make sure no null strings set.
                if (string.IsNullOrEmpty(lineAvailable))
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(49321), IconConverterContextEditor.NavigateXmlFile(49346));
                }

                // One name is reserved for writing and raises ArgumentException, though the getter
                // still accepts it.
                if (lineAvailable == IconConverterContextEditor.NavigateXmlFile(2176))
                {
                    throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(49321), IconConverterContextEditor.NavigateXmlFile(49423));
                }

                // Create new name.
                lineAvailable = IconConverterContextEditor.NavigateXmlFile(1671) + VectorAttribute.AttachDrive(lineAvailable);

                // Set value.
                if (value != null)
                {
                    this.lineAvailable[lineAvailable] = value;
                }
                else
                {
                    // Remove variable.
                    this.lineAvailable.QuoteWindow(lineAvailable);
                }
            }
        }

        public string[] RebuildAddin
        {
            get
            {
                List<string> list = new List<string>();
                // Each store key is cut at a SaveLine offset with Substring and the rest is
                // decoded with VectorAttribute.ToggleDatabase. This mirrors the prefix-and-encode
                // step in the indexer.
                string[] keys = lineAvailable.PublishProcess;

                for (int i = PaneManagerContextEditor.SaveLine(1073831); i < keys.Length; i += PaneManagerContextEditor.SaveLine(1073839))
                {
                    if (keys[i] != IconConverterContextEditor.NavigateXmlFile(30581))
                    {
                        string name = VectorAttribute.ToggleDatabase(keys[i].Substring(PaneManagerContextEditor.SaveLine(1073835)));
                        list.Add(name);
                    }
                }

                return list.ToArray();
            }
        }
    }
}
