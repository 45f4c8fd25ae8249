using System;
using System.Diagnostics;
using System.IO;

namespace IxdeLio
{
    /// <summary>
    /// Encrypts a package for a display with the gpg program, which must be on the PATH.
    /// </summary>
    public static class GnuPG
    {
        /// <summary>
        /// Encrypts filename for the display whose public key is recipient's .pub file beside the
        /// exe, the list that ViewModel.getKeyList shows with underscores as spaces. Returns
        /// filename + ".gpg". A failure is only written to the console: the callers test
        /// File.Exists on the returned path.
        /// </summary>
        public static string Encrypt(string filename, string recipient)
        {
            string encryptedFilename = filename + ".gpg";
            string keyFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, recipient.Replace(' ', '_') + ".pub");

            try
            {
                // An old result must not pass for the new one when gpg fails.
                if (File.Exists(encryptedFilename))
                {
                    File.Delete(encryptedFilename);
                }

                // The key is taken from its file, so it needs no import, and --trust-model always
                // accepts it without a signature from the user's own key.
                ProcessStartInfo startInfo = new ProcessStartInfo("gpg",
                    String.Format("--batch --yes --trust-model always --recipient-file \"{0}\" --output \"{1}\" --encrypt \"{2}\"",
                                  keyFilename, encryptedFilename, filename));
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = true;
                startInfo.RedirectStandardError = true;

                using (Process proc = Process.Start(startInfo))
                {
                    string err = proc.StandardError.ReadToEnd();
                    proc.WaitForExit();
                    if (proc.ExitCode != 0)
                    {
                        System.Console.WriteLine("ERROR: gpg could not encrypt {0} for {1}. [{2}]", filename, recipient, err);
                    }
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("ERROR: gpg could not be run to encrypt {0}. [{1}]", filename, e.ToString());
            }

            return encryptedFilename;
        }
    }
}
