/*
 * Reads a record of six unsigned 16-bit values in a fixed order from the current stream position
 * and exposes each one through a settable property. Every read passes the shared isValid flag, so
 * callers check IsValid after SearchAspect returns.
 */
using Mivoza.IO;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Record of six 16-bit values
	/// </summary>
	internal class PageAttribute : OtfTable
	{

		private ushort categoryLength;
		private ushort valuesCollection;
		private ushort categoryInitialized;
		private ushort parentNames;
		private ushort childFont;
		private ushort variableLength;

		internal PageAttribute () : base ()
		{
		}

		internal ushort OpenCondition { get { return categoryLength; } set { categoryLength = value; } }
		internal ushort UpdateAssembly { get { return valuesCollection; } set { valuesCollection = value; } }
		internal ushort FreeMemory { get { return categoryInitialized; } set { categoryInitialized = value; } }
		internal ushort UnregisterMemory { get { return parentNames; } set { parentNames = value; } }
		internal ushort ListAspect { get { return childFont; } set { childFont = value; } }
		internal ushort ToggleContext { get { return variableLength; } set { variableLength = value; } }

		/// <summary>
		///  Reads the record
		/// </summary>
		internal static PageAttribute SearchAspect (Stream nextWrapper, int lockList)
		{
			long optionsHandle = nextWrapper.Position;
			PageAttribute wrapperDisposed = new PageAttribute ();

			// Only a positive length triggers the bounds check. With zero, validity rests on the
			// individual reads alone.
			if (lockList > 0) {
				wrapperDisposed.IsValid = optionsHandle + lockList <= nextWrapper.Length;
			}
			// The reads run in field declaration order, so the record layout matches the property
			// order. Reordering these lines changes which property gets which value.
			wrapperDisposed.categoryLength = AllocateOutline (nextWrapper, ref wrapperDisposed.isValid);
			wrapperDisposed.valuesCollection = AllocateOutline (nextWrapper, ref wrapperDisposed.isValid);
			wrapperDisposed.categoryInitialized = AllocateOutline (nextWrapper, ref wrapperDisposed.isValid);
			wrapperDisposed.parentNames = AllocateOutline (nextWrapper, ref wrapperDisposed.isValid);
			wrapperDisposed.childFont = AllocateOutline (nextWrapper, ref wrapperDisposed.isValid);
			wrapperDisposed.variableLength = AllocateOutline (nextWrapper, ref wrapperDisposed.isValid);

			return wrapperDisposed;
		}
	}
}
