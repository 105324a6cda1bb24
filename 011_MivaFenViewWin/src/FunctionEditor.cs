/*
 * Log entry of kind ConnectionSet.parentCaption that keeps snapshots of DriveList records and
 * writes them inside an ObjectList element after the base fields. TestEmulator copies the record's
 * hash code, CheckTeltanex and SearchXmlFile into a private TemplateList at call time, so later
 * changes to the record do not appear in the log. SaveNode writes the snapshots in the order they
 * were added.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.View.Win
{
    internal class FunctionEditor : DeploymentHelper
    {
        private List<TemplateList> objectList;

        internal FunctionEditor(String message)
            : base(ConnectionSet.parentCaption, message)
        {
            objectList = new List<TemplateList>();
        }

        internal void TestEmulator(DriveList record)
        {
            this.objectList.Add(new TemplateList(record));
        }

        internal override void SaveNode(StreamWriter writer)
        {
            base.SaveNode(writer);
            // Ends the Message line that the base SaveNode left open.
            writer.WriteLine();
            writer.WriteLine("    <ObjectList>");
            for (int index = 0; index < this.objectList.Count; index++)
            {
                this.objectList[index].GenerateTreeNode(writer);
                // The separator goes only between snapshots, so three records give two separators
                // and none follows the last.
                if (index < this.objectList.Count - 1)
                {
                    writer.WriteLine("    " + "</DebugScope>");
                }
            }
            writer.Write("    </ObjectList>");
        }

        private class TemplateList
        {
            internal int objectId;
            internal long updateTime;
            internal int createTime;
            internal int size;
            internal int priority;

            internal TemplateList(DriveList record)
            {
                this.objectId = record.GetHashCode();
                this.updateTime = record.CheckTeltanex;
                this.priority = record.SearchXmlFile;
            }

            internal void GenerateTreeNode(StreamWriter writer)
            {
                writer.WriteLine("        <ObjectData>");
                writer.WriteLine(String.Format("            <ID>{0}</ID>", this.objectId));
                writer.WriteLine(String.Format("            <UpdateTime>{0}</UpdateTime>", this.updateTime));
                writer.WriteLine(String.Format("            <CreateTime>{0}</CreateTime>", this.createTime));
                writer.WriteLine(String.Format("            <Size>{0}</Size>", this.size));
                writer.WriteLine(String.Format("            <Priority>{0}</Priority>", this.priority));
                writer.Write("        </ObjectData>");
            }
        }
    }
}
