/*
 * Wraps top-level script code in a generated partial class so it compiles as an ordinary class.
 * The tree is annotated with its line numbers first, then its global statements move into a public
 * __RunScript__ method taking a RunContext named __context__. The body declares a local for each
 * input and for each output that is not also an input, reads each from the context, runs the user
 * statements, and writes every output back. Using directives stay at the top; enum, type and
 * namespace declarations follow the class.
 */
#region Usings

using System.Collections.Generic;
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Rhino.Runtime.Code.Text;

#endregion

namespace Rhino.Runtime.Code.Languages.Roslyn.Core
{
  internal static class CSharpSyntaxScriptClassMaker
  {
    #region Static

    public const string ScriptClassName = "__RhinoCodeScript__";
    public const string ScriptRunMethodName = "__RunScript__";

    public static SyntaxTree Convert(SyntaxTree tree, ICode code)
    {
      var annotator = new CSharpSyntaxAnnotator(tree);

      // Annotating before anything moves lets the relocated statements keep their original line,
      // which CSharpSyntaxLineConverter later reads.
      var root = annotator.AnnotateTree().GetRoot();
      var globalStatements = root.ChildNodes();

      var body = SyntaxFactory.Block();
      // The line feed after the opening brace keeps the first generated statement off the brace's
      // line.
      body = body.WithOpenBraceToken(body.OpenBraceToken.WithTrailingTrivia(SyntaxFactory.LineFeed));
      var all = new HashSet<string>();

      foreach (var input in code.Inputs)
      {
        all.Add(input.Name);
        // Non-strict inputs become object locals; strict ones use the full name of their value
        // type, and TryGet fills the local from the context.
        var local_type = input.IsStrict ? input.ValueType.FullName : "object";
        body = body.AddStatements(SyntaxFactory.ParseStatement($"{local_type} {input.Name} = default;\n"));
        body = body.AddStatements(SyntaxFactory.ParseStatement(
          $"__context__.Inputs.TryGet<{local_type}>(\"{input.Name}\", out {input.Name});\n"));
      }

      // Outputs equal to an input already have a local from the loop above, and declaring it twice
      // would not compile.
      foreach (var output in code.Outputs.Except(code.Inputs))
      {
        var local_type = output.IsStrict ? output.ValueType.FullName : "object";
        body = body.AddStatements(SyntaxFactory.ParseStatement($"{local_type} {output.Name} = default;\n"));
        body = body.AddStatements(
          SyntaxFactory.ParseStatement(
            $"__context__.Outputs.TryGet<{local_type}>(\"{output.Name}\", out {output.Name});\n"));
      }

      body = body.AddStatements(
        globalStatements.OfType<GlobalStatementSyntax>().Select(g => g.Statement).ToArray());

      // Runs over all outputs, including those shared with inputs, so each one is written back
      // with its local's final value.
      foreach (var output in code.Outputs)
      {
        body = body.AddStatements(
          SyntaxFactory.ParseStatement($"\n__context__.Outputs[\"{output.Name}\"] = {output.Name};"));
      }

      // Build the class

      var method = SyntaxFactory
                   .MethodDeclaration(SyntaxFactory.ParseTypeName("void").WithTrailingTrivia(SyntaxFactory.Space),
                     ScriptRunMethodName)
                   .AddModifiers(SyntaxFactory.Token(SyntaxKind.PublicKeyword).WithTrailingTrivia(SyntaxFactory.Space))
                   .AddParameterListParameters(
                     SyntaxFactory.Parameter(SyntaxFactory.Identifier("__context__"))
                                  .WithType(SyntaxFactory
                                    .ParseTypeName("Rhino.Runtime.Code.Execution.RunContext")
                                    .WithTrailingTrivia(SyntaxFactory.Space)))
                   .WithBody(body)
                   .WithTrailingTrivia(SyntaxFactory.LineFeed);

      var script_class = SyntaxFactory.ClassDeclaration($" {ScriptClassName}")
                                      .AddModifiers(SyntaxFactory.Token(SyntaxKind.PartialKeyword)
                                                                 .WithTrailingTrivia(SyntaxFactory.Space))
                                      .AddMembers(method)
                                      .WithTrailingTrivia(SyntaxFactory.LineFeed);

      // Enums need their own call because EnumDeclarationSyntax is not a TypeDeclarationSyntax;
      // these declarations stay at top level rather than inside the script class.
      var compileunit = SyntaxFactory.CompilationUnit()
                                     .AddUsings(globalStatements.OfType<UsingDirectiveSyntax>()
                                       .ToArray())
                                     .AddMembers(script_class)
                                     .AddMembers(globalStatements.OfType<EnumDeclarationSyntax>()
                                       .ToArray())
                                     .AddMembers(globalStatements.OfType<TypeDeclarationSyntax>()
                                       .ToArray())
                                     .AddMembers(globalStatements.OfType<NamespaceDeclarationSyntax>()
                                       .ToArray())
                                     .WithTrailingTrivia(SyntaxFactory.LineFeed);

      return CSharpSyntaxTree.Create(compileunit);
    }

    #endregion
  }
}
