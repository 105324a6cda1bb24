/*
 * Parses a list of sub-records of kind handlerLength using the same nine-way table as Activity.
 * Kind 9 is the wrapper, and its inner type arrives through bipType. Like FunctionList, it relies
 * on InsertDomain for wrapperSet and handlerLength and seeks to each offset from the record start.
 * Unlike FunctionList, it offers only PublishQueue, and its UncheckDrive is always false.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class MethodService : StubDesigner
	{
		private OptionsSerializer[] keywordsInstance;

		internal MethodService() : base()
		{
		}

		internal OptionsSerializer[] SelectPath { get { return keywordsInstance; } }

		internal static MethodService ClearSymbol(Stream activeOptions, int parentFilter, SelectionInfo messageCount)
		{
			long position = activeOptions.Position;
			MethodService result = new MethodService();
			// A positive declared length that would end beyond the stream marks the object invalid
			// before any sub-record is read.
			if (parentFilter > 0) result.IsValid = position + parentFilter <= activeOptions.Length;

			InsertDomain(result, activeOptions);

			ushort bipType = 0;
			result.keywordsInstance = new OptionsSerializer[result.wrapperSet.Length];
			for (int i = 0; i < result.wrapperSet.Length; i++)
			{
				activeOptions.Seek(position + result.wrapperSet[i], SeekOrigin.Begin);
				switch (result.handlerLength)
				{
					case 1:
						result.keywordsInstance[i] = ProjectQueue.ClearSymbol(activeOptions);
						break;
					case 2:
						result.keywordsInstance[i] = ClientEventArgs.ClearSymbol(activeOptions);
						break;
					case 3:
						result.keywordsInstance[i] = Stub.ClearSymbol(activeOptions);
						break;
					case 4:
						result.keywordsInstance[i] = QueueProvider.ClearSymbol(activeOptions);
						break;
					case 5:
						result.keywordsInstance[i] = SolutionStream.ClearSymbol(activeOptions);
						break;
					case 6:
						result.keywordsInstance[i] = ContextManager.ClearSymbol(activeOptions);
						break;
					case 7:
						result.keywordsInstance[i] = ConfigEventArgs.ClearSymbol(activeOptions, null);
						break;
					case 8:
						result.keywordsInstance[i] = OutlineContext.ClearSymbol(activeOptions, null);
						break;
					case 9:
						// Activity jumps to the wrapped record and reports its type through
						// bipType, and that type then becomes this sub-record's Increase.
						result.keywordsInstance[i] = Activity.ClearSymbol(activeOptions, messageCount, out bipType);
						break;
				}

				result.keywordsInstance[i].Increase = result.handlerLength == 9 ? bipType : result.handlerLength;
			}

			return result;
		}

		internal override bool UncheckDrive()
		{
			return false;
		}

		internal override bool PublishQueue(int activeOptions)
		{
			bool found = false;
			for (int i = 0; i < keywordsInstance.Length; i++)
			{
				found = keywordsInstance[i].PublishQueue(activeOptions);
				// The result is true as soon as any sub-record reports true; it is false for an
				// empty list.
				if (found) break;
			}
			return found;
		}

		public override string ToString()
		{
			return TreeNodeService.ClearVector(0x2007d);
		}
	}
}
