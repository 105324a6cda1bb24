/*
 * Defines named PluginSerializer presets as static read-only properties, and each one builds a new
 * PluginSerializer around a new NodeSerializer every time it is read. A preset is set by two
 * values. The first is the integer passed to AttributeVector for DeployDomain. The second is the
 * two-element ReduceStub array on an ImageAttribute, created with flag false and stored as
 * OpenVector. No state is shared between calls or between presets, so a caller may change what it
 * receives without affecting later reads. Read in declaration order, the AttributeVector arguments
 * rise from 70802 to 72167 in steps of 27 or 29.
 */
namespace MivaFen.Inspector
{
	public partial class PluginSerializer : TextFileLoader
	{
		/// <summary>
		/// Gives DeployDomain 70802 with the pair 20.0 and 22.0. NavigateTextFile uses the same
		/// pair, so the two presets differ only in their AttributeVector argument.
		/// </summary>
		public static PluginSerializer OpenMemory
		{
			get
			{
				// flag is false here, as in every preset in this class. The ImageAttribute is
				// created first so its ReduceStub can be filled before it goes into the
				// NodeSerializer.
				ImageAttribute imageAttribute = new ImageAttribute(flag: false);
				// A new array on every call means no two returned serializers share one ReduceStub
				// instance, so changing one result's array cannot reach another.
				double[] array = new double[2];
				// Across the positive pairs in this class, the second entry is the first plus 2
				// (here 20.0 then 22.0).
				array[0] = 20.0;
				array[1] = 22.0;
				// This is set before the NodeSerializer is built, so the OpenVector it receives is
				// already complete.
				imageAttribute.ReduceStub = array;
				// The object initializer runs NodeSerializer's parameterless constructor first and
				// then sets DeployDomain and OpenVector. Only after that is the finished node
				// passed to the PluginSerializer constructor.
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = new AttributeVector(70802),
					OpenVector = imageAttribute
				});
			}
		}

		/// <summary>
		/// The expression-bodied form gives the same result as the getter style above. The
		/// collection initializer fills the two-element array with 20.0 and 22.0, and DeployDomain
		/// is 70829.
		/// </summary>
		public static PluginSerializer NavigateTextFile => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(70829),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 20.0, 22.0 }
			}
		});

		/// <summary>
		/// This is the only preset with the pair 17.0 and 19.0; DeployDomain is 70856.
		/// </summary>
		public static PluginSerializer CloneVector => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(70856),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 17.0, 19.0 }
			}
		});

		/// <summary>
		/// Starts a run of fourteen presets, CloneConnection through NavigateFunction, that all use
		/// 23.0 and 25.0. Within the run they differ only by their AttributeVector values, from
		/// 70883 up to 71248.
		/// </summary>
		public static PluginSerializer CloneConnection
		{
			get
			{
				// Same build order as OpenMemory: attribute, then array, then NodeSerializer. Only
				// the numbers differ.
				ImageAttribute imageAttribute = new ImageAttribute(flag: false);
				double[] array = new double[2];
				array[0] = 23.0;
				array[1] = 25.0;
				imageAttribute.ReduceStub = array;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = new AttributeVector(70883),
					OpenVector = imageAttribute
				});
			}
		}

		/// <summary>
		/// This matches CloneConnection except for DeployDomain 70910. Code that tells presets
		/// apart must therefore compare the AttributeVector value rather than ReduceStub.
		/// </summary>
		public static PluginSerializer InsertAssembly
		{
			get
			{
				ImageAttribute imageAttribute = new ImageAttribute(flag: false);
				double[] array = new double[2];
				array[0] = 23.0;
				array[1] = 25.0;
				imageAttribute.ReduceStub = array;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = new AttributeVector(70910),
					OpenVector = imageAttribute
				});
			}
		}

		/// <summary>
		/// DeployDomain 70937, 27 above InsertAssembly; pair 23.0 and 25.0.
		/// </summary>
		public static PluginSerializer ChangeIcon
		{
			get
			{
				ImageAttribute imageAttribute = new ImageAttribute(flag: false);
				double[] array = new double[2];
				array[0] = 23.0;
				array[1] = 25.0;
				imageAttribute.ReduceStub = array;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = new AttributeVector(70937),
					OpenVector = imageAttribute
				});
			}
		}

		public static PluginSerializer ListConnection
		{
			get
			{
				ImageAttribute imageAttribute = new ImageAttribute(flag: false);
				double[] array = new double[2];
				array[0] = 23.0;
				array[1] = 25.0;
				imageAttribute.ReduceStub = array;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = new AttributeVector(70964),
					OpenVector = imageAttribute
				});
			}
		}

		/// <summary>
		/// DeployDomain 70991 with 23.0 and 25.0. The property still allocates fresh objects on
		/// each access, so repeated reads are not reference-equal.
		/// </summary>
		public static PluginSerializer DeleteDockingPane
		{
			get
			{
				ImageAttribute imageAttribute = new ImageAttribute(flag: false);
				double[] array = new double[2];
				array[0] = 23.0;
				array[1] = 25.0;
				imageAttribute.ReduceStub = array;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = new AttributeVector(70991),
					OpenVector = imageAttribute
				});
			}
		}

		public static PluginSerializer ProcessMethod => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71018),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 23.0, 25.0 }
			}
		});

		/// <summary>
		/// The step between AttributeVector arguments widens here from 27 to 29 (71018 to 71047).
		/// It stays at 29 through ToggleDevice at 71221.
		/// </summary>
		public static PluginSerializer CloneConfig => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71047),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 23.0, 25.0 }
			}
		});

		public static PluginSerializer CheckNetwork => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71076),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 23.0, 25.0 }
			}
		});

		public static PluginSerializer AddPage => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71105),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 23.0, 25.0 }
			}
		});

		public static PluginSerializer CheckProcess => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71134),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 23.0, 25.0 }
			}
		});

		public static PluginSerializer ExtractAssembly => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71163),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 23.0, 25.0 }
			}
		});

		public static PluginSerializer UncheckStream => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71192),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 23.0, 25.0 }
			}
		});

		public static PluginSerializer ToggleDevice => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71221),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 23.0, 25.0 }
			}
		});

		/// <summary>
		/// NavigateFunction goes back to a step of 27 (71221 to 71248) and ends the run of 23.0 and
		/// 25.0 pairs.
		/// </summary>
		public static PluginSerializer NavigateFunction => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71248),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 23.0, 25.0 }
			}
		});

		/// <summary>
		/// This is the first preset with negative values, -22.0 then -24.0. Here the second entry
		/// is 2 below the first, so any code expecting the second value to be the larger one fails
		/// on this preset.
		/// </summary>
		public static PluginSerializer ShowPane
		{
			get
			{
				ImageAttribute imageAttribute = new ImageAttribute(flag: false);
				double[] array = new double[2];
				// The negative pair comes from the same fixed literals as the positive ones;
				// nothing here negates an existing array.
				array[0] = -22.0;
				array[1] = -24.0;
				imageAttribute.ReduceStub = array;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = new AttributeVector(71275),
					OpenVector = imageAttribute
				});
			}
		}

		/// <summary>
		/// SelectMenu, AddTreeNode and ExitBitmap all use -23.0 and -25.0 and differ only in
		/// DeployDomain (71302, 71329, 71356).
		/// </summary>
		public static PluginSerializer SelectMenu
		{
			get
			{
				ImageAttribute imageAttribute = new ImageAttribute(flag: false);
				double[] array = new double[2];
				array[0] = -23.0;
				array[1] = -25.0;
				imageAttribute.ReduceStub = array;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = new AttributeVector(71302),
					OpenVector = imageAttribute
				});
			}
		}

		public static PluginSerializer AddTreeNode
		{
			get
			{
				ImageAttribute imageAttribute = new ImageAttribute(flag: false);
				double[] array = new double[2];
				array[0] = -23.0;
				array[1] = -25.0;
				imageAttribute.ReduceStub = array;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = new AttributeVector(71329),
					OpenVector = imageAttribute
				});
			}
		}

		/// <summary>
		/// ExitBitmap is the last negative preset in this class; the next one goes back to positive
		/// values.
		/// </summary>
		public static PluginSerializer ExitBitmap
		{
			get
			{
				ImageAttribute imageAttribute = new ImageAttribute(flag: false);
				double[] array = new double[2];
				array[0] = -23.0;
				array[1] = -25.0;
				imageAttribute.ReduceStub = array;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = new AttributeVector(71356),
					OpenVector = imageAttribute
				});
			}
		}

		/// <summary>
		/// Positive again with 22.0 and 24.0. AddMenuItem through ChangeStub reuse this pair, and
		/// so do DisposeProcess, CheckDatabase, ViewCommand and CloneMethod later.
		/// </summary>
		public static PluginSerializer HideBuilder
		{
			get
			{
				ImageAttribute imageAttribute = new ImageAttribute(flag: false);
				double[] array = new double[2];
				array[0] = 22.0;
				array[1] = 24.0;
				imageAttribute.ReduceStub = array;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = new AttributeVector(71383),
					OpenVector = imageAttribute
				});
			}
		}

		/// <summary>
		/// Pair 21.0 and 23.0, shared only with NavigateIcon and CleanStream; DeployDomain 71410.
		/// </summary>
		public static PluginSerializer NavigateComponent => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71410),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 21.0, 23.0 }
			}
		});

		/// <summary>
		/// The step widens to 29 again, from 71410 to 71439, and stays at 29 through ChangeStub at
		/// 71613.
		/// </summary>
		public static PluginSerializer AddMenuItem => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71439),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 22.0, 24.0 }
			}
		});

		public static PluginSerializer EditContext => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71468),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 22.0, 24.0 }
			}
		});

		public static PluginSerializer FormatOutline => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71497),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 22.0, 24.0 }
			}
		});

		public static PluginSerializer ReplaceGroup => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71526),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 22.0, 24.0 }
			}
		});

		public static PluginSerializer IncreaseResource => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71555),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 22.0, 24.0 }
			}
		});

		public static PluginSerializer BatchBuildConnection => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71584),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 22.0, 24.0 }
			}
		});

		public static PluginSerializer ChangeStub => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71613),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 22.0, 24.0 }
			}
		});

		/// <summary>
		/// SelectDevice starts a run through IncreaseToolbox, all with 23.0 and 25.0 and
		/// DeployDomain rising by 27 from 71640 to 71802.
		/// </summary>
		public static PluginSerializer SelectDevice
		{
			get
			{
				ImageAttribute imageAttribute = new ImageAttribute(flag: false);
				double[] array = new double[2];
				array[0] = 23.0;
				array[1] = 25.0;
				imageAttribute.ReduceStub = array;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = new AttributeVector(71640),
					OpenVector = imageAttribute
				});
			}
		}

		public static PluginSerializer DetachSelection
		{
			get
			{
				ImageAttribute imageAttribute = new ImageAttribute(flag: false);
				double[] array = new double[2];
				array[0] = 23.0;
				array[1] = 25.0;
				imageAttribute.ReduceStub = array;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = new AttributeVector(71667),
					OpenVector = imageAttribute
				});
			}
		}

		/// <summary>
		/// DeployDomain 71694. The ReduceStub contents match the neighbouring presets exactly.
		/// </summary>
		public static PluginSerializer UpdateActivity
		{
			get
			{
				ImageAttribute imageAttribute = new ImageAttribute(flag: false);
				double[] array = new double[2];
				array[0] = 23.0;
				array[1] = 25.0;
				imageAttribute.ReduceStub = array;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = new AttributeVector(71694),
					OpenVector = imageAttribute
				});
			}
		}

		public static PluginSerializer FreeTemplate
		{
			get
			{
				ImageAttribute imageAttribute = new ImageAttribute(flag: false);
				double[] array = new double[2];
				array[0] = 23.0;
				array[1] = 25.0;
				imageAttribute.ReduceStub = array;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = new AttributeVector(71721),
					OpenVector = imageAttribute
				});
			}
		}

		public static PluginSerializer TestMenuItem => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71748),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 23.0, 25.0 }
			}
		});

		/// <summary>
		/// Getter form of the same construction used by TestMenuItem and IncreaseToolbox;
		/// DeployDomain 71775.
		/// </summary>
		public static PluginSerializer OpenAssembly
		{
			get
			{
				ImageAttribute imageAttribute = new ImageAttribute(flag: false);
				double[] array = new double[2];
				array[0] = 23.0;
				array[1] = 25.0;
				imageAttribute.ReduceStub = array;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = new AttributeVector(71775),
					OpenVector = imageAttribute
				});
			}
		}

		public static PluginSerializer IncreaseToolbox => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71802),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 23.0, 25.0 }
			}
		});

		/// <summary>
		/// This breaks the 23.0 and 25.0 run with 22.0 and 24.0. The AttributeVector step becomes
		/// 29 again (71802 to 71831) and stays there through LoadForm at 72005.
		/// </summary>
		public static PluginSerializer DisposeProcess => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71831),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 22.0, 24.0 }
			}
		});

		public static PluginSerializer ResolvePane => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71860),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 23.0, 25.0 }
			}
		});

		/// <summary>
		/// Pair 21.0 and 23.0 between two presets that use 23.0 and 25.0; DeployDomain 71889.
		/// </summary>
		public static PluginSerializer NavigateIcon => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71889),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 21.0, 23.0 }
			}
		});

		public static PluginSerializer DetachLine => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71918),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 23.0, 25.0 }
			}
		});

		public static PluginSerializer RebuildAspect => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71947),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 23.0, 25.0 }
			}
		});

		/// <summary>
		/// The last preset with 21.0 and 23.0; DeployDomain 71976.
		/// </summary>
		public static PluginSerializer CleanStream => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(71976),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 21.0, 23.0 }
			}
		});

		public static PluginSerializer LoadForm => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(72005),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 23.0, 25.0 }
			}
		});

		/// <summary>
		/// The step goes back to 27 here (72005 to 72032) and stays at 27 through RemoveImage.
		/// </summary>
		public static PluginSerializer DisposeTreeNode
		{
			get
			{
				ImageAttribute imageAttribute = new ImageAttribute(flag: false);
				double[] array = new double[2];
				array[0] = 23.0;
				array[1] = 25.0;
				imageAttribute.ReduceStub = array;
				return new PluginSerializer(new NodeSerializer
				{
					DeployDomain = new AttributeVector(72032),
					OpenVector = imageAttribute
				});
			}
		}

		/// <summary>
		/// Pair 22.0 and 24.0 with DeployDomain 72059.
		/// </summary>
		public static PluginSerializer CheckDatabase => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(72059),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 22.0, 24.0 }
			}
		});

		public static PluginSerializer JoinFunction => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(72086),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 23.0, 25.0 }
			}
		});

		/// <summary>
		/// ViewCommand and CloneMethod both use 22.0 and 24.0 and differ only in DeployDomain
		/// (72113 and 72140).
		/// </summary>
		public static PluginSerializer ViewCommand => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(72113),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 22.0, 24.0 }
			}
		});

		public static PluginSerializer CloneMethod => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(72140),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 22.0, 24.0 }
			}
		});

		/// <summary>
		/// The last preset, with the highest AttributeVector argument in the class, 72167, and the
		/// pair 23.0 and 25.0.
		/// </summary>
		public static PluginSerializer RemoveImage => new PluginSerializer(new NodeSerializer
		{
			DeployDomain = new AttributeVector(72167),
			OpenVector = new ImageAttribute(flag: false)
			{
				ReduceStub = new double[2] { 23.0, 25.0 }
			}
		});
	}
}
