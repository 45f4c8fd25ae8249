/*
 * Builds an archive in a temporary file and then moves the finished file onto the destination
 * path, replacing any file already there. The tar method writes each listed file as an entry named
 * by its file name alone. The gzip method compresses one source file at level 4. Both methods
 * count bad inputs and a failed temp-file request, skip all work if any occurred, and return true
 * only once the move has finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Tar;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Core;

namespace IxdeLio
{
    public class Compressor
    {
        /// <summary>
        /// Creates a Tar using SharpZipLib.
        /// </summary>
        /// <param name="fileList">The list of files to be tarred and compressed.</param>
        /// <param name="destName">The desination path and filename to save the archive as.</param>
        /// <param name="notifyProgress">The method to call to provide a progress update.</param>
        public static bool CreateTarArchive(List<string> fileList, string destName, Action<int, string> notifyProgress)
        {
            TarEntry tarEntry = null;
            string filename = "";
            // Each failed precondition adds one. Any nonzero count skips the archive work, so the
            // method returns false.
            int errUnanticipated = 0;
            bool success = false;


            if (fileList == null)
            {
                errUnanticipated++;
            }
            if (string.IsNullOrWhiteSpace(destName))
            {
                errUnanticipated++;
            }
            try
            {
                // GetTempFileName creates an empty file with a unique name. The archive is written
                // there, so the destination is only touched after writing has finished.
                filename = Path.GetTempFileName();
            }
            catch (System.IO.IOException e)
            {
                System.Console.WriteLine("Exception occurred when finding a temporary file: {0}", e.ToString());
                errUnanticipated++;
            }

            if (errUnanticipated == 0)
            {
                Stream outStream = File.Create(filename);
                TarArchive tarArchive = TarArchive.CreateOutputTarArchive(outStream);

                foreach (string name in fileList)
                {
                    tarEntry = TarEntry.CreateEntryFromFile(name);
                    // Keeps only the file name, so "dir\log.txt" becomes the entry "log.txt" and
                    // the archive holds no directory paths. Two inputs with the same name give two
                    // entries of the same name.
                    tarEntry.Name = Path.GetFileName(name);
                    // With recurse set to false, a directory entry is written without its
                    // contents.
                    tarArchive.WriteEntry(tarEntry, false);
                    if (notifyProgress != null)
                    {
                        // Progress is reported as a count of 1 per entry together with the entry
                        // name, not as a percentage.
                        notifyProgress(1, tarEntry.Name);
                    }
                    System.Console.WriteLine("Tarred {0}", name);
                }
                
                // Closing the tar archive writes its end-of-archive blocks, so the file is
                // complete before it is moved.
                tarArchive.Close();
                outStream.Close();

                //Copy the file to the save location
                try
                {
                    if (File.Exists(filename))
                    {
                        // File.Move throws if the target exists, so an existing destination is
                        // deleted first.
                        if (File.Exists(destName))
                        {
                            File.Delete(destName);
                        }
                        File.Move(filename, destName);

                        // Reached only after the move returns without throwing.
                        success = true;
                    }
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("ERROR: The file could not be copied to {0}. [{1}]", destName, e.ToString());
                    success = false;
                }
            }

            return success;
        }

        public static bool CreateGzip(string sourceName, string destName)
        {
            string filename = "";
            int errUnanticipated = 0;
            bool success = false;

            // The source must be an existing file. A missing source counts as an error, and the
            // method returns false.
            if(!File.Exists(sourceName))
            {
                errUnanticipated++;
            }
            if(string.IsNullOrWhiteSpace(destName))
            {
                errUnanticipated++;
            }
            try
            {
                filename = Path.GetTempFileName();
            }
            catch (System.IO.IOException e)
            {
                System.Console.WriteLine("Exception occurred when finding a temporary file: {0}", e.ToString());
                errUnanticipated++;
            }

            if (errUnanticipated == 0)
            {
                Stream outStream = File.Create(filename);
                GZipOutputStream gzoStream = new GZipOutputStream(outStream);
                // Deflate level 4 on the 0 to 9 scale, a middle setting between speed and size.
                gzoStream.SetLevel(4);
               
                using (FileStream fs = File.OpenRead(sourceName))
                {
                    // StreamUtils.Copy reuses this 4096-byte buffer for each read and write until
                    // the source ends.
                    byte[] writeData = new byte[4096];
                    StreamUtils.Copy(fs, gzoStream, writeData);
                }

                // Closing the gzip stream flushes the remaining compressed data and writes the
                // trailer before the file is moved.
                gzoStream.Close();
                outStream.Close();

                //Copy the file to the save location
                try
                {
                    if (File.Exists(filename))
                    {
                        if (File.Exists(destName))
                        {
                            File.Delete(destName);
                        }
                        File.Move(filename, destName);

                        success = true;
                    }
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("ERROR: The file could not be copied to {0}. [{1}]", destName, e.ToString());
                }
            }

            return success;
        }
    }
}
