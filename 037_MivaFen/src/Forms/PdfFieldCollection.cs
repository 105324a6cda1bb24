/*
 * Holds the fields of either a whole form or one page, chosen by whether Page is null. On a
 * page-level collection, inserting a field puts its widgets on the page. A field whose name
 * already exists gives its widgets to the existing field, and a new name is registered with the
 * document form through AddEntry. Removal and clearing on a page-level collection only detach that
 * page's widgets. On a form-level collection they remove widgets from every page and call
 * ShowDockingPane on the form. Name lookup is a linear scan.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Text;
using MivaFen.Wpf;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents a collection of PdfFpage fields.
	/// </summary>
	public class PdfFieldCollection : Collection<PdfField>
	{
		#region Private fields
		
		private PdfForm form;
		private bool arrayMode;
		private PdfPage page;
		
		#endregion
		
		#region Constructors and destructors
		
		/// <summary>
		/// When the form dictionary has no Fields array, an empty one is created and stored; a null
		/// form skips this.
		/// </summary>
		internal PdfFieldCollection(PdfForm form)
		{
			this.form = form;
			
			if (form != null)
			{
				PdfCosArray fieldsArray = form.CosDictionary[PdfNames.Fields] as PdfCosArray;
				
				if (fieldsArray == null)
				{
					fieldsArray = new PdfCosArray();
					form.CosDictionary[PdfNames.Fields] = fieldsArray;
				}
			}
		}
		
		#endregion
		
		#region Internal properties
		
		/// <summary>
		/// When true, InsertItem keeps a widget rotation of 0 instead of copying the page rotation.
		/// </summary>
		internal bool ArrayMode
		{
			get
			{
				return arrayMode;
			}
			
			set
			{
				arrayMode = value;
			}
		}

		/// <summary>
		/// Null marks a form-level collection; AddEntry then works and InsertItem throws, and a set
		/// page reverses this.
		/// </summary>
		internal PdfPage Page
		{
			get
			{
				return page;
			}
			
			set
			{
				page = value;
			}
		}
		
		#endregion
		
		#region Internal methods
		
		/// <summary>
		/// Uses base.InsertItem to bypass the override, which throws for a form-level collection; a
		/// field whose name is already present is not added again.
		/// </summary>
		internal void AddEntry(PdfField field)
		{
			if (page != null)
				throw new InvalidOperationException(MemoryInfo.BatchBuildMethod(135159));
			
			field.Form = form;
			form.ReplaceFile(field, field.Name);
			
			if (this[field.Name] == null)
				base.InsertItem(Count, field);
		}

		#endregion
		
		#region Protected methods
		
		/// <summary>
		/// Inserts an element into the System.Collections.ObjectModel.Collection`1 at the specified index.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="newItem">Item.</param>
		protected override void InsertItem(int index, PdfField newItem)
		{
			// Add or Insert through the Collection API on a form-level collection therefore
			// throws.
			if (page == null)
				throw new ArgumentException(MemoryInfo.BatchBuildMethod(135262));

			for (int i = 0; i < newItem.Widgets.Count; i++)
			{
				//Rotate widget
				if (newItem.Widgets[i].Rotation == 0)
				{
					// Example: page rotation 90, widget rotation 0, arrayMode false gives a widget
					// rotation of 90.
					if (arrayMode == false)
						newItem.Widgets[i].Rotation = page.Rotation;
				}

				// All widgets join the page annotations before any merge, so widgets moved into an
				// existing field also stay on this page.
				page.Annotations.Add(newItem.Widgets[i]);
			}

			bool added = false;
			
			// On a duplicate name, both fields are separated and the new widgets, with Field
			// cleared, move into the existing field; the new field itself is not listed.
			if (this[newItem.Name] != null)
			{
				newItem.SeparateWidget();
				this[newItem.Name].SeparateWidget();
				
				for (int i = 0; i < newItem.Widgets.Count; i++)
				{
					newItem.Widgets[i].Field = null;
					this[newItem.Name].Widgets.Add(newItem.Widgets[i]);
				}
				
				added = true;
			}
			
			if (page.Document != null && added == false)
			{
				PdfField field = page.Document.Form.Fields[newItem.Name];
				
				if (field != null)
				{
					newItem.SeparateWidget();
					field.SeparateWidget();
					
					for (int i = 0; i < newItem.Widgets.Count; i++)
					{
						newItem.Widgets[i].Field = null;
						field.Widgets.Add(newItem.Widgets[i]);
					}
					
					// The page then lists the shared form field instead of the caller's object.
					newItem = field;
				}
				else
				{
					page.Document.Form.Fields.AddEntry(newItem);
				}
			}
			
			// Keeps one field object from being listed twice, as when the substituted form field
			// is already present.
			if (added == false && IndexOf(newItem) == -1)
			{
				base.InsertItem(index, newItem);
			}
		}
		
		/// <summary>
		/// Removes the element at the specified index of the System.Collections.ObjectModel.Collection`1.
		/// </summary>
		/// <param name="index">Index.</param>
		protected override void RemoveItem(int index)
		{
			var item = base[index];
			
			if (page != null)
			{
				// Walks backward because removing a widget shifts later indices.
				for (int i = item.Widgets.Count - 1; i >= 0; i--)
				{
					if (item.Widgets[i].Page == page)
					{
						item.Widgets.Remove(item.Widgets[i]);
					}
				}
				
				// The field leaves the document form only after its last widget is gone.
				if (item.Widgets.Count == 0)
				{
					if (page.Document != null)
					{
						page.Document.Form.Fields.Remove(item);
					}
				}
			}
			else
			{
				for (int i = item.Widgets.Count - 1; i >= 0; i--)
				{
					if (item.Widgets[i].Page != null)
					{
						item.Widgets[i].Page.Annotations.Remove(item.Widgets[i]);
					}
				}
				
				form.ShowDockingPane(item);
			}
			
			base.RemoveItem(index);
		}
		
		/// <summary>
		/// Removes all elements from the System.Collections.ObjectModel.Collection`1. 
		/// </summary>
		protected override void ClearItems()
		{
			int count = Count;
			
			if (page != null)
			{
				// Removes through RemoveAt so each field goes through the RemoveItem override.
				for (int i = count - 1; i >= 0; i--)
				{
					RemoveAt(i);
				}
			}
			else
			{
				for (int i = 0; i < form.SelectAssistant.Pages.Count; i++)
				{
					if (form.SelectAssistant.Pages[i].Fields != null)
					{
						form.SelectAssistant.Pages[i].Fields.Clear();
					}
				}
			}
			
			base.ClearItems();
		}

		#endregion
		
		#region Internal methods
		
		/// <summary>
		/// These helpers call the base methods, skipping the page and widget side effects of the
		/// overrides.
		/// </summary>
		internal void RemoveField(PdfField field)
		{
			var j = IndexOf(field);
			
			if (j != -1)
				base.RemoveItem(j);
		}

		internal void AddField(PdfField field)
		{
			if (IndexOf(field) == -1)
			{
				base.InsertItem(Count, field);
				
				if (form != null)
				{
					field.Form = form;
				}
			}
		}

		internal void InsertField(int i, PdfField collService)
		{
			if (IndexOf(collService) == -1)
			{
				base.InsertItem(i, collService);
			}
		}
		
		internal PdfFieldWidget FindWidget(PdfCosDictionary key)
		{
			for (int i = 0; i < Count; i++)
			{
				PdfFieldWidgetCollection widgets = this[i].Widgets;
				
				for (int j = 0; j < widgets.Count; j++)
				{
					// Widgets are matched with == on their dictionary, and the first match is
					// returned.
					if (widgets[j].SearchConnection == key)
					{
						return widgets[j];
					}
				}
			}
			
			return null;
		}
		
		#endregion
		
		#region Public properties

		/// <summary>
		/// Gets a field with specified name.
		/// </summary>
		/// <value>A field with specified name or null..</value>
		public PdfField this[string name]
		{
			get
			{
				for (int i = 0; i < Count; i++)
				{
					// Names must match exactly, and the first match wins.
					if (this[i].Name == name)
					{
						return this[i];
					}
				}
				
				return null;
			}
		}
		
		#endregion
		
		#region Public methods
		
		/// <summary>
		/// Removes the first occuerence of the field with specified name.
		/// </summary>
		/// <param name="name">The name of the field to remove.</param>
		public void Remove(string name)
		{
			PdfField field = this[name];
			
			if (field != null)
			{
				// Goes through Collection.Remove, so the RemoveItem override runs.
				Remove(field);
			}
		}

		#endregion
	}
}
