/*
 * Reads IronPython package requirements from text and adds wheel files to what the base Python
 * parser finds. A direct query accepts only an existing .whl path. A requirement line may also
 * name a wheel in a comment such as "# wheel: libs/foo.whl".
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Rhino.Runtime.Code.Environments;

namespace Rhino.Runtime.Code.Languages.IronPython2
{
  public class IronPythonPackageSpecifierByText : PythonPackageSpeciferByText
  {
    public static IEnumerable<PackageSpec> QueryPackageSpecs(string text)
    {
      // Because this is an iterator, the exception for a path that is not a wheel is thrown only
      // when the result is enumerated.
      if (File.Exists(text) && PythonWheelSpec.TryCreateFromPath(text, out var wheelSpec))
      {
        yield return wheelSpec;
      }
      else
      {
        throw new EnvironException("Package spec must be a .whl file path");
      }
    }

    static readonly Regex s_requirementsParser = new Regex(@"^#\s*(wheel): (?<wheel>.+\.whl)");
    protected override bool TryParsePackageSpec(int lineNumber, string line, out IEnumerable<PackageSpecEntry> packageSpecs)
    {
      var result = false;
      packageSpecs = Enumerable.Empty<PackageSpecEntry>();

      if (base.TryParsePackageSpec(lineNumber, line, out var baseSpecs))
      {
        result = true;
        packageSpecs = baseSpecs;
      }

      var match = s_requirementsParser.Match(line);
      if (match.Success)
      {
        // A set merges the base specs with the wheel entry and drops duplicates. The line counts
        // as parsed once the comment matches, even if the wheel path yields no entry.
        var entries = new HashSet<PackageSpecEntry>(packageSpecs);

        var wheelText = match.Groups["wheel"].Value;
        if (!string.IsNullOrWhiteSpace(wheelText.Trim()) && PythonWheelSpecEntry.TryCreateFromPath(lineNumber, wheelText, out var wheelSpecEntry))
        {
          entries.Add(wheelSpecEntry);
        }

        packageSpecs = entries;

        result |= true;
      }

      return result;
    }

    protected override IEnumerable<PackageSpecEntry> GetPackageSpecEntries(int lineNumber, IEnumerable<PackageSpec> packageSpecs)
    {
      // Only the first wheel spec gets an entry. NuGet specs go to the base class, and specs of
      // any other kind are dropped.
      var wheelSpec = packageSpecs.OfType<PythonWheelSpec>().FirstOrDefault();
      if (wheelSpec != null)
      {
        yield return new PythonWheelSpecEntry(lineNumber, wheelSpec);
      }

      foreach (var entry in base.GetPackageSpecEntries(lineNumber, packageSpecs.OfType<NuGetPackageSpec>()))
      {
        yield return entry;
      }
    }
  }
}
