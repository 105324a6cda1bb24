/*
 * Resamples the source values of a GroupStack to userDataSet evenly spaced points using linear
 * interpolation, and writes each result into categoryPosition.
 */
using System;

namespace MivaFen.Mono
{
	internal class StoreLoader : MethodSite
	{
		internal StoreLoader ( GroupStack generatorToken , int userDataSet ) : base ( generatorToken , userDataSet )
		{
			// The spacing between output points, measured in source index units. Example: 3 source
			// values resampled to 5 outputs give a scale of 0.5, so output 1 falls halfway between
			// indexes 0 and 1.
			double scale = (float) ( generatorToken.userDataSet - 1) / (float) ( userDataSet - 1);
			int index1 , index2 ;

			for ( int i = 0 ; i < userDataSet ; i++ )
			{
				var position = ( i * scale );
				double val1 = Math.Floor ( position );
				index1 = (int) val1;
				index2 = (int) Math.Ceiling ( position );

				// When the position lands on a whole index, that value is taken directly and no
				// interpolation is done.
				if ( index1 == index2 )
					categoryPosition [ i ] = (float) GroupStack.DeployView ( generatorToken.ListClient ( index1 ) );
				else
				{
					var val2 = GroupStack.DeployView ( generatorToken.ListClient ( index1 ) );
					var val3 = GroupStack.DeployView ( generatorToken.ListClient ( index2 ) );

					categoryPosition [ i ] = (float)( val2 + ( val3 - val2 ) * ( position - val1 ) );
				}
			}
		}
	}
}
