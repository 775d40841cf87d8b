using System;
using System.IO;
using System.Web.Hosting;

namespace Ionic.ToolsAndTests
{
    /// <summary>
    /// A SimpleWorkerRequest that writes the response body to a stream as raw bytes, so binary
    /// output and files sent by the page come out unchanged.
    /// </summary>
    public class BinaryCapableRequest : SimpleWorkerRequest
    {
        private Stream output;

        public BinaryCapableRequest(string page, string query, Stream output)
            : base(page, query, TextWriter.Null)
        {
            this.output = output;
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            output.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream fs = File.OpenRead(filename))
            {
                fs.Seek(offset, SeekOrigin.Begin);
                byte[] buffer = new byte[8192];
                int n;
                while (length > 0 && (n = fs.Read(buffer, 0, (int)Math.Min(buffer.Length, length))) > 0)
                {
                    output.Write(buffer, 0, n);
                    length -= n;
                }
            }
        }
    }
}
