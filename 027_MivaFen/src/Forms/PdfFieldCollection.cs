/*
 * Holds PDF form fields either for a whole form (page field null) or for one page (page set
 * through AddOutline), and the two kinds cooperate. Adding through a page collection puts each
 * widget on that page's annotations. It then merges the field into any same-named field, or
 * registers it with the document form through ListPage. Removing through the form strips widgets
 * from every page. Removing through a page drops only that page's widgets, and removes the field
 * from the form once none remain.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Mono;

namespace MivaFen.Forms {
public class PdfFieldCollection: Collection<MivaFen.Forms.PdfField> {

    /// <summary>
    /// Form whose COS dictionary backs the field list; may be null.
    /// </summary>
    private PdfForm form;

    private bool preserveWidgetRotation;
    internal bool DeployDatabase {
    get { return preserveWidgetRotation;}
    set { preserveWidgetRotation = value; }
}

    private PdfPage page;
    internal PdfPage AddOutline {
    get { return page;}
    set { page = value; }
}

    /// <summary>
    /// Creates the form's Fields array when missing, so later code can rely on it.
    /// </summary>
    internal PdfFieldCollection(PdfForm form) {
        this.form = form;
        if (form != null) {

            PdfCosArray fields = form.CosDictionary[PdfNames.Fields] as PdfCosArray;
            if (fields == null) {
                fields = new PdfCosArray();
                form.CosDictionary[PdfNames.Fields] = fields;
            }

        }

    }

    /// <summary>
    /// Form-level add path; the public Add goes through InsertItem, which throws unless a page is
    /// set. A field is appended only if no field already has its name.
    /// </summary>
    internal void ListPage(PdfField field) {
    if (page != null) {
    throw new InvalidOperationException(ClientSettings.CloneDirectory(134981));
    }
        field.Form = this.form;
        this.form.UncheckNode(field, field.Name);
        if (this[field.Name]==null) {
        base.InsertItem(Count, field);
        }

    }

    protected override void InsertItem(int index, PdfField newItem) {
        if (page == null) {
            throw new ArgumentException(ClientSettings.CloneDirectory(135084));
        }

        // A widget left at rotation 0 inherits the page rotation, e.g. 90 on a rotated page,
        // unless DeployDatabase is true.
        for (int i = 0; i < newItem.Widgets.Count; i++) {
            if (newItem.Widgets[i].Rotation == 0 && !preserveWidgetRotation) {
                newItem.Widgets[i].Rotation = page.Rotation;
            }

            page.Annotations.Add(newItem.Widgets[i]);
        }

        bool added = false;
        // A same-named field already on this page absorbs the new widgets instead of being
        // duplicated. Each widget's Field is cleared before it is moved to the other field.
        if (this[newItem.Name] != null) {
            newItem.TestAction();
            this[newItem.Name].TestAction();

        for (int i = 0; i < newItem.Widgets.Count; i++) {
            newItem.Widgets[i].Field = null;
            this[newItem.Name].Widgets.Add(newItem.Widgets[i]);
        }
        added = true;

        }

        if (page.Document != null && !added) {
            PdfField existingField = page.Document.Form.Fields[newItem.Name];
            if (existingField != null) {
                newItem.TestAction();
                existingField.TestAction();

        for (int i = 0; i < newItem.Widgets.Count; i++) {
            newItem.Widgets[i].Field = null;
            existingField.Widgets.Add(newItem.Widgets[i]);
        }
                // continue with the existing field
                newItem = existingField;
            } else {
                page.Document.Form.Fields.ListPage(newItem);
            }
        }

        if (!added && this.IndexOf(newItem) == -1) {
            base.InsertItem(index, newItem);
        }

    }

    protected override void RemoveItem(int index) {

        PdfField field = base[index];

        if (page == null) {

            // Iterates backwards and removes each widget from whatever page holds it before the
            // form drops the field.
            for (int i = (field.Widgets.Count - 1); i >= 0; i--) {
                if (field.Widgets[i].Page != null) {
                    bool a = field.Widgets[i].Page.Annotations.Remove(field.Widgets[i]);
                }
            }

            form.DeleteNode(field);
        } else {

            // Only widgets on this page are detached; widgets on other pages keep the field alive.
            for (int i = (field.Widgets.Count - 1); i >= 0; i--) {
                if (field.Widgets[i].Page == page) {
                    bool a = field.Widgets.Remove(field.Widgets[i]);
                }
            }

            // Remove field if no widget left
            if (field.Widgets.Count == 0) {
                if (page.Document != null) {
                    bool a = page.Document.Form.Fields.Remove(field);
                }
            }
        }

        base.RemoveItem(index);

    }

    protected override void ClearItems() {

        int count = this.Count;

        if (page != null) {
            // RemoveAt routes through RemoveItem, so each field gets the page-level widget
            // cleanup.
            for (int i = (count - 1); i >= 0; i--) {
                this.RemoveAt(i);
            }
        } else {

            // remove all fields from all pages
            for (int i = 0; i < form.SelectTreeNode.Pages.Count; i++) {
                // Clearing every page collection also removes those fields from this form through
                // the page-level RemoveItem path.
                if (form.SelectTreeNode.Pages[i].Fields != null) {
                    form.SelectTreeNode.Pages[i].Fields.Clear();
                }
            }

        }

        base.ClearItems();

    }

    /// <summary>
    /// Detaches without touching widgets, pages or the form.
    /// </summary>
    internal void DisconnectFile(PdfField field) {

        int index = this.IndexOf(field);

        if (index != -1) {
            base.RemoveItem(index);
        }

    }

    /// <summary>
    /// Appends without side effects, skipping fields already present.
    /// </summary>
    internal void DisposeMethod(PdfField field) {
        if (this.IndexOf(field) == -1) {
            base.InsertItem(this.Count, field);
            if (this.form != null) {
                field.Form = this.form;
            }
        }
    }

    internal void SelectTreeNode(int pos, PdfField field) {
        if (this.IndexOf(field) == -1) {
            base.InsertItem(pos, field);
        }
    }

    internal PdfFieldWidget UncheckNode(PdfCosDictionary dictionary) {
        for (int i = 0; i < this.Count; i++) {
            PdfFieldWidgetCollection widgets = this[i].Widgets;
            for (int j = 0; j < widgets.Count; j++) {
                // Returns the first widget whose DetachIcon equals the given dictionary, or null.
                if (widgets[j].DetachIcon == dictionary) {
                    return widgets[j];
                }
            }

        }
        return null;
    }

    public PdfField this[string name] {
        get {
            for (int i = 0; i < this.Count; i++) {
                // Linear scan with case-sensitive string equality; the first match wins, and null
                // means none.
                if (this[i].Name == name) {
                    return this[i];
                }
            }
            return null;
        }
    }

    public void Remove(string name) {
        PdfField field = this[name];
        if (field != null) {
            this.Remove(field);
        }
    }

}
}
