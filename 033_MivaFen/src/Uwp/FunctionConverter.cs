/*
 * Extracts three parts from an XML document's root: the trimmed href of an "f" node, a "fields"
 * tree, and the raw child list of an "annots" node. DisposeOutline fills the fields behind the
 * three properties, so they return null until it has run and the matching node exists. Fields are
 * first read recursively into nested ContextSet entries, then flattened so that each leaf becomes
 * one entry whose name is its dotted path and which carries its single or multiple values.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using MivaFen.Core.Xml;

namespace MivaFen.Uwp
{
	
	internal class FunctionConverter
	{
		/// <summary>
		/// Holds the flattened field entries; stays null when the root has no "fields" node.
		/// </summary>
		private ActivatorInfo mFields;
		private MivaFen.Core.Xml.XmlDocument mDocument;
		private string mXfa;
		private List<MivaFen.Core.Xml.XmlNode> mAnnots;
		
		internal FunctionConverter(MivaFen.Core.Xml.XmlDocument document)
		{
			mDocument = document;
		}
		
		internal ActivatorInfo RegisterMemory
		{
			get
			{
				return mFields;
			}
		}
		
		internal List<MivaFen.Core.Xml.XmlNode> ReduceOptions
		{
			get
			{
				return mAnnots;
			}
		}
		
		internal string OpenCondition
		{
			get
			{
				return mXfa;
			}
		}
		
		internal void DisposeOutline()
		{
			MivaFen.Core.Xml.XmlNode xNode = mDocument.Root;
			// A missing "f" node, or one without an href, leaves mXfa null.
			MivaFen.Core.Xml.XmlNode xfaNode = xNode.SelectSingleNode(new string[] { "f" });
			XmlName xHref = new XmlName("href");
			if (xfaNode != null)
			{
				if (xfaNode.Attributes[xHref] != null)
				{
					mXfa = xfaNode.Attributes[xHref].Trim();
				}
			}
			MivaFen.Core.Xml.XmlNode fieldsRootNode = xNode.SelectSingleNode(new string[] { "fields" });
			if (fieldsRootNode != null)
			{
				mFields = StoreFields(fieldsRootNode.ChildNodes);
			}
			MivaFen.Core.Xml.XmlNode annotsRootNode = xNode.SelectSingleNode(new string[] { "annots" });
			if (annotsRootNode != null)
			{
				// The child list is stored as returned, without filtering or copying.
				mAnnots = annotsRootNode.ChildNodes;
			}
		}
		
		private ActivatorInfo StoreFields(List<MivaFen.Core.Xml.XmlNode> nodes)
		{
			ActivatorInfo cavityArr = ReadCavities(nodes);
			cavityArr = FlattenCavities(cavityArr);
			return cavityArr;
		}
		
		private ActivatorInfo ReadCavities(List<MivaFen.Core.Xml.XmlNode> nodes)
		{
			ActivatorInfo cavityArr = new ActivatorInfo(null);
			XmlName xName = new XmlName("name");
			for (int i0 = 0; i0 < nodes.Count; i0++)
			{
				string name = "";
				string csName = "";
				MivaFen.Core.Xml.XmlNode node = nodes[i0];
				if (node.Attributes[xName] != null)
				{
					name = node.Attributes[xName].Trim();
				}
				// A node with no name attribute, or only whitespace, is skipped together with all
				// of its children.
				if (name.Length > 0)
				{
					ContextSet it = new ContextSet(name, csName, null);
					cavityArr.Add(it);
					List<MivaFen.Core.Xml.XmlNode> childs = node.SelectNodes(new string[] { "field" });
					// A node with "field" children is treated as a group, so any "value" children
					// it has are ignored.
					if (childs.Count > 0)
					{
						it.DisposeOutline = ReadCavities(childs);
					}
					else
					{
						List<MivaFen.Core.Xml.XmlNode> values = node.SelectNodes(new string[] { "value" });
						if (values.Count > 0)
						{
							// Two or more values are stored as an array in OpenCondition, while
							// exactly one is stored as a string in ReduceOptions.
							if (values.Count > 1)
							{
								string[] valueArr = new string[values.Count];
								for (int i1 = 0; i1 < values.Count; i1++)
								{
									valueArr[i1] = values[i1].Content;
								}
								it.OpenCondition = valueArr;
							}
							else
							{
								it.ReduceOptions = values[0].Content;
							}
						}
					}
				}
			}
			return cavityArr;
		}
		
		private ActivatorInfo FlattenCavities(ActivatorInfo cavityArr)
		{
			ActivatorInfo mapping = new ActivatorInfo(null);
			for (int i0 = 0; i0 < cavityArr.Count; i0++)
			{
				ProcessCavities(mapping, cavityArr[i0].RegisterMemory, cavityArr[i0]);
			}
			return mapping;
		}
		
		private void ProcessCavities(ActivatorInfo mappings, string name, ContextSet backup)
		{
			// Groups recurse with the child name appended, so "a" holding "b" holding "c" yields a
			// single entry named "a.b.c".
			if (backup.DisposeOutline != null)
			{
				if (backup.DisposeOutline.Count > 0)
				{
					for (int i0 = 0; i0 < backup.DisposeOutline.Count; i0++)
					{
						ProcessCavities(mappings, name + "." + backup.DisposeOutline[i0].RegisterMemory, backup.DisposeOutline[i0]);
					}
					return;
				}
			}
			// Only leaves reach here, and each one copies its single value and its value array
			// under the full path.
			ContextSet map = new ContextSet(name, backup.ReduceOptions, backup.OpenCondition);
			mappings.Add(map);
		}
	}
}
