/*
 * Encrypts random bytes with GnuPG.Encrypt, then imports the matching secret key into a temporary
 * GnuPG home and decrypts the result with gpg. Getting the same bytes back shows the package was
 * encrypted for that key. GNUPGHOME points at the temporary home for the whole test and is
 * restored in the finally block.
 */
using System;
using System.Diagnostics;
using System.IO;
using NUnit.Framework;

namespace IxdeLio.Tests
{
    /// <summary>
    /// The encryption step of every package build, against the stand-in display key pair in
    /// stubs/keys, which the test project copies beside the test assembly.
    /// </summary>
    public class GnuPGTests
    {
        /// <summary>
        /// Output is not redirected, so gpg writes straight to the test console, and only the exit
        /// code is returned.
        /// </summary>
        static int RunGpg(string args)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("gpg", args);
            startInfo.UseShellExecute = false;
            using (Process proc = Process.Start(startInfo))
            {
                proc.WaitForExit();
                return proc.ExitCode;
            }
        }

        [Test]
        public void EncryptsForTheDisplayKey()
        {
            string home = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(home);
            // Null when the variable was unset; setting null again in the finally block removes
            // it.
            string oldHome = Environment.GetEnvironmentVariable("GNUPGHOME");
            // Both Encrypt's gpg and the decryption below use this empty home.
            Environment.SetEnvironmentVariable("GNUPGHOME", home);
            try
            {
                string package = Path.Combine(home, "package.tar");
                byte[] data = new byte[5000];
                new Random(2).NextBytes(data);
                File.WriteAllBytes(package, data);

                // Encrypt turns the spaces into underscores and loads Stand_in_QUAMEREL.pub from
                // beside the test assembly.
                string encrypted = GnuPG.Encrypt(package, "Stand in QUAMEREL");
                Assert.AreEqual(package + ".gpg", encrypted);
                Assert.That(File.Exists(encrypted));

                string secretKey = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Stand_in_QUAMEREL.sec.asc");
                // The home starts empty, so the secret key must be imported before anything can be
                // decrypted.
                Assert.AreEqual(0, RunGpg("--batch --import \"" + secretKey + "\""));
                string decrypted = Path.Combine(home, "decrypted.tar");
                Assert.AreEqual(0, RunGpg("--batch --output \"" + decrypted + "\" --decrypt \"" + encrypted + "\""));
                CollectionAssert.AreEqual(data, File.ReadAllBytes(decrypted));

                // No key file exists for this name, so gpg fails. The path is the one the earlier
                // call wrote, so this also shows that Encrypt deleted the old output first.
                Assert.IsFalse(File.Exists(GnuPG.Encrypt(package, "Unknown Display")));
            }
            finally
            {
                // Runs while GNUPGHOME still names the temporary home, so the agent stopped is the
                // one for that home. This happens before the variable is restored and the folder
                // is deleted.
                Process.Start(new ProcessStartInfo("gpgconf", "--kill gpg-agent") { UseShellExecute = false }).WaitForExit();
                Environment.SetEnvironmentVariable("GNUPGHOME", oldHome);
                Directory.Delete(home, true);
            }
        }
    }
}
