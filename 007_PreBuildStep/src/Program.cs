/*
 * Writes a C# file from an embedded resource beside the project named in the first argument, then
 * loads that project through MSBuild and logs its items and root namespace to prebuild.log.
 */
using System;
using System.IO;
using System.Linq;

using PreBuildStep.Properties;
using Microsoft.Build.Evaluation;

using System.Diagnostics;

namespace PreBuildStep
{
    class Program
    {
        static int Main(string[] args)
        {
            // Passing false truncates the log on every run instead of appending.
            using (StreamWriter log = new StreamWriter("prebuild.log", false))
            {
                log.WriteLine("{0}", args[0]);

                // generate code before compilation
                var generatedFile = Path.GetDirectoryName(args[0]) + "\\generated.solvetro.cs";
                // For "C:\proj\App.csproj", this writes "C:\proj\generated.solvetro.cs" and
                // overwrites any existing file.
                System.IO.File.WriteAllText(generatedFile, Resources.CodeToGenerate);

                Project project = new Project(args[0]);

                log.WriteLine("items: {0}", project.Items.Count);
                // First throws if the evaluated project defines no RootNamespace property.
                log.WriteLine("namespace: {0}", project.Properties.Where(p => p.Name == "RootNamespace").Select(p => p.EvaluatedValue).First());
                project.Items.ToList().ForEach(item =>
                    {
                        log.WriteLine("item type: {0}", item.ItemType);
                        log.WriteLine("  content: {0}", item.EvaluatedInclude);
                    });

                Trace.TraceInformation("trace info");
                Console.WriteLine("hallo!");
                Console.Error.WriteLine("Schwerer Fehler");

                // The exit code is 0 even after the standard error write above.
                return 0;
            }
        }
    }
}
