using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	/// <summary>
	/// Represents a bitmap token backed by a dictionary.
	/// </summary>
	internal class BitmapToken
	{
		/// <summary>
		/// The dictionary is the stored form; the F entry holds the stream that the IconList wraps.
		/// </summary>
		private PdfCosDictionary _bitmapTokenDictionary;
		private IconList _bitmapTokenBuilder;

		/// <summary>
		/// Initialize BitmapToken instance.
		/// </summary>
		internal BitmapToken()
		{
			_bitmapTokenDictionary = new PdfCosDictionary();
		}

		/// <summary>
		/// Initializes new instance of MivaFen.Win.BitmapToken class.
		/// </summary>
		/// <param name="bitmapTokenDictionary">BitmapToken dictionary.</param>
		internal BitmapToken(PdfCosDictionary bitmapTokenDictionary)
		{
			_bitmapTokenDictionary = bitmapTokenDictionary;
			PdfCosStream tokenStream = _bitmapTokenDictionary[PdfNames.F] as PdfCosStream;
			// A missing F entry, or one that is not a stream, leaves BuildProcess null.
			if (tokenStream != null) _bitmapTokenBuilder = new IconList(tokenStream);
		}

		/// <summary>
		/// Gets bitmap token dictionary.
		/// </summary>
		internal PdfCosDictionary SaveOptions
		{
			get { return _bitmapTokenDictionary; }
		}

		/// <summary>
		/// Gets or sets token builder.
		/// </summary>
		internal IconList BuildProcess
		{
			get { return _bitmapTokenBuilder; }
			// Setting keeps the dictionary in step: a value writes its SplitSolution under F, and
			// null assigns null to F.
			set
			{
				_bitmapTokenBuilder = value;
				if (_bitmapTokenBuilder != null) _bitmapTokenDictionary[PdfNames.F] = _bitmapTokenBuilder.SplitSolution;
				else _bitmapTokenDictionary[PdfNames.F] = null;
			}
		}
	}
}
