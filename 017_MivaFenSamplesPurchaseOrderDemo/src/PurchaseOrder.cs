/*
 * Holds one purchase order's header fields, two contacts, line items, and tax and shipping inputs,
 * and derives the totals on each read rather than storing them. Because nothing is cached, its job
 * is to tell bound views when a derived value may have changed. It subscribes to each item added
 * through AddItem, and an item change, item removal, tax change or shipping change raises
 * PropertyChanged for the totals that depend on it. PurchaseOrderGenerator later reads these
 * values to fill the PDF.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace MivaFen.Samples.PurchaseOrderDemo
{
    public class PurchaseOrder : INotifyPropertyChanged
    {
        private Contact orderedBy;
        private Contact deliveredTo;
        private List<PurchaseOrderItem> items;
        private double stateTax;
        private double federalTax;
        private double shippingCharge;

        public PurchaseOrder()
        {
            // Both contacts start with empty strings, so the generator writes empty text rather
            // than null into the form when the user leaves a field blank.
            this.orderedBy = new Contact
            {
                Company = "",
                Address = "",
                City = "",
                State = "",
                ZipCode = "",
                Country = "",
                PhoneNumber = "",
                FaxNumber = "",
                Name = ""
            };

            this.deliveredTo = new Contact
            {
                Company = "",
                Address = "",
                City = "",
                State = "",
                ZipCode = "",
                Country = "",
                PhoneNumber = "",
                FaxNumber = "",
                Name = ""
            };

            this.Number = "";
            this.Date = new DateTime(2013, 1, 1);
            this.TermsAndConditions = "";
            this.AuthorizedBy = "";

            items = new List<PurchaseOrderItem>();
        }
        
        public string Number { get; set; }

        public DateTime Date { get; set; }

        public Contact OrderedBy
        {
            get { return this.orderedBy; }
        }

        public Contact DeliveredTo
        {
            get { return this.deliveredTo; }
        }

        /// <summary>
        /// The list is exposed directly, but items should go through AddItem and RemoveItem; an
        /// item added straight to this list is summed into Total yet raises no change
        /// notifications.
        /// </summary>
        public List<PurchaseOrderItem> Items
        {
            get { return this.items; }
        }

        public void AddItem(PurchaseOrderItem item)
        {
            item.PropertyChanged += new PropertyChangedEventHandler(this.item_PropertyChanged);

            this.Items.Add(item);
        }

        public void RemoveItem(PurchaseOrderItem item)
        {
            // Unsubscribing with a new delegate works because delegates compare equal by target
            // and method; without this, a removed item would keep raising total updates.
            item.PropertyChanged -= new PropertyChangedEventHandler(this.item_PropertyChanged);

            this.Items.Remove(item);

            this.RaisePropertyChangedForAffectedProperties();
        }

        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.RaisePropertyChangedForAffectedProperties();
        }

        /// <summary>
        /// Raises every total that depends on item amounts; the tax and shipping setters raise only
        /// the subset their value feeds.
        /// </summary>
        private void RaisePropertyChangedForAffectedProperties()
        {
            this.OnPropertyChanged("Total");
            this.OnPropertyChanged("StateTaxTotal");
            this.OnPropertyChanged("FederalTaxTotal");
            this.OnPropertyChanged("GrandTotal");
        }

        public double StateTax
        {
            get { return this.stateTax; }
            set
            {
                this.stateTax = value;
                this.OnPropertyChanged("StateTaxTotal");
                this.OnPropertyChanged("GrandTotal");
            }
        }

        public double FederalTax
        {
            get { return this.federalTax; }
            set
            {
                this.federalTax = value;
                this.OnPropertyChanged("FederalTaxTotal");
                this.OnPropertyChanged("GrandTotal");
            }
        }

        /// <summary>
        /// Summed on each read: items of 100 and 50 give 150, and an empty order gives 0.
        /// </summary>
        public double Total
        {
            get
            {
                double res = 0;
                for (int i = 0; i < this.items.Count; i++)
                {
                    res += this.items[i].Amount;
                }

                return res;
            }
        }

        public double StateTaxTotal
        {
            // StateTax is a percentage, so a Total of 150 at 8 gives 12.
            get { return this.Total * this.StateTax / 100; }
        }

        public double FederalTaxTotal
        {
            get { return this.Total * this.FederalTax / 100; }
        }

        public double ShippingCharge
        {
            get { return this.shippingCharge; }
            set
            {
                this.shippingCharge = value;
                this.OnPropertyChanged("GrandTotal");
            }
        }

        public double GrandTotal
        {
            // Example: Total 150, state tax 12, federal tax 3 at 2 percent, and shipping 10 give
            // 175.
            get { return this.Total + this.StateTaxTotal + this.FederalTaxTotal + this.ShippingCharge; }
        }

        public string TermsAndConditions
        { get; set; }

        public string AuthorizedBy
        { get; set; }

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
