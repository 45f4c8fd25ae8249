/*
 * Runs CommandLineProcessor on fixed argument lists and checks the exit code Execute returns and
 * the text it writes. Run captures that text by swapping Console.Out for a StringWriter. One test
 * checks the -h usage text, and the other walks a table of bad arguments.
 */
using System;
using System.IO;
using NUnit.Framework;

namespace IxdeLio.Tests
{
    public class CommandLineProcessorTests
    {
        static ApplicationExitCode Run(string[] args, out string output)
        {
            // Saved so the finally block can put the real console back, even when Execute throws.
            TextWriter console = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                return new CommandLineProcessor(args).Execute();
            }
            finally
            {
                Console.SetOut(console);
                // The captured text is read only after the console is restored.
                output = writer.ToString();
            }
        }

        [Test]
        public void HelpPrintsTheUsage()
        {
            string output;
            Assert.AreEqual(ApplicationExitCode.Success, Run(new[] { "-h" }, out output));
            StringAssert.Contains("Usage: IxdeLio -build -c CrankApp -o Output", output);
            StringAssert.Contains("-install/--InstallPrebuiltPackage:", output);
        }

        [Test]
        public void ArgumentErrorsGiveTheirExitCodes()
        {
            // GetTempFileName creates an empty file with a .tmp extension, so this path exists but
            // must still be refused with InvalidFile. The finally block deletes it.
            string wrongExtension = Path.GetTempFileName();
            try
            {
                // Each entry holds the arguments, the expected exit code and a piece of the
                // expected output. A bad address gives Other, not InvalidArgument.
                var cases = new[]
                {
                    Tuple.Create(new[] { "-x" }, ApplicationExitCode.InvalidArgument, "Invalid argument \"-x\""),
                    Tuple.Create(new[] { "-h", "-build" }, ApplicationExitCode.InvalidArgument, "Multiple commands specified."),
                    Tuple.Create(new[] { "-i" }, ApplicationExitCode.InvalidArgument, "No command specified."),
                    Tuple.Create(new[] { "-install" }, ApplicationExitCode.InvalidArgument, "Prebuilt application path not specified."),
                    Tuple.Create(new[] { "-install", "missing.quamerel" }, ApplicationExitCode.InvalidFile, "Invalid file specified:"),
                    Tuple.Create(new[] { "-build", "-c", wrongExtension }, ApplicationExitCode.InvalidFile, "Invalid file specified: " + wrongExtension),
                    Tuple.Create(new[] { "-a", "not.an.address" }, ApplicationExitCode.Other, "Invalid IP address:"),
                };
                foreach (var c in cases)
                {
                    string output;
                    // The joined arguments are the failure message, so a failing assert names its
                    // case.
                    Assert.AreEqual(c.Item2, Run(c.Item1, out output), string.Join(" ", c.Item1));
                    StringAssert.Contains(c.Item3, output, string.Join(" ", c.Item1));
                }
            }
            finally
            {
                File.Delete(wrongExtension);
            }
        }
    }
}
