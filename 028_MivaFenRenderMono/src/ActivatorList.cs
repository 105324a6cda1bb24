/*
 * Plain holder for two long values and one long array, each exposed through an internal property
 * that reads and writes its backing field with no checks.
 */
namespace MivaFen.Render.Mono
{
	internal class ActivatorList
	{
		public ActivatorList()
		{

		}

		internal long OpenBuilder
		{
			get
			{
				return m_openBuilder;
			}

			set
			{
				m_openBuilder = value;
			}
		}
		private long m_openBuilder;

		internal long RemoveFunction
		{
			get
			{
				return m_removeFunction;
			}

			set
			{
				m_removeFunction = value;
			}
		}
		private long m_removeFunction;

		/// <summary>
		/// The setter stores the caller's array reference itself, so later changes to that array
		/// show through this property.
		/// </summary>
		internal long[] FormatResource
		{
			get
			{
				return m_formatResource;
			}

			set
			{
				m_formatResource = value;
			}
		}
		private long[] m_formatResource;
	}
}
