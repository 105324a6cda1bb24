// Stand-in for the DevExpress WinForms grid (DevExpress.XtraGrid): a grid control that shows its data
// source's rows through a grid view's columns, bound or filled by the view's unbound-column event, on a
// Windows Forms DataGridView in virtual mode, as far as the Inspector (part 026) uses it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : Control, ISupportInitialize
    {
        internal readonly DataGridView Table = new DataGridView
        {
            Dock = DockStyle.Fill, VirtualMode = true, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            AllowUserToResizeRows = false, RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            MultiSelect = false, BorderStyle = BorderStyle.None, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            BackgroundColor = System.Drawing.SystemColors.Window,
        };
        object dataSource;
        GridView mainView;

        public GridControl()
        {
            Controls.Add(Table);
            Table.CellValueNeeded += (s, e) => e.Value = mainView?.GetRowCellValue(e.RowIndex, e.ColumnIndex);
            Table.CurrentCellChanged += (s, e) => mainView?.SetFocusedRow(Table.CurrentCell?.RowIndex ?? -1);
        }

        public BaseView MainView
        {
            get { return mainView; }
            set { mainView = value as GridView; if (mainView != null) mainView.GridControl = this; }
        }

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public object MenuManager { get; set; }

        /// <summary>The rows: a list, a list source, or any enumerable.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                IList rows = value is IListSource source ? source.GetList() : value as IList;
                if (rows == null && value is IEnumerable items) rows = items.Cast<object>().ToList();
                mainView?.SetRows(rows ?? new object[0]);
            }
        }

        public void BeginInit() { }
        public void EndInit() { mainView?.BuildColumns(); }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public string Name { get; set; }
        public Type UnboundDataType { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
    }

}

namespace DevExpress.XtraGrid.Views.Base
{
    public class FocusedRowChangedEventArgs : EventArgs { }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    /// <summary>Asks for (or hands over) the value of an unbound column in one data row.</summary>
    public class CustomColumnDataEventArgs : EventArgs
    {
        internal CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object row, object value, bool isGetData)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            Row = row;
            Value = value;
            IsGetData = isGetData;
        }

        public GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public object Row { get; }
        public object Value { get; set; }
        public bool IsGetData { get; }
    }

    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

    public abstract class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { RowFocus }

    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
    }

    public class GridOptionsCustomization
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
    }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
    }

    public class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
    }

    /// <summary>The columns of a grid and its focused row.</summary>
    public class GridView : BaseView
    {
        IList rows = new object[0];
        List<GridColumn> shown = new List<GridColumn>();
        int focusedRowHandle = -1;


        public GridControl GridControl { get; set; }
        public List<GridColumn> Columns { get; } = new List<GridColumn>();
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        /// <summary>The data-source object of the focused row.</summary>
        public object FocusedRowObject { get { return focusedRowHandle >= 0 && focusedRowHandle < rows.Count ? rows[focusedRowHandle] : null; } }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;

        internal void BuildColumns()
        {
            var table = GridControl.Table;
            shown = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
            table.Columns.Clear();
            foreach (var column in shown)
                table.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = column.Caption, Name = column.FieldName, MinimumWidth = 20 });
        }

        internal void SetRows(IList list)
        {
            if (GridControl.Table.Columns.Count != Columns.Count(c => c.Visible)) BuildColumns();
            rows = list;
            focusedRowHandle = -1;
            GridControl.Table.RowCount = 0;
            GridControl.Table.RowCount = rows.Count;
            GridControl.Table.Invalidate();
        }

        internal object GetRowCellValue(int rowHandle, int shownIndex)
        {
            if (rowHandle < 0 || rowHandle >= rows.Count || shownIndex >= shown.Count) return null;
            var column = shown[shownIndex];
            var row = rows[rowHandle];
            if (column.UnboundDataType != null)
            {
                var args = new CustomColumnDataEventArgs(column, rowHandle, row, null, true);
                CustomUnboundColumnData?.Invoke(this, args);
                return args.Value;
            }
            return row == null ? null : TypeDescriptor.GetProperties(row)[column.FieldName ?? ""]?.GetValue(row);
        }

        internal void SetFocusedRow(int rowHandle)
        {
            if (rowHandle == focusedRowHandle) return;
            focusedRowHandle = rowHandle;
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs());
        }
    }
}
