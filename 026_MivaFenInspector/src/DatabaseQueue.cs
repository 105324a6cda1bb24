/*
 * Records how a run of text is classified. The constructor takes a DirectoryScope, a TemplateToken
 * and a string, stores them, and derives a SolutionStream from the token through a fixed lookup.
 * The token and the derived value are exposed through ReplaceComponent and AttachDrive, while the
 * scope and string stay readable as internal fields. The calls in DriveManager build one per run
 * and pass an empty string.
 */
namespace MivaFen.Inspector
{
	class DatabaseQueue
	{
		TemplateToken lineAvailable;
		internal DirectoryScope managerInitialized;
		SolutionStream activeMessage;
		internal string lastPropStore;
		/// <summary>
		/// The parameter names do not match the fields they fill: the DirectoryScope goes into
		/// managerInitialized and the TemplateToken goes into lineAvailable.
		/// </summary>
		internal DatabaseQueue(DirectoryScope lineAvailable,
								TemplateToken managerInitialized,
								string activeMessage)
		{
			this.managerInitialized = lineAvailable;
			this.lineAvailable = managerInitialized;

			int token = (int)managerInitialized;

			// The tests run in order, and the first key whose SaveLine value equals the token
			// wins; a token that matches none falls to the final else default.
			if (token == PaneManagerContextEditor.SaveLine(1402498))
			{
				this.activeMessage = (SolutionStream)PaneManagerContextEditor.SaveLine(1402578);
			}
			else if (token == PaneManagerContextEditor.SaveLine(1402502))
			{
				this.activeMessage = (SolutionStream)PaneManagerContextEditor.SaveLine(1402618);
			}
			else if (token == PaneManagerContextEditor.SaveLine(1402506))
			{
				this.activeMessage = (SolutionStream)PaneManagerContextEditor.SaveLine(1402582);
			}
			else if (token == PaneManagerContextEditor.SaveLine(1402510))
			{
				this.activeMessage = (SolutionStream)PaneManagerContextEditor.SaveLine(1402586);
			}
			else if (token == PaneManagerContextEditor.SaveLine(1402518))
			{
				this.activeMessage = (SolutionStream)PaneManagerContextEditor.SaveLine(1402602);
			}
			else if (token == PaneManagerContextEditor.SaveLine(1402522))
			{
				this.activeMessage = (SolutionStream)PaneManagerContextEditor.SaveLine(1402606);
			}
			else if (token == PaneManagerContextEditor.SaveLine(1402526))
			{
				this.activeMessage = (SolutionStream)PaneManagerContextEditor.SaveLine(1402622);
			}
			else if (token == PaneManagerContextEditor.SaveLine(1402530))
			{
				this.activeMessage = (SolutionStream)PaneManagerContextEditor.SaveLine(1402626);
			}
			else if (token == PaneManagerContextEditor.SaveLine(1402542))
			{
				this.activeMessage = (SolutionStream)PaneManagerContextEditor.SaveLine(1402590);
			}
			else if (token == PaneManagerContextEditor.SaveLine(1402546))
			{
				this.activeMessage = (SolutionStream)PaneManagerContextEditor.SaveLine(1402634);
			}
			else if (token == PaneManagerContextEditor.SaveLine(1402550))
			{
				this.activeMessage = (SolutionStream)PaneManagerContextEditor.SaveLine(1402614);
			}
			else if (token == PaneManagerContextEditor.SaveLine(1402554))
			{
				this.activeMessage = (SolutionStream)PaneManagerContextEditor.SaveLine(1402638);
			}
			else if (token == PaneManagerContextEditor.SaveLine(1402562))
			{
				this.activeMessage = (SolutionStream)PaneManagerContextEditor.SaveLine(1402610);
			}
			else if (token == PaneManagerContextEditor.SaveLine(1402566))
			{
				this.activeMessage = (SolutionStream)PaneManagerContextEditor.SaveLine(1402594);
			}
			else if (token == PaneManagerContextEditor.SaveLine(1402570))
			{
				this.activeMessage = (SolutionStream)PaneManagerContextEditor.SaveLine(1402598);
			}
			else if (token == PaneManagerContextEditor.SaveLine(1402574))
			{
				this.activeMessage = (SolutionStream)PaneManagerContextEditor.SaveLine(1402630);
			}
			else
			{
				this.activeMessage = (SolutionStream)PaneManagerContextEditor.SaveLine(1402642);
			}

			// Inside the constructor the unqualified activeMessage is the string parameter, which
			// shadows the SolutionStream field, so this copies the caller's string rather than the
			// derived value.
			lastPropStore = activeMessage;
		}

		internal TemplateToken ReplaceComponent
		{
			get
			{
				return lineAvailable;
			}
		}
		/// <summary>
		/// Returns the value the constructor's lookup chose; it stays fixed once the object is
		/// built.
		/// </summary>
		internal SolutionStream AttachDrive
		{
			get
			{
				return activeMessage;
			}
		}
	}
}
