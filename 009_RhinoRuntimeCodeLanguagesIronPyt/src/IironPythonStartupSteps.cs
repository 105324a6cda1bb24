/*
 * Reports startup progress as a fraction. Each BeginStep advances a counter and passes counter
 * divided by total to the runtime's status. The total is the number of public static properties on
 * the class plus one, and each optional step raises it before starting.
 */
using System.Linq;
using System.Reflection;

namespace Rhino.Runtime.Code.Languages.IronPython2;

public readonly struct Step
{
  public string Message { get; }

  public Step(string message)
  {
    Message = message;
  }
}

/// <summary>
/// Represents the startup steps of the IronPython language.
/// </summary>
public sealed class IronPythonStartupSteps
{
  public static Step CreatingPythonEnvionment { get; } = new Step("Creating Python Environment");

  public static Step DeployingPythonRuntime { get; } = new Step("Deploying Python");

  public static Step InitializingEnvironments { get; } = new Step("Initializing Environments");

  public static Step InitializingUtilityScripts { get; } = new Step("Initializing Utility Scripts");

  private readonly IIronPython _python;
  private float _steps = 0;
  private float _totalSteps = 4;

  public IronPythonStartupSteps(IIronPython python)
  {
    _python = python;
    // Counts the Step properties through reflection, so adding another public static property
    // changes the denominator. With four properties plus one, the first BeginStep reports 1/5 =
    // 0.2.
    _totalSteps = typeof(IronPythonStartupSteps).
      GetProperties(BindingFlags.Public | BindingFlags.Static).Count();

    // NOTE: one more step than the declared steps
    _totalSteps++;
  }

  public void BeginStep(Step step)
  {
    _steps++;
    _python.Status.BeginStep(step.Message, _steps / _totalSteps);
  }

  public void BeginOptionalStep(Step step)
  {
    // The total grows before the step is counted, so an optional step after two normal ones
    // reports 3/6 = 0.5 instead of 3/5.
    _totalSteps++;
    BeginStep(step);
  }
}
