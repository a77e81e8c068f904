/*
 * Compresses a single file or a string to disk with GZip or as a one-entry zip archive, and
 * expands a GZip file back out. The methods share no state: each opens its own source and target,
 * copies bytes through a compression stream, and closes everything before returning. Targets are
 * made with File.Create, so an existing file at the target path is overwritten.
 */
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace DruidesClient.Common
{
    public static class Compress
    {

        #region Compression

        public static void CompressFile(string path, string zipExtension, bool supprExtension)
        {
            // Opened before the try, so a missing source throws at once and no target file is
            // created.
            FileStream originalFile = File.OpenRead(path);
            FileStream zipFile = null;
            try
            {
                // With supprExtension the source extension is replaced, e.g. C:\data\a.txt with
                // zipExtension gz gives C:\data\a.gz; otherwise it is appended, giving
                // C:\data\a.txt.gz.
                if (supprExtension)
                    zipFile = File.Create(Path.GetDirectoryName(path) + @"\" + Path.GetFileNameWithoutExtension(path) + "." + zipExtension);
                else
                    zipFile = File.Create(path + "." + zipExtension);


                long fileLength = originalFile.Length;
                var buffer = new byte[1024];
                int nRead;
                // Disposing the GZip stream writes the last compressed block and trailer into
                // zipFile; the later Close calls on zipFile in finally then repeat a close that
                // has already happened.
                using (GZipStream compressionStream = new GZipStream(zipFile, CompressionMode.Compress))
                {
                    while ((nRead = originalFile.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        long position = originalFile.Position;
                        var preSent = (position * 100) / fileLength;

                        compressionStream.Write(buffer, 0, nRead);
                    }
                    compressionStream.Close();

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and on failure, so a failed File.Create or write still releases
                // the source handle.
                if (originalFile != null)
                {
                    originalFile.Close();
                    originalFile.Dispose();
                }
                if (zipFile != null)
                {
                    zipFile.Close();
                    zipFile.Dispose();
                }
            }
        }

        public static void ZipFile(string path, string zipExtension)
        {

            try
            {
                // The archive is written to path plus "." plus zipExtension and holds one entry
                // named after the source file name, without its directory.
                using (FileStream zipFilestreamToCreateZipFile = File.Create(path + "." + zipExtension))
                {
                    using (FileStream originalFile = File.OpenRead(path))
                    {
                        FileInfo fileInfo = new FileInfo(path);
                        long fileLength = originalFile.Length;
                        var buffer = new byte[1024];
                        int nRead;

                        // The nested usings dispose in reverse order: the entry stream first, then
                        // the archive, which writes its central directory, then the file stream.
                        // Closing the file before the archive would leave a zip that cannot be
                        // read.
                        using (var archive = new ZipArchive(zipFilestreamToCreateZipFile, ZipArchiveMode.Create))
                        {
                            using (Stream entryStream = archive.CreateEntry(fileInfo.Name).Open())
                            {
                                while ((nRead = originalFile.Read(buffer, 0, buffer.Length)) > 0)
                                {
                                    long position = originalFile.Position;
                                    var preSent = (position * 100) / fileLength;

                                    entryStream.Write(buffer, 0, nRead);
                                }
                            }

                        }


                    }


                }
            }

            catch (Exception ex)
            {
                throw ex;
            }

        }



        public static void CompressData(string data, string fic)
        {
            // UnicodeEncoding stores each char as two little-endian bytes with no byte order mark,
            // e.g. "AB" becomes 4 bytes before compression, so a reader must decode with the same
            // encoding.
            var encoder = new UnicodeEncoding();
            var buffer = encoder.GetBytes(data);
            using (var originalFile = File.Create(fic))
            using (var zip = new GZipStream(originalFile, CompressionMode.Compress))
            {
                zip.Write(buffer, 0, buffer.Length);
            }
        }


        #endregion


        #region Decompression


        public static void DecompressFile(string gzipFileName, string decompressedFileName)
        {
            var data = new Byte[4096];

            try
            {
                // The output file is created, or truncated, before anything is decompressed, so
                // corrupt input leaves an empty or partial file.
                using (var gzipFileStream = File.OpenRead(gzipFileName))
                using (var fileStreamToCreateDecompressedFile = File.Create(decompressedFileName))
                    using (var decompressionStream = new GZipStream(gzipFileStream, CompressionMode.Decompress))
                    {
                        try
                        {
                            // Copies one byte at a time until ReadByte returns -1 at the end of
                            // the decompressed data.
                            var myByte = decompressionStream.ReadByte();
                            while (myByte != -1)
                            {
                                fileStreamToCreateDecompressedFile.WriteByte((byte)myByte);
                                myByte = decompressionStream.ReadByte();
                            }
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.Message);
                            throw;
                        }
                    }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion


    }
    
}
