/*
 * Handles option codes for the ResourceHelperAspectDesigner in the container's rx field. One code
 * sets its bitmap layout, and the matching ReduceAspect code reads that layout back. SplitBookmark
 * writes the layout to a stream as formatted text when a container setting is on. Every other
 * code, and every SplitBookmark call after its own output, goes to the designer returned by
 * helper.addressSet() when there is one, else to the base class, so designers can be chained.
 */
namespace MivaFen.Inspector
{
	internal class DeviceConverterAspectDesigner : XmlFileAttributeAspectDesigner
	{
		public DeviceConverterAspectDesigner() : base()
		{
		}

		public override bool Publish(EmulatorProviderAspectDesigner firstContainer, NetworkEventArgsAspectDesigner activeAddress, ViewCollectionAspectDesigner[] userDataDisposed)
		{
			ResourceHelperAspectDesigner helper = firstContainer.rx as ResourceHelperAspectDesigner;

			if ((int)activeAddress == PaneScopeAspectDesigner.HideSolution(2914837))
			{
				// The incoming value is converted and cast to a BitmapLayoutAspectDesigner before
				// it is handed to the helper.
				helper.currentNode((BitmapLayoutAspectDesigner)userDataDisposed[PaneScopeAspectDesigner.HideSolution(2914841)].HideSolution());
				firstContainer.log(PaneScopeAspectDesigner.HideSolution(2914845));
				// OR-ing a bit into rq keeps every flag already set there and adds this one.
				firstContainer.rq = (SymbolTreeAspectDesigner)((int)firstContainer.rq | PaneScopeAspectDesigner.HideSolution(2914849));
				return PaneScopeAspectDesigner.HideSolution(2914853) != 0;
			}

			// A non-null designer from the helper takes over unknown codes, so the base class only
			// sees codes that nothing further down the chain handled.
			XmlFileAttributeAspectDesigner designer = helper.addressSet();
			if (designer != null) return designer.Publish(firstContainer, activeAddress, userDataDisposed);
			return base.Publish(firstContainer, activeAddress, userDataDisposed);
		}

		public override ViewCollectionAspectDesigner[] ReduceAspect(EmulatorProviderAspectDesigner firstContainer, NetworkEventArgsAspectDesigner activeAddress)
		{
			ResourceHelperAspectDesigner helper = firstContainer.rx as ResourceHelperAspectDesigner;

			if ((int)activeAddress == PaneScopeAspectDesigner.HideSolution(2914857))
			{
				ViewCollectionAspectDesigner[] smallArray15 = new ViewCollectionAspectDesigner[PaneScopeAspectDesigner.HideSolution(2914861)];
				// The ref local makes BuildDomain act on the array slot itself, so the result
				// stays in the returned array even if the element type is a value type.
				ref ViewCollectionAspectDesigner firstValue = ref smallArray15[PaneScopeAspectDesigner.HideSolution(2914865)];
				firstValue.BuildDomain((object)helper.userDataDisposed());
				return smallArray15;
			}

			XmlFileAttributeAspectDesigner designer = helper.addressSet();
			if (designer != null) return designer.ReduceAspect(firstContainer, activeAddress);
			return base.ReduceAspect(firstContainer, activeAddress);
		}

		public override void SplitBookmark(EmulatorProviderAspectDesigner firstContainer, System.IO.Stream activeAddress, ActivityListAspectDesigner userDataDisposed)
		{
			ResourceHelperAspectDesigner helper = firstContainer.rx as ResourceHelperAspectDesigner;

			if (firstContainer.variableInstance(PaneScopeAspectDesigner.HideSolution(2914869)))
			{
				EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(767240), new object[PaneScopeAspectDesigner.HideSolution(2914873)]);

				BitmapLayoutAspectDesigner bitmapLayout = helper.userDataDisposed();
				// The layout is made relative to a base constant, so cases 0 to 2 are three
				// consecutive layout values. For example, the base plus 1 picks the second text.
				// Any layout outside that range writes no extra line.
				switch ((int)bitmapLayout - PaneScopeAspectDesigner.HideSolution(2914877))
				{
					case 0:
						EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(767267), new object[PaneScopeAspectDesigner.HideSolution(2914881)]); break;
					case 1:
						EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(767278), new object[PaneScopeAspectDesigner.HideSolution(2914885)]); break;
					case 2:
						EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(767327), new object[PaneScopeAspectDesigner.HideSolution(2914889)]); break;
				}

				// The layout is placed in two argument slots, so the format string can print it
				// twice.
				object[] formatArgs = new object[PaneScopeAspectDesigner.HideSolution(2914893)];
				formatArgs[PaneScopeAspectDesigner.HideSolution(2914897)] = bitmapLayout;
				formatArgs[PaneScopeAspectDesigner.HideSolution(2914901)] = bitmapLayout;
				EmulatorProviderAspectDesigner.lastColor(activeAddress, ImageOptionsAspectDesigner.BuildDomain(753672), formatArgs);
			}

			// Runs after the optional text, so chained designers append their own output after it.
			XmlFileAttributeAspectDesigner designer = helper.addressSet();
			if (designer != null) designer.SplitBookmark(firstContainer, activeAddress, userDataDisposed);
			else base.SplitBookmark(firstContainer, activeAddress, userDataDisposed);
		}
	}
}
