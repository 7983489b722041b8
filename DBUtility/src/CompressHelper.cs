using System.IO;
using System.IO.Compression;

namespace DBUtility
{
    /// <summary>
    /// 字节数组压缩（GZip）
    /// </summary>
    public static class CompressHelper
    {
        public static byte[] CompressBytes(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress))
                {
                    zip.Write(data, 0, data.Length);
                }
                // Read only after the GZip stream is disposed, which writes its final block;
                // ToArray still works on the closed MemoryStream.
                return ms.ToArray();
            }
        }
    }
}
