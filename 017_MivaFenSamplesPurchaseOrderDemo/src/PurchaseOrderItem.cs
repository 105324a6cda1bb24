/*
 * One order line whose Amount is computed as Quantity times UnitPrice on each read. Changing
 * either input raises PropertyChanged for Amount, which PurchaseOrder listens to so it can refresh
 * its totals.
 */
using System.ComponentModel;

namespace MivaFen.Samples.PurchaseOrderDemo
{
    public class PurchaseOrderItem : INotifyPropertyChanged
    {
        private int _quantity;
        private double _unitPrice;

        public string PartNumber
        { get; set; }

        public string Description
        { get; set; }

        public int Quantity
        {
            get { return this._quantity; }
            set
            {
                this._quantity = value;
                // Only Amount is named here; PurchaseOrder ignores the name and reacts to every
                // notification.
                this.OnPropertyChanged("Amount");
            }
        }

        public double UnitPrice
        {
            get { return this._unitPrice; }
            set
            {
                this._unitPrice = value;
                this.OnPropertyChanged("Amount");
            }
        }

        public double Amount
        {
            // Example: quantity 3 at 12.5 gives 37.5; a fresh item is 0 times 0, so 0.
            get { return this.Quantity * this.UnitPrice; }
        }

        // Summary:
        //     Occurs when a property value changes.
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this,
                     new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
