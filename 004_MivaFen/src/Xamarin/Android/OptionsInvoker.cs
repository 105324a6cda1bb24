/*
 * Reads a ushort selector from the stream and hands the rest of the parsing to one of two
 * factories: 1 goes to ConditionTable.SearchActivator and 2 to OutlineStream.RemoveQueue. Any
 * other value yields null, so callers must check the result.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class OptionsInvoker: OtfTable
	{
		protected ushort valuesCollection;

		public OptionsInvoker()
		{

		}

		internal ushort SortDialog
		{
			get { return valuesCollection; }
			set { valuesCollection = value; }
		}

		internal static OptionsInvoker CleanQueue(Stream currentWindow)
		{
			bool nativeAction = true;

			OptionsInvoker handlerNamespace = null;
			ushort filterView = SelectSolution(currentWindow, ref nativeAction);

			switch (filterView)
			{
				case 1:
					handlerNamespace = ConditionTable.SearchActivator(currentWindow);
					break;
				case 2:
					handlerNamespace = OutlineStream.RemoveQueue(currentWindow);
					break;
				default:
					nativeAction = false;
					break;
			}

			return handlerNamespace;
		}

		/// <summary>
		/// The base result is -1 for any input.
		/// </summary>
		internal virtual int SelectClient(int currentWindow)
		{
			return -1;
		}
	}
}
