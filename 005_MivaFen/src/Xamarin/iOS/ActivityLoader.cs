/*
 * Holds a character, an integer and a byte array behind read-write properties, and LoadConfig
 * derives a weighted count from the bytes.
 */
namespace MivaFen.Xamarin.iOS{
	internal class ActivityLoader {
		protected char wrapperHeader;
		protected int syncObjectCollection;
		protected byte[] urlCount;
		
		internal ActivityLoader()
		{
		}
		
		internal ActivityLoader(char symbol, int value, byte[] data)
		{
			this.wrapperHeader = symbol;
			this.syncObjectCollection = value;
			this.urlCount = data;
		}
		
		internal char OrderPage{
			get { return wrapperHeader; }
			set { wrapperHeader = value; }
		}
		
		internal int TestPage{
			get { return syncObjectCollection; }
			set { syncObjectCollection = value; }
		}
		
		internal byte[] JoinMenu{
			get { return urlCount; }
			set { urlCount = value; }
		}
		
		/// <summary>
		/// Returns 0 for a null array. With factor exactly 1 the result is the plain sum of the
		/// bytes. Otherwise each byte above 1 adds factor and every other byte adds 1, so bytes {0,
		/// 2, 5} with factor 3 give 1 + 3 + 3 = 7.
		/// </summary>
		internal virtual double LoadConfig(double factor) {
			double total = 0;
			double unit = 1;
			if(urlCount == null)
				return total;
			if(factor == 1) {
				for (int i = 0; i < urlCount.Length; i++) {
					total += urlCount[i];
				}
			} else {
				for (int i = 0; i < urlCount.Length; i++) {
					if(urlCount[i] > 1) {
						total += factor * unit;
					} else {
						total += unit;
					}
				}
			}
			return total;
		}
	}
}
