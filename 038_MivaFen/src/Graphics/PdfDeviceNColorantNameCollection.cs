/*
 * Keeps a list of DeviceN colorant names in step with the cos array they come from. The
 * constructor reads the array's name elements into the list, and each later insert, replace,
 * removal or clear through the collection is applied at the same index to the cos array too.
 */
using System.Collections.ObjectModel;
using Core = MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a collection of DeviceN color space colorant names.
	/// </summary>	
    public class PdfDeviceNColorantNameCollection : Collection<string>
    {
        #region Members

        private PdfCosArray cosArray;

        #endregion //Members

        #region Methods

        #region Constructors

        internal PdfDeviceNColorantNameCollection(PdfCosArray cosArray)
		{
            this.cosArray = cosArray;

            // Counts only accepted entries, so non-name elements of the array are skipped without
            // leaving gaps in the list.
            int validIndex = 0;

            for (int i = 0; i < cosArray.Length; i++)
            {
                PdfCosName name = cosArray.DisconnectSymbol(i) as PdfCosName;

                if (name != null)
                {
                    // Drops the first character of the name value before decoding the rest with
                    // ReferenceSite.PrintServer.
                    string colorantName = ReferenceSite.PrintServer(name.Value.Substring(1));
                    // Calls the base insert directly so loading bypasses the override below, which
                    // would add each name to the cos array a second time.
                    base.InsertItem(validIndex, colorantName);
                    validIndex++;
                }
            }
        }

		#endregion //Constructors

		#region Properties
        
		#endregion //Properties
	
		#region Methods

		#region Internal Methods
        
		#endregion //Internal Methods

		#region Public Methods

		#region Overridden Methods

        protected override void InsertItem(int index, string newItem)
        {
            base.InsertItem(index, newItem);
            // The stored cos name is the looked-up prefix followed by the ReferenceSite.ChangeNode
            // encoding of the item, inserted at the same index as in the list.
            this.cosArray.Insert(index, new PdfCosName(FileCollection.DetachQueue(131) + ReferenceSite.ChangeNode(newItem)));
        }

        protected override void SetItem(int index, string newItem)
        {
            base.SetItem(index, newItem);
            this.cosArray[index] = new PdfCosName(FileCollection.DetachQueue(131) + ReferenceSite.ChangeNode(newItem));
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            this.cosArray.RemoveAt(index);
        }
        
        protected override void ClearItems()
        {
            base.ClearItems();
            // Clears the whole cos array, so it also loses elements that were not names and never
            // appeared in the list.
            this.cosArray.Clear();
        }
		#endregion //Overridden Methods

		#endregion //Public Methods

		#region Operators

		#endregion //Operators

        #region Private Methods

        #endregion //Private Methods

        #region Protected Methods

        #endregion //Protected Methods

        #endregion //Methods
        #endregion //Methods
    }
}
