/*
 * Runs the built pre-build tool under mono against a throwaway project in a fresh temp directory,
 * the way a pre-build event would. It then checks the tool's exit code, both output streams, the
 * file it generates and the log it writes. The generated file must equal the tool's own
 * CodeToGenerate resource and must compile together with the project's Program.cs. The log must
 * name the project, its item count and its root namespace, and list each item.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using Microsoft.CSharp;
using Xunit;

namespace Tests.PreBuildStep
{
    public class PreBuildStepTests
    {
        [Fact]
        public void Run_as_a_pre_build_event_writes_the_generated_file_and_logs_the_project()
        {
            // A random directory name keeps this run's project, generated file and log apart from
            // other runs.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string project = Path.Combine(dir, "Sample.csproj");
            File.WriteAllText(project,
                "<Project>\n" +
                "  <PropertyGroup><RootNamespace>Sample.App</RootNamespace></PropertyGroup>\n" +
                "  <ItemGroup><Compile Include=\"*.cs\" /><None Include=\"readme.txt\" /></ItemGroup>\n" +
                "</Project>\n");
            File.WriteAllText(Path.Combine(dir, "Program.cs"), "class Program { static void Main() { } }");

            // As a pre-build event runs it: under mono, in the project's directory, with the environment it needs.
            // tests/bin/<configuration>/net48 -> 007_PreBuildStep/bin/<configuration>/net48
            var output = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            // Four Parent steps from net48 reach the directory above tests, and output.Parent.Name
            // is the configuration, so the tool is taken from the same configuration as the tests.
            string exe = Path.Combine(output.Parent.Parent.Parent.Parent.FullName, "007_PreBuildStep", "bin", output.Parent.Name, output.Name, "PreBuildStep.exe");
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" \"" + project + "\"")
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // These are set on the start info because the child process takes its environment when
            // Process.Start runs.
            start.EnvironmentVariables["MSBUILD_EXE_PATH"] = exe;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            string stdout, stderr;
            int exitCode;
            using (Process process = Process.Start(start))
            {
                // Both outputs are a line each, so reading one after the other cannot block.
                stdout = process.StandardOutput.ReadToEnd();
                stderr = process.StandardError.ReadToEnd();
                process.WaitForExit();
                exitCode = process.ExitCode;
            }

            Assert.Equal(0, exitCode);
            Assert.Contains("hallo!", stdout);
            Assert.Contains("Schwerer Fehler", stderr);

            string generated = Path.Combine(dir, "generated.solvetro.cs");
            // The expected text is read by base name from the tool's compiled resources, so the
            // check follows whatever code the tool embeds.
            string code = new ResourceManager("PreBuildStep.Properties.Resources", Assembly.LoadFrom(exe)).GetString("CodeToGenerate");
            Assert.Equal(code, File.ReadAllText(generated));
            // Program.cs supplies Main, so compiling it together with the generated file shows the
            // generated code builds into an executable.
            CompilerResults compiled = new CSharpCodeProvider().CompileAssemblyFromFile(
                new CompilerParameters { OutputAssembly = Path.Combine(dir, "Sample.exe") }, Path.Combine(dir, "Program.cs"), generated);
            Assert.Empty(compiled.Errors);

            string[] log = File.ReadAllLines(Path.Combine(dir, "prebuild.log"));
            // Three items, not two, means the *.cs wildcard also matched generated.solvetro.cs, so
            // that file already exists when the tool reads the project's items.
            Assert.Equal(new[] { project, "items: 3", "namespace: Sample.App" }, log.Take(3));
            // Items come in the order the wildcard finds the files.
            string items = string.Join("\n", log.Skip(3));
            // Joining the lines with newlines lets each check match an item-type line followed by
            // its indented content line.
            Assert.Contains("item type: Compile\n  content: generated.solvetro.cs", items);
            Assert.Contains("item type: Compile\n  content: Program.cs", items);
            Assert.Contains("item type: None\n  content: readme.txt", items);
        }
    }
}
