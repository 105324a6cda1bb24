/*
 * Connects the ServerContext in nodeEnabled to the buffered stream in tt, moving bytes between
 * callers' arrays and tt.rz. BeginOut and BeginIn point nodeEnabled at tt.rz and set it up through
 * firstContainer or timer. TransferOut and TransferIn run it over a caller's array, passing full
 * spans of tt.rz on through tt.LoadAspect. FlushOut drains what is left, and RestartOut and
 * RestartIn set nodeEnabled up again. Flag bits in generatorHeader record which side has been set
 * up, so EndStreams and the Restart methods know whether generatorCache or addressSet must be
 * called first.
 */
namespace MivaFen.Inspector
{
	internal class ToolbarCollectionAspectDesigner : ResourceHelperAspectDesigner
	{
		public const int propStoreHeader = 1, wrapperToken = 2;

		/// <summary>
		/// Value handed to nodeEnabled.timer by BeginIn and RestartIn.
		/// BuilderQueueAspectDesigner.Publish sets it, and addressList resets it.
		/// </summary>
		public int logPosition;
		/// <summary>
		/// Bit flags that RestartOut and RestartIn set after they succeed. EndStreams and the
		/// Restart methods test these bits to end the matching side before resetting the field.
		/// </summary>
		public int generatorHeader;

		/// <summary>
		/// Option handler created once in the constructor and registered on each addressList call.
		/// </summary>
		private XmlFileAttributeAspectDesigner nextNames;
		public ServerContext nodeEnabled = new ServerContext();

		/// <summary>
		/// Table of stream descriptors built once in the static constructor and passed, with its
		/// length, to tt.ToggleView in addressList.
		/// </summary>
		private static readonly PartitionLayoutAspectDesigner[] session;
		static ToolbarCollectionAspectDesigner()
		{
			PartitionLayoutAspectDesigner[] reactMapper = new PartitionLayoutAspectDesigner[PaneScopeAspectDesigner.HideSolution(2915177)];

			reactMapper[PaneScopeAspectDesigner.HideSolution(2915181)] = new PartitionLayoutAspectDesigner((NetworkEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2915185), (short)PaneScopeAspectDesigner.HideSolution(2915189), (short)PaneScopeAspectDesigner.HideSolution(2915193), (AssemblyOptionsAspectDesigner)(short)PaneScopeAspectDesigner.HideSolution(2915197), (short)PaneScopeAspectDesigner.HideSolution(2915201), PaneScopeAspectDesigner.HideSolution(2915205) != 0, PaneScopeAspectDesigner.HideSolution(2915209) != 0, string.Empty);

			session = reactMapper;
		}

		public ToolbarCollectionAspectDesigner(EmulatorProviderAspectDesigner firstContainer, PackageTreeAspectDesigner activeAddress, string userDataDisposed)
			: base(firstContainer, activeAddress, userDataDisposed)
		{
			this.nextNames = new BuilderQueueAspectDesigner();
		}

		/// <summary>
		/// Registers the descriptor table and resets logPosition and generatorHeader before
		/// registering nextNames. Any logPosition stored before this call is lost.
		/// </summary>
		public override bool addressList()
		{
			this.tt.ToggleView(session, session.Length);
			this.logPosition = PaneScopeAspectDesigner.HideSolution(2914905);
			this.generatorHeader = PaneScopeAspectDesigner.HideSolution(2914909);
			firstContainer(this.nextNames);
			return PaneScopeAspectDesigner.HideSolution(2914913) != 0;
		}

		public override bool currentNode
		{
			get
			{
				return PaneScopeAspectDesigner.HideSolution(2914917) != 0;
			}
		}

		public override bool addressSet
		{
			get
			{
				return PaneScopeAspectDesigner.HideSolution(2914921) != 0;
			}
		}

		public override bool outputPosition(short firstContainer)
		{
			return this.BeginOut(firstContainer);
		}

		public override bool versionMap(short firstContainer)
		{
			return this.BeginIn(firstContainer);
		}

		public override bool idCollection()
		{
			return this.FlushOut();
		}

		public override void messageList()
		{
			this.EndStreams();
		}

		public override bool rootUserData()
		{
			return this.RestartOut();
		}

		public override bool timerID(byte[] firstContainer, int activeAddress, int userDataDisposed, short currentNode)
		{
			return this.TransferIn(firstContainer, activeAddress, userDataDisposed, currentNode);
		}

		public override bool lockDisposed(byte[] firstContainer, int activeAddress, int userDataDisposed, short currentNode)
		{
			return this.TransferIn(firstContainer, activeAddress, userDataDisposed, currentNode);
		}

		public override bool generatorCollection(byte[] firstContainer, int activeAddress, int userDataDisposed, short currentNode)
		{
			return this.TransferIn(firstContainer, activeAddress, userDataDisposed, currentNode);
		}

		public override bool containerHandle()
		{
			return this.RestartIn();
		}

		public override bool currentLog(byte[] firstContainer, int activeAddress, int userDataDisposed, short currentNode)
		{
			return this.TransferOut(firstContainer, activeAddress, userDataDisposed, currentNode);
		}

		public override bool cancelCache(byte[] firstContainer, int activeAddress, int userDataDisposed, short currentNode)
		{
			return this.TransferOut(firstContainer, activeAddress, userDataDisposed, currentNode);
		}

		public override bool currentFont(byte[] firstContainer, int activeAddress, int userDataDisposed, short currentNode)
		{
			return this.TransferOut(firstContainer, activeAddress, userDataDisposed, currentNode);
		}

		/// <summary>
		/// Calls the base activeAddress first, then ends at most one side of nodeEnabled. The early
		/// return means the second flag is not checked when the first flag was set, and both
		/// branches overwrite generatorHeader.
		/// </summary>
		private void EndStreams()
		{
			activeAddress();

			if ((this.generatorHeader & PaneScopeAspectDesigner.HideSolution(2914925)) != 0)
			{
				this.nodeEnabled.generatorCache();
				this.generatorHeader = PaneScopeAspectDesigner.HideSolution(2914929);
				return;
			}
			
			if ((this.generatorHeader & PaneScopeAspectDesigner.HideSolution(2914933)) != 0)
			{
				this.nodeEnabled.addressSet();
				this.generatorHeader = PaneScopeAspectDesigner.HideSolution(2914937);
			}
		}

		/// <summary>
		/// Points nodeEnabled's colorSet, queryMap and lastTimer triple at the caller's array and
		/// calls currentNode until lastTimer falls to the loop limit or a stop code appears. The
		/// result code picks one of three paths: stop, report and retry, or fail.
		/// </summary>
		private bool TransferIn(byte[] buffer, int offset, int count, short mode)
		{
			this.nodeEnabled.colorSet = buffer;
			this.nodeEnabled.queryMap = offset;
			this.nodeEnabled.lastTimer = count;

			do
			{
				int alreadyReadObjectStreamNumber = this.nodeEnabled.currentNode(PaneScopeAspectDesigner.HideSolution(2914941));
				if (alreadyReadObjectStreamNumber == PaneScopeAspectDesigner.HideSolution(2914945))
				{
					break;
				}
				else
				{
					// This code is reported with tt.rt. If queryHeader then returns 0, the loop
					// carries on, and any other result fails the call.
					if (alreadyReadObjectStreamNumber == PaneScopeAspectDesigner.HideSolution(2914949))
					{
						object[] messageArgs = new object[PaneScopeAspectDesigner.HideSolution(2914953)];
						messageArgs[PaneScopeAspectDesigner.HideSolution(2914957)] = this.tt.ro;
						messageArgs[PaneScopeAspectDesigner.HideSolution(2914961)] = (object)this.tt.rt;
						messageArgs[PaneScopeAspectDesigner.HideSolution(2914965)] = this.nodeEnabled.reasonInstance;
						EmulatorProviderAspectDesigner.BatchBuildSymbol(this.tt, this.tt.sd, ImageOptionsAspectDesigner.BuildDomain(767378), ImageOptionsAspectDesigner.BuildDomain(767397), messageArgs);
						if (this.nodeEnabled.queryHeader() == 0) continue;
						return PaneScopeAspectDesigner.HideSolution(2914969) != 0;
					}
					else if (alreadyReadObjectStreamNumber != 0)
					{
						object[] messageArgs = new object[PaneScopeAspectDesigner.HideSolution(2914973)];
						messageArgs[PaneScopeAspectDesigner.HideSolution(2914977)] = this.tt.ro;
						messageArgs[PaneScopeAspectDesigner.HideSolution(2914981)] = this.nodeEnabled.reasonInstance;
						EmulatorProviderAspectDesigner.BatchBuildSymbol(this.tt, this.tt.sd, ImageOptionsAspectDesigner.BuildDomain(767378), ImageOptionsAspectDesigner.BuildDomain(767478), messageArgs);
						return PaneScopeAspectDesigner.HideSolution(2914985) != 0;
					}
				}
			}
			while (this.nodeEnabled.lastTimer > PaneScopeAspectDesigner.HideSolution(2914989));

			// A stop code that ends the loop early leaves part of the request unfilled. That
			// remainder is reported with its size, and the call fails.
			if (this.nodeEnabled.lastTimer != 0)
			{
				object[] messageArgs = new object[PaneScopeAspectDesigner.HideSolution(2914993)];
				messageArgs[PaneScopeAspectDesigner.HideSolution(2914997)] = this.tt.ro;
				messageArgs[PaneScopeAspectDesigner.HideSolution(2915001)] = (object)this.tt.rt;
				messageArgs[PaneScopeAspectDesigner.HideSolution(2915005)] = (object)this.nodeEnabled.lastTimer;
				EmulatorProviderAspectDesigner.BatchBuildSymbol(this.tt, this.tt.sd, ImageOptionsAspectDesigner.BuildDomain(767378), ImageOptionsAspectDesigner.BuildDomain(767519), messageArgs);
				return PaneScopeAspectDesigner.HideSolution(2915009) != 0;
			}

			return PaneScopeAspectDesigner.HideSolution(2915013) != 0;
		}

		/// <summary>
		/// Points nodeEnabled's nameSet, outputLength and colorMap triple at the caller's array and
		/// calls previousContainer until colorMap falls to the loop limit. Any nonzero result is
		/// reported and fails the call.
		/// </summary>
		private bool TransferOut(byte[] buffer, int offset, int count, short mode)
		{
			this.nodeEnabled.nameSet = buffer;
			this.nodeEnabled.outputLength = offset;
			this.nodeEnabled.colorMap = count;

			do
			{
				if (this.nodeEnabled.previousContainer(PaneScopeAspectDesigner.HideSolution(2915017)) != 0)
				{
					object[] messageArgs = new object[PaneScopeAspectDesigner.HideSolution(2915021)];
					messageArgs[PaneScopeAspectDesigner.HideSolution(2915025)] = this.tt.ro;
					messageArgs[PaneScopeAspectDesigner.HideSolution(2915029)] = this.nodeEnabled.reasonInstance;
					EmulatorProviderAspectDesigner.BatchBuildSymbol(this.tt, this.tt.sd, ImageOptionsAspectDesigner.BuildDomain(767628), ImageOptionsAspectDesigner.BuildDomain(767647), messageArgs);
					return PaneScopeAspectDesigner.HideSolution(2915033) != 0;
				}
				else if (this.nodeEnabled.lastTimer == 0)
				{
					// Once lastTimer reaches 0, all sa bytes of tt.rz have been handed out.
					// Marking sc as full lets LoadAspect take the whole span, and the triple is
					// then reset to the whole of tt.rz.
					this.tt.sc = this.tt.sa;

					bool hasMoreData = this.tt.LoadAspect();

					this.nodeEnabled.colorSet = this.tt.rz;
					this.nodeEnabled.queryMap = PaneScopeAspectDesigner.HideSolution(2915037);
					this.nodeEnabled.lastTimer = this.tt.sa;
				}
			}
			while (this.nodeEnabled.colorMap > PaneScopeAspectDesigner.HideSolution(2915041));
			return PaneScopeAspectDesigner.HideSolution(2915045) != 0;
		}

		/// <summary>
		/// Sets colorMap to a fixed value, then calls previousContainer repeatedly, passing each
		/// partly filled tt.rz to LoadAspect, until it returns the end code.
		/// </summary>
		private bool FlushOut()
		{
			this.nodeEnabled.colorMap = PaneScopeAspectDesigner.HideSolution(2915049);
			int alreadyReadObjectStreamNumber;

			do
			{
				alreadyReadObjectStreamNumber = this.nodeEnabled.previousContainer(PaneScopeAspectDesigner.HideSolution(2915053));
				// The unsigned compare accepts 0 up to the constant and sends any negative code to
				// the error branch. For example, -1 becomes 4294967295, which is above the limit.
				if ((uint)alreadyReadObjectStreamNumber <= (uint)PaneScopeAspectDesigner.HideSolution(2915057))
				{
					if (this.nodeEnabled.lastTimer != this.tt.sa)
					{
						// Only the used part is passed on. With sa 4096 and lastTimer 1000 left,
						// sc becomes 3096 before LoadAspect.
						this.tt.sc = this.tt.sa - this.nodeEnabled.lastTimer;

						bool hasMoreData = this.tt.LoadAspect();

						this.nodeEnabled.colorSet = this.tt.rz;
						this.nodeEnabled.queryMap = PaneScopeAspectDesigner.HideSolution(2915061);
						this.nodeEnabled.lastTimer = this.tt.sa;
					}
				}
				else
				{
					object[] messageArgs = new object[PaneScopeAspectDesigner.HideSolution(2915065)];
					messageArgs[PaneScopeAspectDesigner.HideSolution(2915069)] = this.tt.ro;
					messageArgs[PaneScopeAspectDesigner.HideSolution(2915073)] = this.nodeEnabled.reasonInstance;
					EmulatorProviderAspectDesigner.BatchBuildSymbol(this.tt, this.tt.sd, ImageOptionsAspectDesigner.BuildDomain(767694), ImageOptionsAspectDesigner.BuildDomain(767478), messageArgs);
					return PaneScopeAspectDesigner.HideSolution(2915077) != 0;
				}
			}
			while (alreadyReadObjectStreamNumber != PaneScopeAspectDesigner.HideSolution(2915081));
			return PaneScopeAspectDesigner.HideSolution(2915085) != 0;
		}

		/// <summary>
		/// Calls userDataToken when the flag bit is clear, then sets nodeEnabled up with tt.rz as
		/// input and tt.sc as its length. It succeeds only when firstContainer returns the expected
		/// code.
		/// </summary>
		private bool BeginOut(short mode)
		{
			if ((this.generatorHeader & PaneScopeAspectDesigner.HideSolution(2915089)) == 0)
			{
				bool hasData = userDataToken();
			}
			
			this.nodeEnabled.nameSet = this.tt.rz;
			this.nodeEnabled.outputLength = PaneScopeAspectDesigner.HideSolution(2915093);
			this.nodeEnabled.colorMap = this.tt.sc;
			return this.nodeEnabled.firstContainer() == PaneScopeAspectDesigner.HideSolution(2915097);
		}

		/// <summary>
		/// Calls reasonSet when generatorHeader differs from the constant, then points
		/// nodeEnabled's triple at the whole of tt.rz and sets it up with logPosition.
		/// </summary>
		private bool BeginIn(short mode)
		{
			if (this.generatorHeader != PaneScopeAspectDesigner.HideSolution(2915101)) reasonSet();

			this.nodeEnabled.colorSet = this.tt.rz;
			this.nodeEnabled.queryMap = PaneScopeAspectDesigner.HideSolution(2915105);
			this.nodeEnabled.lastTimer = this.tt.sa;
			return this.nodeEnabled.timer(this.logPosition) == PaneScopeAspectDesigner.HideSolution(2915109);
		}

		/// <summary>
		/// Ends an active side with generatorCache before calling firstContainer again. Without
		/// that, the side would be set up a second time. A nonzero result is reported and leaves
		/// the flag clear.
		/// </summary>
		private bool RestartOut()
		{
			if ((this.generatorHeader & PaneScopeAspectDesigner.HideSolution(2915113)) != 0)
			{
				this.nodeEnabled.generatorCache();
				this.generatorHeader = PaneScopeAspectDesigner.HideSolution(2915117);
			}

			if (this.nodeEnabled.firstContainer() != 0)
			{
				object[] messageArgs = new object[PaneScopeAspectDesigner.HideSolution(2915121)];
				messageArgs[PaneScopeAspectDesigner.HideSolution(2915125)] = this.tt.ro;
				messageArgs[PaneScopeAspectDesigner.HideSolution(2915129)] = this.nodeEnabled.reasonInstance;
				EmulatorProviderAspectDesigner.BatchBuildSymbol(this.tt, this.tt.sd, ImageOptionsAspectDesigner.BuildDomain(767721), ImageOptionsAspectDesigner.BuildDomain(767750), messageArgs);
				return PaneScopeAspectDesigner.HideSolution(2915133) != 0;
			}

			// The flag is set only after a successful firstContainer, so EndStreams ends only a
			// side that is really set up.
			this.generatorHeader |= PaneScopeAspectDesigner.HideSolution(2915137);
			return PaneScopeAspectDesigner.HideSolution(2915141) != 0;
		}

		/// <summary>
		/// Does the same as RestartOut for the other side: addressSet ends it, timer sets it up
		/// again with logPosition, and the flag is set on success.
		/// </summary>
		private bool RestartIn()
		{
			if ((this.generatorHeader & PaneScopeAspectDesigner.HideSolution(2915145)) != 0)
			{
				this.nodeEnabled.addressSet();
				this.generatorHeader = PaneScopeAspectDesigner.HideSolution(2915149);
			}

			if (this.nodeEnabled.timer(this.logPosition) != 0)
			{
				object[] messageArgs = new object[PaneScopeAspectDesigner.HideSolution(2915153)];
				messageArgs[PaneScopeAspectDesigner.HideSolution(2915157)] = this.tt.ro;
				messageArgs[PaneScopeAspectDesigner.HideSolution(2915161)] = this.nodeEnabled.reasonInstance;
				EmulatorProviderAspectDesigner.BatchBuildSymbol(this.tt, this.tt.sd, ImageOptionsAspectDesigner.BuildDomain(767767), ImageOptionsAspectDesigner.BuildDomain(767750), messageArgs);
				return PaneScopeAspectDesigner.HideSolution(2915165) != 0; 
			}

			this.generatorHeader |= PaneScopeAspectDesigner.HideSolution(2915169);
			return PaneScopeAspectDesigner.HideSolution(2915173) != 0;
		}
	}
}
