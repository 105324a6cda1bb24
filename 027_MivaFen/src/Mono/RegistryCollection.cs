/*
 * Abstract base that holds an integer array whose length is set at construction, plus one more
 * integer. QuoteFunction returns a Plugin when the GroupStack's previousLog is 1 and an
 * XmlFileManager otherwise.
 */
namespace MivaFen.Mono
{
	internal abstract class RegistryCollection : BookmarkEditor
	{
		internal int reasonList;
		internal int[] categoryPosition;

		/// <summary>
		/// Here the array length is the first argument and the base gets null, whereas the other
		/// overload takes the length from its second argument.
		/// </summary>
		protected internal RegistryCollection ( int generatorToken , int userDataSet ) : base ( null , generatorToken )
		{
			categoryPosition = new int [ generatorToken ];
			reasonList = userDataSet;
		}

		protected internal RegistryCollection ( GroupStack generatorToken , int userDataSet , int activeKeywords ) :
			base ( generatorToken , userDataSet )
		{
			reasonList = activeKeywords;
			categoryPosition = new int [ userDataSet ];
		}

		internal static RegistryCollection QuoteFunction ( GroupStack generatorToken , int userDataSet , int activeKeywords )
		{
			if ( generatorToken.previousLog == 1 )
				return new Plugin ( generatorToken , userDataSet , activeKeywords );

			return new XmlFileManager ( generatorToken , userDataSet , activeKeywords );
		}

		internal int GenerateGroup ( int generatorToken )
		{
			// The index must be from 0 to length - 1; anything else throws
			// IndexOutOfRangeException.
			return categoryPosition [ generatorToken ];
		}
	}
}
