/*
 * Plain holder for one party's company, address, phone, fax and contact name; PurchaseOrder keeps
 * two of these and PurchaseOrderGenerator copies each property into a matching form field.
 */
namespace MivaFen.Samples.PurchaseOrderDemo
{
    public class Contact
    {
        public string Company
        { get; set; }

        public string Address
        { get; set; }

        public string City
        { get; set; }

        public string State
        { get; set; }

        public string ZipCode
        { get; set; }

        public string Country
        { get; set; }

        public string PhoneNumber
        { get; set; }
        
        public string FaxNumber
        { get; set; }

        public string Name
        { get; set; }
    }
}
