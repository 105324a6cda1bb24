/*
 * A ContextSite that keeps a rotation angle, a status string and a link to another ContextSite,
 * mostly as entries in its ViewOptions. The rotation is clamped to the range 0 to 360 on both read
 * and write. QuoteLine writes these values as the XML attributes Rotation, Status and Link, and
 * JoinRegistry reads them back after the base class has handled its own attributes.
 */
using System;
using System.Xml;

namespace MivaFen.Inspector
{
	public class ActivityToken : ContextSite
	{
		/// <summary>
		/// Stores a value built from the current time and sets the status to the runtime type name,
		/// so each subclass gets its own class name as the default status.
		/// </summary>
		protected ActivityToken()
		{
			this.ViewOptions[SolutionEventArgs.idToken] = new ControlConverter(TemplateTable.DetachControl(DateTime.Now));
			ShowServer = GetType().Name;
		}

		internal ActivityToken(QueueType nestedRow) : base(nestedRow, true)
		{
		}

		public virtual double ReduceDockingPane
		{
			get
			{
				// Out-of-range stored values are clamped rather than rejected: 400 reads as 360
				// and -5 reads as 0.
				double result = this.ViewOptions.ProcessMemory(ImageOptionsAspectDesigner.BuildDomain(23039), 0);
				if (result > 360)
				{
					result = 360;
				}
				if (result < 0)
				{
					result = 0;
				}
				return result;
			}
			set
			{
				// Unchanged assignments skip both the store and DisableProject(true); other values
				// are clamped the same way, so 720 is stored as 360.
				if (ReduceDockingPane != value)
				{
					if (value > 360)
					{
						value = 360;
					}
					if (value < 0)
					{
						value = 0;
					}
					this.ViewOptions[SolutionEventArgs.keywordsInstance] = new ConnectionLayout(value);
					DisableProject(true);
				}
			}
		}
		public string DeleteControl
		{
			get
			{
				return this.ViewOptions.PrintResource(ImageOptionsAspectDesigner.BuildDomain(30033), "");
			}
			set
			{
				if (value != DeleteControl)
				{
					this.ViewOptions[SolutionEventArgs.versionInitialized] = new ControlConverter(value);
				}
			}
		}
		public string ShowServer
		{
			get
			{
				return this.ViewOptions.PrintResource(ImageOptionsAspectDesigner.BuildDomain(504383), "");
			}
			set
			{
				if (value != ShowServer)
				{
					this.ViewOptions[SolutionEventArgs.lastGenerator] = new ControlConverter(value);
				}
			}
		}

		private ContextSite managerPosition;
		public ContextSite DisconnectFile
		{
			get
			{
				return this.managerPosition;
			}
			set
			{
				if (value != DisconnectFile)
				{
					this.managerPosition = value;
					// Clearing the link removes both linked entries, while setting it points
					// nextFont at the target's ViewOptions. variableHandle and timerHandle are
					// filled only when absent, so values already set survive a relink.
					if (managerPosition == null)
					{
						this.ViewOptions[SolutionEventArgs.nextFont] = null;
						this.ViewOptions[SolutionEventArgs.variableHandle] = null;
					}
					else
					{
						this.ViewOptions[SolutionEventArgs.nextFont] = value.ViewOptions;
						this.PrintLine = true;
						if (this.ViewOptions[SolutionEventArgs.variableHandle] == null)
						{
							this.ViewOptions[SolutionEventArgs.variableHandle] = SolutionEventArgs.nodeCount;
						}
						if (this.ViewOptions[SolutionEventArgs.timerHandle] == null)
						{
							this.ViewOptions[SolutionEventArgs.timerHandle] = managerPosition.ViewOptions[SolutionEventArgs.timerHandle];
						}
					}
				}
			}
		}

		protected override void QuoteLine(XmlWriter nestedRow)
		{
			base.QuoteLine(nestedRow);			

			// Invariant culture keeps the decimal separator a period in every locale, matching the
			// parse in JoinRegistry.
			if (ReduceDockingPane != 0)
			{
				nestedRow.WriteAttributeString("Rotation", String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", ReduceDockingPane));
			}
			if (!String.IsNullOrEmpty(ShowServer))
			{
				nestedRow.WriteAttributeString("Status", ShowServer);
			}
			if (DisconnectFile != null)
			{
				nestedRow.WriteAttributeString("Link", DisconnectFile.RebuildDirectory);
			}
		}
		internal override void JoinRegistry(global::MivaFen.Core.Xml.XmlNode nestedRow, global::MivaFen.Core.Xml.XmlNameCache datetimeFormat)
		{
			base.JoinRegistry(nestedRow, datetimeFormat);
			string reconnector;
			if (nestedRow.Attributes.TryGetValue(datetimeFormat.GetName("Rotation"), out reconnector))
			{
				double result;
				// An unparseable Rotation is ignored and the current value stays; a parsed value
				// goes through the setter, so it is clamped.
				if (Double.TryParse(reconnector, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result))
				{
					ReduceDockingPane = result;
				}
			}
			string handler;
			if (nestedRow.Attributes.TryGetValue(datetimeFormat.GetName("Status"), out handler))
			{
				ShowServer = handler;
			}

			string transformationPlayer;
			if (nestedRow.Attributes.TryGetValue(datetimeFormat.GetName("Link"), out transformationPlayer))
			{
				// Only the raw link text is kept here; DisconnectFile itself is not set.
				this.ViewOptions["Link.Reset"] = new ControlConverter(transformationPlayer);
			}
		}
	}
}
