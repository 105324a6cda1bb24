/*
 * Exposes typed settings stored in an ActivityAttribute dictionary. Some are direct entries;
 * others sit in nested QueueType dictionaries reached through the windowDisposed key and then the
 * namesInstance key. Getters walk that path and fall back to a default when any level is missing.
 * Setters create the missing levels before writing the leaf value. The parameterless constructor
 * builds and seeds a fresh dictionary, while the other wraps an existing one.
 */
using System;
namespace MivaFen.Inspector
{
	internal class ActionOptions
	{
#region Fields (2)

		/// <summary>
		/// Backing store for the settings; the ControlAttribute field below is only mirrored into
		/// it.
		/// </summary>
		private ActivityAttribute dictionary;
		private ControlAttribute attribute;
#endregion

		internal ActionOptions()
			: this(new ActivityAttribute())
		{
			// The chained constructor has already stored the new dictionary, so these writes land
			// in it. Publish and ReduceAspect are assigned through their setters so that their
			// entries get written too.
			dictionary[SolutionEventArgs.childContainer] = SolutionEventArgs.activeNode;
			dictionary[SolutionEventArgs.messageDisposed] = SolutionEventArgs.syncObjectHeader;
			Publish = new ControlAttribute();
			ReduceAspect = PaneScopeAspectDesigner.HideSolution(1074318) != 0;
		}

		internal ActionOptions(ActivityAttribute dictionary)
		{
			this.dictionary = dictionary;
		}

		#region Properties (5)

		internal ActivityAttribute HideSolution {
			get {
				return dictionary;
			}
		}
		
		internal string OrderPackage{
			get {
				return dictionary.PrintResource(ImageOptionsAspectDesigner.BuildDomain(22421), "");
			}

			set {
				
				if (value != null)
				{
					dictionary[SolutionEventArgs.firstVariable] = new ControlConverter(value);
				}
				else
				{
					dictionary[SolutionEventArgs.firstVariable] = null;
				}

			}
		}
		
		internal ControlAttribute Publish{
			get {
				return attribute;
			}
			
			set {
				attribute = value;
				if (attribute != null)
				{
					// Keeps the dictionary entry in step with the object's HideSolution, so the
					// field and the entry always change together.
					dictionary[SolutionEventArgs.syncObjectInitialized] = attribute.HideSolution;
				}
				else
				{
					dictionary[SolutionEventArgs.syncObjectInitialized] = null;
				}
			}
		}
		
		internal bool ReduceAspect{
			get {
				// This default is returned when either nested dictionary is missing; ProcessImage
				// gets its own default for a missing leaf.
				bool value = PaneScopeAspectDesigner.HideSolution(1074226) != 0;
				QueueType toolbarVal = dictionary[SolutionEventArgs.windowDisposed] as QueueType;
				if (toolbarVal != null)
				{
					QueueType locVal = toolbarVal[SolutionEventArgs.namesInstance] as QueueType;
					if (locVal != null)
					{
						value = locVal.ProcessImage(ImageOptionsAspectDesigner.BuildDomain(14654), PaneScopeAspectDesigner.HideSolution(1074230) != 0);
					}
				}
				return value;
			}
			
			set {
				// Writes only when comparing the new value with the current getter result passes
				// the check, then builds any missing level of the path.
				if ((value == ReduceAspect ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1074234))
				{
					QueueType toolbarVal = dictionary[SolutionEventArgs.windowDisposed] as QueueType;
					if (toolbarVal == null)
					{
						toolbarVal = new QueueType();
						dictionary[SolutionEventArgs.windowDisposed] = toolbarVal;
					}
					QueueType locVal = toolbarVal[SolutionEventArgs.namesInstance] as QueueType;
					if (locVal == null)
					{
						locVal = new QueueType();
						toolbarVal[SolutionEventArgs.namesInstance] = locVal;
					}

					locVal[SolutionEventArgs.syncObjectInitialized] = new OptionsInvoker(value);
				}
			}
		}
		
		internal double SplitBookmark{
			get {
				// The result depends on a string stored in the pathHandle dictionary. One value
				// reads the number from the nested versionInitialized dictionary, another gives a
				// fixed number, and any other string or a missing level keeps the default.
				double value = PaneScopeAspectDesigner.ReduceAspect(1074238);
				QueueType toolbarVal = dictionary[SolutionEventArgs.windowDisposed] as QueueType;
				if (toolbarVal != null)
				{
					QueueType locVal = toolbarVal[SolutionEventArgs.namesInstance] as QueueType;
					if (locVal != null)
					{
						QueueType visVal = locVal[SolutionEventArgs.pathHandle] as QueueType;
						if (visVal != null)
						{
							string fntVal = visVal.PrintResource(ImageOptionsAspectDesigner.BuildDomain(2131), "");
							if (fntVal == ImageOptionsAspectDesigner.BuildDomain(30033))
							{
								QueueType fntSet = visVal[SolutionEventArgs.versionInitialized] as QueueType;
								if (fntSet != null)
								{
									value = fntSet.ProcessMemory(ImageOptionsAspectDesigner.BuildDomain(48839), PaneScopeAspectDesigner.ReduceAspect(1074246));
								}
							}
							else if (fntVal == ImageOptionsAspectDesigner.BuildDomain(2003))
							{
								value = PaneScopeAspectDesigner.ReduceAspect(1074254);
							}
						}
					}
				}
				return value;
			}
			
			set {
				if ((!(value < PaneScopeAspectDesigner.ReduceAspect(1074262)) ? PaneScopeAspectDesigner.HideSolution(1074282) : ((value == PaneScopeAspectDesigner.ReduceAspect(1074270) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1074278) ? 1 : 0)) != 0)
				{
					// Values outside the accepted range throw before anything is written.
					throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(49381), ImageOptionsAspectDesigner.BuildDomain(49398));
				}
					
				if ((value == SplitBookmark ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1074286))
				{
					QueueType toolbarVal = dictionary[SolutionEventArgs.windowDisposed] as QueueType;
					if (toolbarVal == null)
					{
						toolbarVal = new QueueType();
						dictionary[SolutionEventArgs.windowDisposed] = toolbarVal;
					}
					QueueType locVal = toolbarVal[SolutionEventArgs.namesInstance] as QueueType;
					if (locVal == null)
					{
						locVal = new QueueType();
						toolbarVal[SolutionEventArgs.namesInstance] = locVal;
					}

					QueueType visVal = locVal[SolutionEventArgs.pathHandle] as QueueType;
					if (visVal == null)
					{
						// The pathHandle dictionary is created only for some values. For one
						// value, an existing one is dropped: visVal becomes null and an entry is
						// removed from locVal with JoinForm.
						if ((value == PaneScopeAspectDesigner.ReduceAspect(1074290) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1074298))
						{
							visVal = new QueueType();
							locVal[SolutionEventArgs.pathHandle] = visVal;
						}
					}
					else
					{
						if (value == PaneScopeAspectDesigner.ReduceAspect(1074302))
						{
							visVal = null;
							locVal.JoinForm(ImageOptionsAspectDesigner.BuildDomain(30028));
						}
					}

					if (visVal != null)
					{
						// One value marks the dictionary with uri and clears the nested number.
						// Any other value marks it with versionInitialized and stores the number
						// in a nested dictionary created on first use.
						if (value == PaneScopeAspectDesigner.ReduceAspect(1074310))
						{
							visVal[SolutionEventArgs.messageDisposed] = SolutionEventArgs.uri;
							visVal[SolutionEventArgs.versionInitialized] = null;
						}
						else
						{
							visVal[SolutionEventArgs.messageDisposed] = SolutionEventArgs.versionInitialized;
							QueueType qt = visVal[SolutionEventArgs.versionInitialized] as QueueType;
							if (qt == null)
							{
								qt = new QueueType();
								qt[SolutionEventArgs.messageDisposed] = SolutionEventArgs.messageDisposed;
								visVal[SolutionEventArgs.versionInitialized] = qt;
							}
							qt[SolutionEventArgs.optionsToken] = new ConnectionLayout(value);
						}
					}
				}
			}
		}
#endregion
	}
}
