// Stand-in for the DotNetZip copy bundled with the A* Pathfinding Project (not its code): hands on to the NuGet package DotNetZip.
using System.IO;
using System.Text;

namespace Pathfinding.Ionic.Zlib
{
    public enum CompressionLevel
    {
        BestCompression = 9
    }
}

namespace Pathfinding.Ionic.Zip
{
    using Pathfinding.Ionic.Zlib;

    public enum Zip64Option
    {
        Never = 0
    }

    static class DotNetZipSetup
    {
        static DotNetZipSetup()
        {
            // DotNetZip asks for code page 437, which .NET has only through this provider.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        internal static void Ensure()
        {
        }
    }

    public class ZipEntry
    {
        readonly global::Ionic.Zip.ZipEntry entry;

        internal ZipEntry(global::Ionic.Zip.ZipEntry _entry)
        {
            entry = _entry;
        }

        public string FileName
        {
            get { return entry.FileName; }
        }
    }

    // Sequential reader. An entry left unfinished at the end (the writer's bytes taken before Close) reads as the end.
    public class ZipInputStream : global::Ionic.Zip.ZipInputStream
    {
        static ZipInputStream()
        {
            DotNetZipSetup.Ensure();
        }

        public ZipInputStream(Stream _stream) : base(_stream)
        {
        }

        public new ZipEntry GetNextEntry()
        {
            var e = base.GetNextEntry();
            return e == null ? null : new ZipEntry(e);
        }
    }

    // Each entry is complete in the output once the next PutNextEntry starts; Close adds the last entry and the directory.
    public class ZipOutputStream : global::Ionic.Zip.ZipOutputStream
    {
        static ZipOutputStream()
        {
            DotNetZipSetup.Ensure();
        }

        public ZipOutputStream(Stream _stream) : base(_stream)
        {
        }

        public new CompressionLevel CompressionLevel
        {
            get { return (CompressionLevel)base.CompressionLevel; }
            set { base.CompressionLevel = (global::Ionic.Zlib.CompressionLevel)value; }
        }

        public new Zip64Option EnableZip64
        {
            get { return (Zip64Option)base.EnableZip64; }
            set { base.EnableZip64 = (global::Ionic.Zip.Zip64Option)value; }
        }

        public new ZipEntry PutNextEntry(string _name)
        {
            return new ZipEntry(base.PutNextEntry(_name));
        }
    }
}
