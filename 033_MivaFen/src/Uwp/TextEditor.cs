/*
 * Reads a form data document whose root may contain an f element with an href attribute, a fields
 * element and an annots element. ViewAttribute.ExtractResource fills its three properties from
 * these; each stays null when its element is absent, so it must run before they are read. Field
 * elements are read recursively into a tree of ControlEditor entries, each holding a name, one
 * value, a value array or child entries. The tree is then flattened into a list of leaf entries
 * named by their dotted path.
 */
using MivaFen.Core.Xml;
using System;
using System.Collections.Generic;

namespace MivaFen.Uwp
{
	/// <summary>
	/// For internal use only.
	/// </summary>
	internal class ControlEditor
	{
		/// <summary>
		/// Name, single value, value array and child entries; for one entry, ReadFields fills at
		/// most one of the three.
		/// </summary>
		private String name;
		private String value;
		private String[] values;
		private DockingPaneStream children;

		/// <summary>
		/// For internal use only.
		/// </summary>
		internal ControlEditor(String name, String value, String[] values)
		{
			this.name = name;
			this.value = value;
			this.values = values;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		internal String HideRegistry
		{
			get { return name; }
			set { name = value; }
		}
		/// <summary>
		/// For internal use only.
		/// </summary>
		internal String RebuildActivity
		{
			get { return this.value; }
			set { this.value = value; }
		}
		/// <summary>
		/// For internal use only.
		/// </summary>
		internal String[] RegisterView
		{
			get { return values; }
			set { values = value; }
		}
		/// <summary>
		/// For internal use only.
		/// </summary>
		internal DockingPaneStream ExtractResource
		{
			get { return children; }
			set { children = value; }
		}
	}

	/// <summary>
	/// For internal use only.
	/// </summary>
	internal sealed class DockingPaneStream : List<ControlEditor>
	{
		/// <summary>
		/// For internal use only.
		/// </summary>
		internal DockingPaneStream(PathFactory factory)
		{
		}
	}

	/// <summary>
	/// For internal use only.
	/// </summary>
	internal class ViewAttribute
	{
		private XmlDocument document;
		private DockingPaneStream fields;
		private List<XmlNode> annotations;
		private String href;

		/// <summary>
		/// For internal use only.
		/// </summary>
		internal ViewAttribute(XmlDocument document)
		{
			this.document = document;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		internal DockingPaneStream HideRegistry
		{
			get { return fields; }
		}
		/// <summary>
		/// For internal use only.
		/// </summary>
		internal List<XmlNode> RebuildActivity
		{
			get { return annotations; }
		}
		/// <summary>
		/// For internal use only.
		/// </summary>
		internal String RegisterView
		{
			get { return href; }
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		internal void ExtractResource()
		{
			XmlNode root = document.Root;

			XmlNode f = root.SelectSingleNode("f");
			XmlName hrefName = new XmlName("href");

			if (f != null)
				if (f.Attributes[hrefName] != null)
					href = f.Attributes[hrefName].Trim();

			XmlNode fieldsNode = root.SelectSingleNode("fields");

			if (fieldsNode != null)
				fields = ParseFields(fieldsNode.ChildNodes);

			XmlNode annots = root.SelectSingleNode("annots");

			if (annots != null)
				annotations = annots.ChildNodes;
		}

		/// <summary>
		/// Reads the nested tree first, then flattens it, so callers only see leaf entries with
		/// full names.
		/// </summary>
		private DockingPaneStream ParseFields(List<XmlNode> nodes)
		{
			DockingPaneStream results = ReadFields(nodes);

			results = FlattenFields(results);

			return results;
		}

		private DockingPaneStream ReadFields(List<XmlNode> nodes)
		{
			DockingPaneStream result = new DockingPaneStream(null);

			XmlName name = new XmlName("name");

			for (Int32 i = 0; i < nodes.Count; ++i)
			{
				String fieldName = "";
				String fieldValue = "";

				XmlNode node = nodes[i];

				// Elements without a non-empty trimmed name are skipped together with everything
				// nested in them.
				if (node.Attributes[name] != null)
					fieldName = node.Attributes[name].Trim();

				if (fieldName.Length > 0)
				{
					ControlEditor field = new ControlEditor(fieldName, fieldValue, null);

					result.Add(field);

					List<XmlNode> childFields = node.SelectNodes("field");

					// Nested field elements take precedence: an element that has them keeps its
					// value "" and its value elements are ignored.
					if (childFields.Count > 0)
					{
						field.ExtractResource = ReadFields(childFields);
					}
					else
					{
						List<XmlNode> values = node.SelectNodes("value");

						if (values.Count > 0)
						{
							// A single value element sets the single value. Two or more fill the
							// array and leave the single value as "".
							if (values.Count > 1)
							{
								String[] vs = new String[values.Count];

								for (Int32 j = 0; j < values.Count; ++j)
									vs[j] = values[j].Content;

								field.RegisterView = vs;
							}
							else
								field.RebuildActivity = values[0].Content;
						}
					}
				}
			}

			return result;
		}

		private DockingPaneStream FlattenFields(DockingPaneStream source)
		{
			DockingPaneStream preresult = new DockingPaneStream(null);

			for (Int32 i = 0; i < source.Count; ++i)
				FlattenField(preresult, source[i].HideRegistry, source[i]);

			return preresult;
		}

		private void FlattenField(DockingPaneStream target, String fullName, ControlEditor field)
		{
			// Entries with children recurse with the child name appended after a dot. Example:
			// field a containing field b with value x yields one entry "a.b" with value "x". An
			// entry whose nested elements were all nameless has an empty list and is kept as a
			// leaf with value "".
			if (field.ExtractResource != null)
			{
				if (field.ExtractResource.Count > 0)
				{
					for (int i = 0; i < field.ExtractResource.Count; i++)
						FlattenField(target, fullName + "." + field.ExtractResource[i].HideRegistry, field.ExtractResource[i]);

					return;
				}
			}

			// Leaves are copied into new entries carrying the full dotted name, so the tree itself
			// is left unchanged.
			ControlEditor newField = new ControlEditor(fullName, field.RebuildActivity, field.RegisterView);

			target.Add(newField);
		}
	}
}
