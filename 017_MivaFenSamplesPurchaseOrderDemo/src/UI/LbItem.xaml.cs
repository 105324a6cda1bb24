/*
 * A list entry control that shows one purchase order item by making that item its data context
 * when OrderItem is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using MivaFen.Samples.PurchaseOrderDemo.UI;

namespace MivaFen.Samples.PurchaseOrderDemo.UI
{
    public partial class LbItem : System.Windows.Controls.UserControl
    {
        PurchaseOrderItem _orderItem;

        public LbItem()
        {
            // Required to initialize variables
            InitializeComponent();
        }

        public PurchaseOrderItem OrderItem
        {
            get
            {
                return _orderItem;
            }
            set
            {
                _orderItem = value;

                // Setting null leaves the old DataContext in place, so the old item stays on
                // screen while the property returns null.
                if (_orderItem != null)
                {
                    this.DataContext = _orderItem;
                }
            }
        }
    }
}
