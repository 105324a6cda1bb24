/*
 * Handles one option code for the object in the container's rx field, which must be a
 * ToolbarCollectionAspectDesigner for the cast to give a usable helper. Publish stores an incoming
 * value into that object's logPosition and ReduceAspect hands it back. Any other code goes to the
 * base class. ToolbarCollectionAspectDesigner creates an instance of this class and registers it
 * in addressList.
 */
namespace MivaFen.Inspector
{
	internal class BuilderQueueAspectDesigner : XmlFileAttributeAspectDesigner
	{
		public BuilderQueueAspectDesigner() : base() { }

		public override bool Publish(EmulatorProviderAspectDesigner firstContainer, NetworkEventArgsAspectDesigner activeAddress, ViewCollectionAspectDesigner[] userDataDisposed)
		{
			ToolbarCollectionAspectDesigner helper = firstContainer.rx as ToolbarCollectionAspectDesigner;

			if ((int)activeAddress == PaneScopeAspectDesigner.HideSolution(2915213))
			{
				helper.logPosition = userDataDisposed[PaneScopeAspectDesigner.HideSolution(2915217)].ReduceAspect();
				// The stored value reaches nodeEnabled at once only when this flag bit in
				// generatorHeader is set. Otherwise it stays in logPosition until BeginIn or
				// RestartIn passes it to nodeEnabled.timer.
				if ((helper.generatorHeader & PaneScopeAspectDesigner.HideSolution(2915221)) != 0) if (helper.nodeEnabled.userDataID(helper.logPosition, PaneScopeAspectDesigner.HideSolution(2915225)) != 0)
					{
						object[] messageArgs = new object[PaneScopeAspectDesigner.HideSolution(2915229)];
						messageArgs[PaneScopeAspectDesigner.HideSolution(2915233)] = firstContainer.ro;
						messageArgs[PaneScopeAspectDesigner.HideSolution(2915237)] = helper.nodeEnabled.reasonInstance;
						// A nonzero result from userDataID is reported with the container's ro and
						// nodeEnabled.reasonInstance, and Publish returns the failure constant.
						EmulatorProviderAspectDesigner.BatchBuildSymbol(firstContainer, firstContainer.sd, ImageOptionsAspectDesigner.BuildDomain(767796), ImageOptionsAspectDesigner.BuildDomain(767821), messageArgs);
						return PaneScopeAspectDesigner.HideSolution(2915241) != 0;
					}
				return PaneScopeAspectDesigner.HideSolution(2915245) != 0;
			}

			return base.Publish(firstContainer, activeAddress, userDataDisposed);
		}

		public override ViewCollectionAspectDesigner[] ReduceAspect(EmulatorProviderAspectDesigner firstContainer, NetworkEventArgsAspectDesigner activeAddress)
		{
			ToolbarCollectionAspectDesigner helper = firstContainer.rx as ToolbarCollectionAspectDesigner;

			if ((int)activeAddress == PaneScopeAspectDesigner.HideSolution(2915249))
			{
				ViewCollectionAspectDesigner[] smallArray16 = new ViewCollectionAspectDesigner[PaneScopeAspectDesigner.HideSolution(2915253)];
				// Fills the chosen slot with the current logPosition, so a caller reads back
				// exactly what Publish last stored.
				smallArray16[PaneScopeAspectDesigner.HideSolution(2915257)].BuildDomain((object)helper.logPosition);
				return smallArray16;
			}

			return base.ReduceAspect(firstContainer, activeAddress);
		}
	}
}
