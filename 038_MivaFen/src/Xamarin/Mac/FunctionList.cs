/*
 * Parses a list of sub-records of one kind, given by handlerLength, and runs them in order over
 * ids. InsertDomain is called first because the loop reads wrapperSet and handlerLength from the
 * result. Each wrapperSet value is an offset from the start position. Kind 7 wraps another kind,
 * and StoreContext reports the inner kind through bipType. ResolveStub and FindToolbox chain the
 * sub-records, so each one consumes the previous one's output.
 */
using System;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class FunctionList : StubDesigner
	{
		private OptionsSerializer[] keywordsInstance;

		internal FunctionList() : base()
		{	
		}

		internal OptionsSerializer[] SelectPath { get { return this.keywordsInstance; } set { this.keywordsInstance = value; } }

		internal static FunctionList ClearSymbol(
			Stream activeOptions,
			int parentFilter,
			ComponentService messageCount
			)
		{
			long position = activeOptions.Position;
			FunctionList result = new FunctionList();
			// A positive declared length marks the object invalid when it would run past the
			// stream end. For example, start 900 plus length 200 exceeds a 1000-byte stream.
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
						result.keywordsInstance[i] = AspectSet.ClearSymbol(activeOptions);
						break;
					case 2:
						result.keywordsInstance[i] = SolutionTable.ClearSymbol(activeOptions);
						break;
					case 3:
						result.keywordsInstance[i] = MethodToken.ClearSymbol(activeOptions);
						break;
					case 4:
						result.keywordsInstance[i] = AssistantAttribute.ClearSymbol(activeOptions);
						break;
					case 5:
						result.keywordsInstance[i] = ConfigEventArgs.ClearSymbol(activeOptions, messageCount);
						break;
					case 6:
						result.keywordsInstance[i] = OutlineContext.ClearSymbol(activeOptions, messageCount);
						break;
					case 7:
						result.keywordsInstance[i] = StoreContext.ClearSymbol(activeOptions, messageCount, out bipType);
						break;
					case 8:
						throw new NotSupportedException();
				}

				// Increase holds the effective kind: the inner kind from bipType for kind 7,
				// otherwise handlerLength itself. UncheckDrive reads it back.
				result.keywordsInstance[i].Increase = result.handlerLength == 7 ? bipType : result.handlerLength;
			}

			return result;
		}


		internal override bool UncheckDrive()
		{
			// The result is true for kind 8 directly, or for kind 7 when the first sub-record's
			// inner kind is 8. An empty kind-7 list gives false.
			if (this.handlerLength == 7)
			{
				return this.keywordsInstance.Length > 0 && this.keywordsInstance[0].Increase == 8;
			}
			else
			{
				return this.handlerLength == 8;
			}
		}

		internal override bool PublishQueue(int activeOptions)
		{
			bool found = false;
			for (int i = 0; i < keywordsInstance.Length; i++)
			{
				// The loop stops at the first sub-record that reports true, and an empty list
				// gives false.
				found = keywordsInstance[i].PublishQueue(activeOptions);
				if (found) break;
			}
			return found;
		}

		internal int ResolveStub(int activeOptions)
		{
			int gid = activeOptions;
			for (int i = 0; i < keywordsInstance.Length; i++)
			{
				// Each sub-record sees the id produced by the one before it, so order matters. For
				// example, a delta of +2 followed by a delta of +3 maps 10 to 15.
				gid = keywordsInstance[i].ResolveStub(gid);
			}

			return gid;
		}

		internal ushort[] FindToolbox(ushort[] activeOptions)
		{
			ushort[] list = activeOptions;
			for (int i = 0; i < keywordsInstance.Length; i++)
			{
				// The array is passed through each sub-record in turn. AspectSet rewrites it in
				// place, while ResourceService returns a new array whose length may differ.
				list = keywordsInstance[i].FindToolbox(list);
			}
			return list;
		}

		public override string ToString()
		{
			string data = TreeNodeService.ClearVector(0x2007d);
			switch (handlerLength)
			{
				case 1:
					data = TreeNodeService.ClearVector(0x200a4);
					break;
				case 2:
					data = TreeNodeService.ClearVector(0x200b1);
					break;
				case 3:
					data = TreeNodeService.ClearVector(0x200c2);
					break;
				case 4:
					data = TreeNodeService.ClearVector(0x200d5);
					break;
				case 5:
					data = TreeNodeService.ClearVector(0x200e6);
					break;
				case 6:
					data = TreeNodeService.ClearVector(0x200f5);
					break;
				case 7:
					data = TreeNodeService.ClearVector(0x20114);
					break;
				case 8:
					data = TreeNodeService.ClearVector(0x2013f);
					break;
			}

			return data;
		}
	}
}
