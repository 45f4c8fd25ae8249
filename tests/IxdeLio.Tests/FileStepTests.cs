/*
 * Builds its inputs in a new random folder for each test, which SetUp creates and TearDown
 * removes, so no test sees another's files. One test reads a hand-written bitmap header through
 * BmpProperties. Another round-trips data through Compressor.CreateGzip and SharpZipLib's
 * GZipInputStream. A third parses the XML that each NexusConfig keypad generator writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.GZip;
using NUnit.Framework;

namespace IxdeLio.Tests
{
    /// <summary>
    /// The file steps of a package build that run without WPF: the splash screen check, its
    /// compression and the default keypad configs.
    /// </summary>
    public class FileStepTests
    {
        string m_dir;

        [SetUp]
        public void CreateFolder()
        {
            m_dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(m_dir);
        }

        [TearDown]
        public void DeleteFolder()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// A bitmap of the given size with 14 + 40 header bytes, whose file header records
        /// recordedSize.
        /// </summary>
        string WriteBitmap(int width, int height, int bitsPerPixel, int pixelBytes, int recordedSize)
        {
            string path = Path.Combine(m_dir, "splash.bmp");
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                // The BMP signature, written little-endian so the file starts with "BM". Then come
                // the recorded file size, four reserved zero bytes and the pixel offset 54.
                w.Write((ushort)0x4D42);
                w.Write(recordedSize);
                w.Write(0);
                w.Write(54);
                // The 40-byte info header: its size, width, height, one plane and the bit depth.
                // The 24 zero bytes fill the remaining fields, so the pixels start at byte 54.
                w.Write(40);
                w.Write(width);
                w.Write(height);
                w.Write((ushort)1);
                w.Write((ushort)bitsPerPixel);
                w.Write(new byte[24]);
                w.Write(new byte[pixelBytes]);
            }
            return path;
        }

        [Test]
        public void BmpPropertiesReadsTheHeaders()
        {
            // The 54 header bytes plus 100 pixel bytes make a 154-byte file, which matches the
            // recorded size. The next check records 155 for the same 154 bytes, and IsValid must
            // reject it.
            BmpProperties bmp = new BmpProperties(WriteBitmap(800, 480, 24, 100, 154));
            Assert.AreEqual(800, bmp.bmpWidth);
            Assert.AreEqual(480, bmp.bmpHeight);
            Assert.AreEqual(24, bmp.bmpBitsPerPixel);
            Assert.IsTrue(bmp.IsValid());

            Assert.IsFalse(new BmpProperties(WriteBitmap(800, 480, 24, 100, 155)).IsValid());
        }

        [Test]
        public void CreateGzipCompressesTheSource()
        {
            string source = Path.Combine(m_dir, "splash.bmp");
            byte[] data = new byte[20000];
            // A fixed seed makes the data repeatable. Random bytes barely compress, so only the
            // round trip is checked, not the size.
            new Random(1).NextBytes(data);
            File.WriteAllBytes(source, data);
            string dest = Path.Combine(m_dir, "splash.bmp.gz");

            Assert.IsTrue(Compressor.CreateGzip(source, dest));
            using (GZipInputStream gz = new GZipInputStream(File.OpenRead(dest)))
            using (MemoryStream result = new MemoryStream())
            {
                gz.CopyTo(result);
                CollectionAssert.AreEqual(data, result.ToArray());
            }

            // A missing source must give false rather than an exception.
            Assert.IsFalse(Compressor.CreateGzip(Path.Combine(m_dir, "missing.bmp"), dest));
        }

        [Test]
        public void DefaultKeypadConfigsWriteTheEncoder()
        {
            NexusConfig nexus = new NexusConfig(m_dir, m_dir);
            // Method-group conversion lets both generators go through the same checks.
            var generators = new Func<List<string>, string, bool>[]
            {
                nexus.GenerateDefaultQUAMEREL70KeypadConfig,
                nexus.GenerateDefaultQUAMEREL100KeypadConfig,
            };
            foreach (var generate in generators)
            {
                List<string> fileList = new List<string>();
                // The second argument names the encoder. This X4 form must succeed and add one
                // path to the list.
                Assert.IsTrue(generate(fileList, "Encoder X4 GPIO9/10"));
                // The path is read as a file name: it joins the folder with a backslash.
                string xml = File.ReadAllText(fileList[0]);
                // Deleted here because the file may not lie inside m_dir, and m_dir is all that
                // TearDown removes.
                File.Delete(fileList[0]);
                XElement encoder = XDocument.Parse(xml).Root.Element("Encoder");
                Assert.AreEqual("true", encoder.Element("UseEncoder").Value);
                Assert.AreEqual("four", encoder.Element("EncoderQuadrature").Value);

                fileList.Clear();
                // An X8 encoder must fail and add nothing. The Clear above keeps the earlier path
                // out of this check.
                Assert.IsFalse(generate(fileList, "Encoder X8"));
                Assert.IsEmpty(fileList);
            }
        }
    }
}
