/*
 * Sets up the bar tables for a digit-only symbology built on PdfCode25Barcode: each digit and the
 * start and stop symbols map to an element pattern in activeLock. Initialize replaces the parent's
 * setup without calling base.Initialize, and everything else is inherited.
 */
using MivaFen.Win;

namespace MivaFen.Graphics
{
		/// <summary>
		/// This class provides support for Iata 2 of 5 barcodes
		/// </summary>
		public class PdfIata25Barcode : PdfCode25Barcode
		{
                /// <summary>
                /// Initialiaze new PdfIata25Barcode instance.
                /// </summary>
                public PdfIata25Barcode() {}

				/// <summary>
				/// Initialiaze new PdfIata25Barcode instance.
				/// </summary>
				public PdfIata25Barcode(string data) : base(data) {} 
        

				/// <summary>
				///  Initialize content storage and tables.
				/// </summary>
				protected override void Initialize()
				{
				    // Start is 0xFE and stop 0xFF; their patterns are the last two entries below.
				    this.startSymbol = (char) 0xFE;
					this.stopSymbol = (char) 0xFF;
					this.allowedSymbols = "0123456789";
					
					// Set alongside the tables below, whose element values are only 1 and 2.
					this.wideToNarrowRatio = 2d;

					// bars patterns

					this.activeLock['0'] = new ComponentSet('0', 0, new byte[9] {1, 1, 1, 1, 2, 1, 2, 1, 1});
					// In every digit pattern the odd positions are all 1 and exactly two of the
					// five even positions are 2.
					this.activeLock['1'] = new ComponentSet('1', 1, new byte[9] {2, 1, 1, 1, 1, 1, 1, 1, 2});
					this.activeLock['2'] = new ComponentSet('2', 2, new byte[9] {1, 1, 2, 1, 1, 1, 1, 1, 2});
					this.activeLock['3'] = new ComponentSet('3', 3, new byte[9] {2, 1, 2, 1, 1, 1, 1, 1, 1});
					this.activeLock['4'] = new ComponentSet('4', 4, new byte[9] {1, 1, 1, 1, 2, 1, 1, 1, 2});
					this.activeLock['5'] = new ComponentSet('5', 5, new byte[9] {2, 1, 1, 1, 2, 1, 1, 1, 1});
					this.activeLock['6'] = new ComponentSet('6', 6, new byte[9] {1, 1, 2, 1, 2, 1, 1, 1, 1});
					this.activeLock['7'] = new ComponentSet('7', 7, new byte[9] {1, 1, 1, 1, 1, 1, 2, 1, 2});
					this.activeLock['8'] = new ComponentSet('8', 8, new byte[9] {2, 1, 1, 1, 1, 1, 2, 1, 1});
					this.activeLock['9'] = new ComponentSet('9', 9, new byte[9] {1, 1, 2, 1, 1, 1, 2, 1, 1});
					this.activeLock['\xFE'] = new ComponentSet('\xFE', 0, new byte[3] {1, 1, 1});
					// Stop differs from start only in its first element, 2 instead of 1.
					this.activeLock['\xFF'] = new ComponentSet('\xFF', 0, new byte[3] {2, 1, 1});
				}
		}
}
