/*
 * Parses a table tagged n, a, m, e into three strings. SelectMenu reads a header with a record
 * count and a storage offset, then every record, then each record's bytes from storage. It keeps
 * the first string found for name IDs 1, 6 and 4 in lineToken, userDataEnabled and urlID.
 * DisposePlugin and DisableControl pick one of the three with different fallback orders, treating
 * the constructor's default string as missing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class QueueContext : OtfTable
    {
        private string lineToken;

        private string userDataEnabled;

        private string urlID;

        private ushort propStoreID;

        private ushort urlHeader;

        private ushort currentTimer;

        private ControlCollection[] lockInstance;

        internal QueueContext()
        {
            tag = 'n' << 24 | 'a' << 16 | 'm' << 8 | 'e';
            // All three start as the same DeploymentList value. The getters below compare against
            // it to decide that a name is missing, so an ID absent from the table leaves that
            // default in place.
            urlID = DeploymentList.DeleteControl(0x20);
            lineToken = DeploymentList.DeleteControl(0x20);
            userDataEnabled = DeploymentList.DeleteControl(0x20);
        }

        internal string NavigateAssistant
        {
            get { return lineToken; }
            set { lineToken = value; }
        }

        internal string DeleteDialog
        {
            get { return userDataEnabled; }
            set { userDataEnabled = value; }
        }

        internal string Exit
        {
            get { return urlID; }
            set { urlID = value; }
        }

        internal ushort ListNetwork
        {
            get { return propStoreID; }
            set { propStoreID = value; }
        }

        internal ushort UncheckDisk
        {
            get { return urlHeader; }
            set { urlHeader = value; }
        }

        internal ushort FormatFile
        {
            get { return currentTimer; }
            set { currentTimer = value; }
        }

        internal ControlCollection[] SplitMenuItem
        {
            get { return lockInstance; }
            set { lockInstance = value; }
        }

        /// <summary>
        /// Prefers userDataEnabled, then lineToken, then urlID; if all three hold the default, the
        /// default is returned.
        /// </summary>
        internal string DisposePlugin()
        {
            string name = userDataEnabled;

            if(name == DeploymentList.DeleteControl(0x20))
            {
                name = lineToken;
            }

            if (name == DeploymentList.DeleteControl(0x20))
            {
                name = urlID;
            }

            return name;
        }

        /// <summary>
        /// Uses the same fallback as DisposePlugin but starts with lineToken: lineToken, then
        /// userDataEnabled, then urlID.
        /// </summary>
        internal string DisableControl()
        {
            string name = lineToken;

            if (name == DeploymentList.DeleteControl(0x20))
            {
                name = userDataEnabled;
            }

            if (name == DeploymentList.DeleteControl(0x20))
            {
                name = urlID;
            }

            return name;
        }

        internal static QueueContext SelectMenu(Stream namesList, uint nextUri)
        {
            long startPosition = namesList.Position;
            QueueContext table = new QueueContext();
            
            if (nextUri > 0)
            {
                table.IsValid = startPosition + nextUri <= namesList.Length;
            }

            // Header order: a value kept as ListNetwork, the record count, then the storage offset
            // counted from the table start.
            table.propStoreID = CloneProject(namesList, ref table.isValid);
            table.urlHeader = CloneProject(namesList, ref table.isValid);
            table.currentTimer = CloneProject(namesList, ref table.isValid);
            table.lockInstance = new ControlCollection[table.urlHeader];
            // All records are read before any string data, because the strings sit in the storage
            // area after the records and each one is reached by seeking.
            for (int i = 0; i < table.urlHeader; i++)
            {
                table.lockInstance[i] = ControlCollection.SelectMenu(namesList, 0);
            }
            
            Dictionary<int, string> registry = new Dictionary<int, string>();
            for (int i = 0; i < table.urlHeader; i++)
            {
                int platformID = table.lockInstance[i].GenerateContext;
                int nameID = table.lockInstance[i].GenerateDockingPane;
                int length = table.lockInstance[i].EditConnection;
                int offset = table.lockInstance[i].ExtractPane;

                // A string lies at table start plus storage offset plus record offset; for
                // example, 100 + 54 + 10 reads from position 164.
                namesList.Seek(startPosition + table.currentTimer + offset, SeekOrigin.Begin);
                byte[] bytes = new byte[length];
                namesList.Read(bytes, 0, length);

                // Only IDs 1, 4 and 6 are kept; in the OpenType name table these are the family,
                // full and PostScript names.
                if (nameID != 1 && nameID != 4 && nameID != 6)
                {
                    continue;
                }

                string name;
                // Platforms 0 and 3 store big-endian UTF-16, which needs an even byte count; odd
                // lengths and all other platforms go through PaneOptions.LoadPath.ReduceCondition.
                if (platformID == 0 || platformID == 3)
                {
                    if(length % 2 == 0)
                    {
                        name = Encoding.BigEndianUnicode.GetString(bytes, 0, bytes.Length);
                    }
                    else
                    {
                        name = PaneOptions.LoadPath.ReduceCondition(bytes, 0, bytes.Length);
                    }
                }
                else
                {
                    name = PaneOptions.LoadPath.ReduceCondition(bytes, 0, bytes.Length);
                }
                
                // The first record for an ID wins, and later records with that ID on any platform
                // are ignored.
                if (!registry.ContainsKey(nameID))
                {
                    registry[nameID] = name;
                }

                // Only IDs 1, 4 and 6 reach the registry, so three entries means all have been
                // found and the remaining records are skipped.
                if (registry.Count == 3)
                {
                    break;
                }
            }

            // Every name found has each occurrence of the DeploymentList value removed; IDs that
            // were not found keep the constructor's default.
            if (registry.ContainsKey(1))
            {
                table.lineToken = registry[1].Replace(DeploymentList.DeleteControl(0x26f07), "");
            }

            if (registry.ContainsKey(6))
            {
                table.userDataEnabled = registry[6].Replace(DeploymentList.DeleteControl(0x26f07), "");
            }

            if (registry.ContainsKey(4))
            {
                table.urlID = registry[4].Replace(DeploymentList.DeleteControl(0x26f07), "");
            }

            return table;
        }
    }
}
