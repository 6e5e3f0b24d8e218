// Stand-in for Unity's WWWForm (not Unity's code): the fields and files of a form that WWW posts as multipart/form-data.
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        class Part
        {
            public string name, fileName, mimeType;
            public byte[] data;
        }

        readonly List<Part> parts = new List<Part>();

        public void AddField(string fieldName, string value)
        {
            parts.Add(new Part { name = fieldName, data = Encoding.UTF8.GetBytes(value ?? string.Empty) });
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            parts.Add(new Part
            {
                name = fieldName,
                data = contents ?? new byte[0],
                fileName = fileName ?? "file.dat",
                mimeType = mimeType ?? "application/octet-stream"
            });
        }

        // A new body per request: names quoted as browsers send them, text fields as UTF-8 text/plain.
        internal MultipartFormDataContent ToContent()
        {
            var body = new MultipartFormDataContent();
            foreach (var part in parts)
            {
                var content = new ByteArrayContent(part.data);
                content.Headers.ContentType = new MediaTypeHeaderValue(part.mimeType ?? "text/plain") { CharSet = part.mimeType == null ? "utf-8" : null };
                content.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                {
                    Name = "\"" + part.name + "\"",
                    FileName = part.fileName == null ? null : "\"" + part.fileName + "\""
                };
                body.Add(content);
            }
            return body;
        }
    }
}
