/*
 * A polynomial over a DriveSettings field, with coefficients stored highest degree first, offering
 * evaluation, addition, multiplication, scaling, shifting and long division. Coefficients are
 * combined only through DriveSettings.ExitOptions as the add step and the field's NavigateView as
 * the multiply step. Two-operand methods return null when the fields are not Equal.
 */
using System;
using System.Text;

namespace MivaFen.Xamarin.iOS
{
	sealed internal class MemoryStream
	{
		DriveSettings field;
		/// <summary>
		/// {3, 0, 5} stands for 3x^2 + 5: index 0 is the leading coefficient and the last index is
		/// the constant term.
		/// </summary>
		int[] coefficients;

		internal MemoryStream( DriveSettings field, int[] coefficients )
		{
			if ( coefficients == null || coefficients.Length == 0 )
			{
				throw new System.ArgumentException();
			}

			this.field = field;

			int length = coefficients.Length;

			// Leading zeros are stripped, so {0, 0, 4, 1} becomes {4, 1}; an all-zero array of two
			// or more takes the coefficients of the field's BatchBuildTreeNode() result, while a
			// single {0} is kept.
			if ( length > 1 )
			{
				if ( coefficients[0] == 0 )
				{
					int firstNonZero = 1;
					while ( firstNonZero < length && coefficients[firstNonZero] == 0 )
					{
						firstNonZero++;
					}

					if ( firstNonZero == length )
					{
						this.coefficients = field.BatchBuildTreeNode().coefficients;
					}
					else
					{
						this.coefficients = new int[length - firstNonZero];
						Array.Copy( coefficients, firstNonZero, this.coefficients, 0, this.coefficients.Length );
					}
				}
				else
				{
					this.coefficients = coefficients;
				}
			}
			else
			{
				this.coefficients = coefficients;
			}
		}

		internal int[] ViewProject()
		{
			return coefficients;
		}

		internal int BuildXmlFile()
		{
			return coefficients.Length - 1;
		}

		internal bool UnregisterActivator()
		{
			return coefficients[0] == 0;
		}

		/// <summary>
		/// Reads from the end, so degree 0 is the constant term; for {3, 0, 5}, degree 2 gives 3.
		/// </summary>
		internal int ToggleServer( int degree )
		{
			return coefficients[coefficients.Length - 1 - degree];
		}

		/// <summary>
		/// Point 0 returns the constant term, point 1 just combines all coefficients, and other
		/// points use Horner's scheme: {a, b, c} gives (a·p + b)·p + c.
		/// </summary>
		internal int BatchBuildTreeNode( int point )
		{
			if ( point == 0 )
			{
				return ToggleServer( 0 );
			}
			int length = coefficients.Length;
			int result;
			if ( point == 1 )
			{
				int sum = 0;
				for ( int i = 0; i < length; i++ )
				{
					sum = DriveSettings.ExitOptions( sum, coefficients[i] );
				}
				return sum;
			}
			else
			{
				result = coefficients[0];
				for ( int i = 1; i < length; i++ )
				{
					result = DriveSettings.ExitOptions( this.field.NavigateView( point, result ), coefficients[i] );
				}
			}
			return result;
		}

		/// <summary>
		/// Sums by aligning constant terms: for lengths 4 and 2, lengthDiff is 2, so the larger's
		/// first two coefficients are copied and the last two are combined pairwise. A zero operand
		/// returns the other one itself.
		/// </summary>
		internal MemoryStream LoadComponent( MemoryStream other )
		{
			if ( !this.field.Equals( other.field ) )
			{
				return null;
			}
			if ( UnregisterActivator() )
			{
				return other;
			}
			if ( other.UnregisterActivator() )
			{
				return this;
			}

			int[] smallerCoefficients = coefficients;
			int[] largerCoefficients = other.coefficients;

			if ( smallerCoefficients.Length > largerCoefficients.Length )
			{
				int[] temp = smallerCoefficients;
				smallerCoefficients = largerCoefficients;
				largerCoefficients = temp;
			}

			int[] sumDiff = new int[largerCoefficients.Length];
			int lengthDiff = largerCoefficients.Length - smallerCoefficients.Length;
			Array.Copy( largerCoefficients, 0, sumDiff, 0, lengthDiff );

			for ( int i = lengthDiff; i < largerCoefficients.Length; i++ )
			{
				sumDiff[i] = DriveSettings.ExitOptions( smallerCoefficients[i - lengthDiff], largerCoefficients[i] );
			}

			return new MemoryStream( this.field, sumDiff );
		}

		/// <summary>
		/// Each pair i, j adds a[i]·b[j] into product[i + j], so lengths 3 and 2 give a result of
		/// length 4.
		/// </summary>
		internal MemoryStream SortProcess( MemoryStream other )
		{
			if ( !this.field.Equals( other.field ) )
			{
				return null;
			}

			if ( UnregisterActivator() || other.UnregisterActivator() )
			{
				return this.field.BatchBuildTreeNode();
			}

			int[] aCoefficients = coefficients;
			int aLength = aCoefficients.Length;
			int[] bCoefficients = other.coefficients;
			int bLength = bCoefficients.Length;
			int[] product = new int[aLength + bLength - 1];

			for ( int i = 0; i < aLength; i++ )
			{
				int coeff = aCoefficients[i];
				for ( int j = 0; j < bLength; j++ )
				{
					product[i + j] = DriveSettings.ExitOptions( product[i + j], this.field.NavigateView( coeff, bCoefficients[j] ) );
				}
			}

			return new MemoryStream( this.field, product );
		}

		internal MemoryStream SortProcess( int scalar )
		{
			if ( scalar == 0 )
			{
				return this.field.BatchBuildTreeNode();
			}
			if ( scalar == 1 )
			{
				return this;
			}
			int size = coefficients.Length;
			int[] product = new int[size];
			for ( int i = 0; i < size; i++ )
			{
				product[i] = this.field.NavigateView( coefficients[i], scalar );
			}
			return new MemoryStream( this.field, product );
		}

		/// <summary>
		/// Appending degree zeros raises every power: {2, 1} with degree 2 and coefficient c
		/// becomes {2c, c, 0, 0}.
		/// </summary>
		internal MemoryStream ExitOptions( int degree, int coefficient )
		{
			if ( degree < 0 )
			{
				throw new System.ArgumentException();
			}
			if ( coefficient == 0 )
			{
				return this.field.BatchBuildTreeNode();
			}
			int size = this.coefficients.Length;
			int[] product = new int[size + degree];
			for ( int i = 0; i < size; i++ )
			{
				product[i] = this.field.NavigateView( this.coefficients[i], coefficient );
			}
			return new MemoryStream( this.field, product );
		}

		/// <summary>
		/// Returns {quotient, remainder}, or null for a zero divisor. Each pass multiplies the
		/// remainder's leading coefficient by the inverse of the divisor's, shifts and scales the
		/// divisor by that, combines it into the remainder with LoadComponent and adds the matching
		/// monomial from the field's SortProcess to the quotient; it stops when the remainder is
		/// zero or of lower degree than the divisor.
		/// </summary>
		internal MemoryStream[] QuoteSymbol( MemoryStream other )
		{
			if ( !this.field.Equals( other.field ) )
			{
				return null;
			}
			if ( other.UnregisterActivator() )
			{
				return null;
			}

			MemoryStream quotient = this.field.BatchBuildTreeNode();
			MemoryStream remainder = this;

			int denominatorLeadingTerm = other.ToggleServer( other.BuildXmlFile() );
			int inverseDenominatorLeadingTerm = this.field.TestTreeNode( denominatorLeadingTerm );

			while ( remainder.BuildXmlFile() >= other.BuildXmlFile() && !remainder.UnregisterActivator() )
			{
				int degreeDiff = remainder.BuildXmlFile() - other.BuildXmlFile();
				int scale = this.field.NavigateView( remainder.ToggleServer( remainder.BuildXmlFile() ), inverseDenominatorLeadingTerm );

				MemoryStream term = other.ExitOptions( degreeDiff, scale );
				MemoryStream divResult = this.field.SortProcess( degreeDiff, scale );
				quotient = quotient.LoadComponent( divResult );
				remainder = remainder.LoadComponent( term );
			}

			return new MemoryStream[] { quotient, remainder };
		}

		/// <summary>
		/// Writes non-zero terms from highest degree down, showing a coefficient by its power from
		/// field.SaveMenu as '1', 'a' or a prefixed number, and the degree as 'x' or a prefixed
		/// number; other text comes from NetworkTable.AddConnection.
		/// </summary>
		public override string ToString()
		{
			var resultBuilder = new StringBuilder( 8 * BuildXmlFile() );
			for ( int degree = BuildXmlFile(); degree >= 0; degree-- )
			{
				int coefficient = ToggleServer( degree );
				if ( coefficient != 0 )
				{
					if ( coefficient < 0 )
					{
						resultBuilder.Append( NetworkTable.AddConnection( 80226 ) );
						coefficient = -coefficient;
					}
					else if ( resultBuilder.Length > 0 )
					{
						resultBuilder.Append( NetworkTable.AddConnection( 80233 ) );
					}
					if ( degree == 0 || coefficient != 1 )
					{
						int alphaPower = field.SaveMenu( coefficient );
						if ( alphaPower == 0 )
						{
							resultBuilder.Append( '1' );
						}
						else if ( alphaPower == 1 )
						{
							resultBuilder.Append( 'a' );
						}
						else
						{
							resultBuilder.Append( NetworkTable.AddConnection( 80240 ) );
							resultBuilder.Append( alphaPower );
						}
					}
					if ( degree != 0 )
					{
						if ( degree == 1 )
						{
							resultBuilder.Append( 'x' );
						}
						else
						{
							resultBuilder.Append( NetworkTable.AddConnection( 80245 ) );
							resultBuilder.Append( degree );
						}
					}
				}
			}
			return resultBuilder.ToString();
		}
	}
}
