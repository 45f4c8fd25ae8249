/*
 * Reads up to the first 16 KB of a file into a buffer and records the file's full length, then
 * decodes bitmap header fields from that buffer on each property access. Each field is read
 * little-endian at a fixed offset, first in the 14-byte file header and then in the info header
 * that follows it. IsValid checks the type field against 0x4D42 and compares the size field stored
 * in the header with the length of the file on disk.
 */
using System;

using System.IO;


namespace IxdeLio
{
    public class BmpProperties
    {
        /// <summary>
        /// Only this many leading bytes are kept, so every offset below must fall inside this
        /// range.
        /// </summary>
        private static readonly long MAX_BUFFER_SIZE = 16 * 1024;
        private static readonly Int32 FILE_HEADER_SIZE = 14;	// sizeof(BITMAPFILEHEADER)

        private byte[]  m_fileData;
        private long    m_fileSize;
        private string  m_filename = String.Empty;

        public BmpProperties(string filename)
        {
            m_filename = filename;
            m_fileData = new byte[MAX_BUFFER_SIZE];

            using (Stream streamReader = File.OpenRead(filename))
            { 
                // Read may return fewer bytes than requested. Any position it does not fill keeps
                // the zero a new array starts with.
                streamReader.Read(m_fileData, 0, m_fileData.Length);
                m_fileSize = streamReader.Length;
            }
        }

        public bool IsValid()
        { 
            // Both checks must hold. A file whose header size field differs from its length on
            // disk fails even when its type field matches.
            return (0x4D42 == bmpFileType && bmpFileSize == fileSize);			
        } 


        // BITMAPFILEHEADER properties
        public	long	fileSize
        {   get { return m_fileSize; }  }

        /// <summary>
        /// With byte 0 equal to 0x42 and byte 1 equal to 0x4D, this yields 0x4D42, the value
        /// IsValid expects.
        /// </summary>
        public	ushort	bmpFileType
        {   get { return (ushort)(m_fileData[ 0] | (m_fileData[ 1] <<  8)); }   }
    
        /// <summary>
        /// The shifts and ORs are done in int, so a top byte of 0x80 or more gives a negative value
        /// once it is widened to long.
        /// </summary>
        public	long	bmpFileSize
        {   get { return m_fileData[ 2] | (m_fileData[ 3] <<  8) | (m_fileData[ 4] << 16) | (m_fileData[ 5] << 24); }   }
    
        public	long	bmpBitsOffset
        {   get { return m_fileData[10] | (m_fileData[11] <<  8) | (m_fileData[12] << 16) | (m_fileData[13] << 24); }   }


        // BITMAPINFOHEADER properties
        public	long	bmpInfoHeaderSize
        {   get { return m_fileData[FILE_HEADER_SIZE+ 0] | (m_fileData[FILE_HEADER_SIZE+ 1] <<  8) | (m_fileData[FILE_HEADER_SIZE+ 2] << 16) | (m_fileData[FILE_HEADER_SIZE+ 3] << 24); }   }

        public	long	bmpWidth
        {   get { return m_fileData[FILE_HEADER_SIZE+ 4] | (m_fileData[FILE_HEADER_SIZE+ 5] <<  8) | (m_fileData[FILE_HEADER_SIZE+ 6] << 16) | (m_fileData[FILE_HEADER_SIZE+ 7] << 24); }   }

        public	long	bmpHeight
        {   get { return m_fileData[FILE_HEADER_SIZE+ 8] | (m_fileData[FILE_HEADER_SIZE+ 9] <<  8) | (m_fileData[FILE_HEADER_SIZE+10] << 16) | (m_fileData[FILE_HEADER_SIZE+11] << 24); }   }

        /// <summary>
        /// Only two bytes are read here, and offsets 12 and 13 of the info header are skipped.
        /// </summary>
        public	long	bmpBitsPerPixel
        {   get { return m_fileData[FILE_HEADER_SIZE+14] | (m_fileData[FILE_HEADER_SIZE+15] <<  8); }   }

        /// <summary>
        /// The cast to uint keeps a top byte of 0x80 or more as a large positive value rather than
        /// a negative one.
        /// </summary>
        public	uint	bmpCompression
        {   get { return (uint)(m_fileData[FILE_HEADER_SIZE+16] | (m_fileData[FILE_HEADER_SIZE+17] <<  8) | (m_fileData[FILE_HEADER_SIZE+18] << 16) | (m_fileData[FILE_HEADER_SIZE+19] << 24)); }   }

        public	uint	bmpImageSize
        {   get { return (uint)(m_fileData[FILE_HEADER_SIZE+20] | (m_fileData[FILE_HEADER_SIZE+21] <<  8) | (m_fileData[FILE_HEADER_SIZE+22] << 16) | (m_fileData[FILE_HEADER_SIZE+23] << 24)); }   }

        public	long	bmpXPixelsPerMeter
        {   get { return m_fileData[FILE_HEADER_SIZE+24] | (m_fileData[FILE_HEADER_SIZE+25] <<  8) | (m_fileData[FILE_HEADER_SIZE+26] << 16) | (m_fileData[FILE_HEADER_SIZE+27] << 24); }   }

        public	long	bmpYPixelsPerMeter
        {   get { return m_fileData[FILE_HEADER_SIZE+28] | (m_fileData[FILE_HEADER_SIZE+29] <<  8) | (m_fileData[FILE_HEADER_SIZE+30] << 16) | (m_fileData[FILE_HEADER_SIZE+31] << 24); }   }

        public	uint	bmpNumColors
        {   get { return (uint)(m_fileData[FILE_HEADER_SIZE+32] | (m_fileData[FILE_HEADER_SIZE+33] <<  8) | (m_fileData[FILE_HEADER_SIZE+34] << 16) | (m_fileData[FILE_HEADER_SIZE+35] << 24)); }   }

        public	uint	bmpImportantColors
        {   get { return (uint)(m_fileData[FILE_HEADER_SIZE+36] | (m_fileData[FILE_HEADER_SIZE+37] <<  8) | (m_fileData[FILE_HEADER_SIZE+38] << 16) | (m_fileData[FILE_HEADER_SIZE+39] << 24)); }   }

    }
}
