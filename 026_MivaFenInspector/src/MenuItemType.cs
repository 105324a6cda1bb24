using System.Collections.Generic;

using MivaFen.Core.Xml;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Reads an XFDF document for TemplateInfo, as the library's own XFDF reader does: the href of the
	/// root's f element, the fields element's field tree flattened to full dotted names with their
	/// values, and the elements of the annots element (which the caller turns into annotations).
	/// </summary>
	internal class MenuItemType
	{
		private XmlDocument document;
		private ViewEditor fieldList;
		private List<XmlNode> annotationNodes;
		private string href;

		internal MenuItemType(XmlDocument document)
		{
			this.document = document;
		}

		/// <summary>The fields; null when the root has no fields element.</summary>
		internal ViewEditor ReplaceComponent
		{
			get { return fieldList; }
		}

		/// <summary>The annotation elements; null when the root has no annots element.</summary>
		internal List<XmlNode> AttachDrive
		{
			get { return annotationNodes; }
		}

		/// <summary>The href of the f element.</summary>
		internal string ToggleDatabase
		{
			get { return href; }
		}

		internal void EditConfig()
		{
			XmlNode rootNode = document.Root;
			XmlNode node = rootNode.SelectSingleNode("f");
			XmlName hrefAttribute = new XmlName("href");
			if (node != null && node.Attributes.ContainsKey(hrefAttribute))
			{
				href = node.Attributes[hrefAttribute].Trim();
			}

			XmlNode fieldsNode = rootNode.SelectSingleNode("fields");
			if (fieldsNode != null)
			{
				ViewEditor names = new ViewEditor(null);
				foreach (ToolboxTree field in ReadFields(fieldsNode.ChildNodes))
				{
					Flatten(names, field.ReplaceComponent, field);
				}
				fieldList = names;
			}

			XmlNode annotsNode = rootNode.SelectSingleNode("annots");
			if (annotsNode != null)
			{
				annotationNodes = annotsNode.ChildNodes;
			}
		}

		/// <summary>
		/// Nodes without a name, or with a blank one, are skipped with everything below them. A field
		/// with child fields takes no value; with one value element the value is the field's value,
		/// with more the values go to its value list.
		/// </summary>
		private ViewEditor ReadFields(List<XmlNode> fieldsNodes)
		{
			ViewEditor fields = new ViewEditor(null);
			XmlName nameAttribute = new XmlName("name");
			foreach (XmlNode node in fieldsNodes)
			{
				string name = node.Attributes.ContainsKey(nameAttribute) ? node.Attributes[nameAttribute].Trim() : "";
				if (name.Length == 0)
				{
					continue;
				}

				ToolboxTree field = new ToolboxTree(name, "", null);
				fields.Add(field);
				List<XmlNode> childFieldsNodes = node.SelectNodes("field");
				if (childFieldsNodes.Count > 0)
				{
					field.EditConfig = ReadFields(childFieldsNodes);
					continue;
				}

				List<XmlNode> valueNodes = node.SelectNodes("value");
				if (valueNodes.Count > 1)
				{
					string[] values = new string[valueNodes.Count];
					for (int j = 0; j < valueNodes.Count; j++)
					{
						values[j] = valueNodes[j].Content;
					}
					field.ToggleDatabase = values;
				}
				else if (valueNodes.Count == 1)
				{
					field.AttachDrive = valueNodes[0].Content;
				}
			}
			return fields;
		}

		/// <summary>
		/// Leaves are kept under their full names joined with dots (parent a, child b: a.b).
		/// </summary>
		private void Flatten(ViewEditor names, string name, ToolboxTree field)
		{
			if (field.EditConfig != null && field.EditConfig.Count > 0)
			{
				foreach (ToolboxTree child in field.EditConfig)
				{
					Flatten(names, name + "." + child.ReplaceComponent, child);
				}
				return;
			}
			names.Add(new ToolboxTree(name, field.AttachDrive, field.ToggleDatabase));
		}
	}
}
