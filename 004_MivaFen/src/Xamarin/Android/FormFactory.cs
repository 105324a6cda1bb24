/*
 * Parses a table of condition subtables from a stream. The table holds a ushort count, then that
 * many ushort offsets taken from where the table starts, then one ConditionTable per offset.
 * DeleteTreeNode builds the object, and the properties expose the parsed results.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class FormFactory : OtfTable
	{
		internal FormFactory()
		{
		}
		internal ushort SearchProject
		{
			get
			{
				return this.filterDisposed;
			}
			set
			{
				this.filterDisposed = value;
			}
		}
		internal ushort[] ExitImage
		{
			get
			{
				return this.previousOutput;
			}
			set
			{
				this.previousOutput = value;
			}
		}
		internal ConditionTable[] ViewDomain
		{
			get
			{
				return this.currentCategory;
			}
			set
			{
				this.currentCategory = value;
			}
		}
		internal static FormFactory DeleteTreeNode(Stream timerPosition, int parentContainer, PluginDictionary uriCount, OptionsProvider pathToken)
		{
			long num = timerPosition.Position;
			FormFactory formFactory = new FormFactory();
			if (parentContainer > 0)
			{
				// When a length is given, the table is valid only if it fits in the stream: start
				// 100 plus length 40 exceeds a stream length of 130, so it is invalid.
				formFactory.IsValid = (num + (long)parentContainer <= timerPosition.Length);
			}
			formFactory.filterDisposed = CleanDirectory(timerPosition, ref formFactory.isValid);
			formFactory.previousOutput = new ushort[(int)formFactory.SearchProject];
			ClearStore(timerPosition, formFactory.previousOutput, ref formFactory.isValid);
			formFactory.currentCategory = new ConditionTable[(int)formFactory.SearchProject];
			// When both inputs are set, uriCount is used. When both are null, every subtable slot
			// stays null.
			if (uriCount != null)
			{
				for (int i = 0; i < (int)formFactory.SearchProject; i++)
				{
					// Offsets count from the table start: start 100 with offset 12 seeks to 112.
					long position = timerPosition.Seek(num + (long)((ulong)formFactory.previousOutput[i]), SeekOrigin.Begin);
					formFactory.currentCategory[i] = ControlInfo.DeleteTreeNode(timerPosition, 0, uriCount);
				}
			}
			else if (pathToken != null)
			{
				for (int j = 0; j < (int)formFactory.SearchProject; j++)
				{
					timerPosition.Seek(num + (long)((ulong)formFactory.previousOutput[j]), SeekOrigin.Begin);
					formFactory.currentCategory[j] = PackageScope.DeleteTreeNode(timerPosition, 0, pathToken);
				}
			}
			return formFactory;
		}
		private ushort filterDisposed;
		private ushort[] previousOutput;
		private ConditionTable[] currentCategory;
	}
}
