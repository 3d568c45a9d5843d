// Stand-in for the XPS viewer toolkit's package reader (the toolkit is not to be had): reads the
// parts and package relationships of an .xps file, an OPC/ZIP package, through System.IO.Packaging.
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;

namespace FirstFloor.Documents.IO
{
    public interface IPackageReader
    {
        Uri GetRelationshipTarget(string relationshipType);

        Stream GetPart(Uri partUri);
    }

    public class ZipPackageReader : IPackageReader, IDisposable
    {
        private readonly Package package;

        public ZipPackageReader(Stream stream)
        {
            package = Package.Open(stream, FileMode.Open, FileAccess.Read);
        }

        public Uri GetRelationshipTarget(string relationshipType)
        {
            lock (package)
            {
                var relationship = package.GetRelationshipsByType(relationshipType).FirstOrDefault();
                return relationship == null ? null : PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), relationship.TargetUri);
            }
        }

        // The loads run on pool threads, so each part is copied out under the lock.
        public Stream GetPart(Uri partUri)
        {
            lock (package)
            {
                var copy = new MemoryStream();
                using (var stream = package.GetPart(partUri).GetStream(FileMode.Open, FileAccess.Read))
                {
                    stream.CopyTo(copy);
                }
                copy.Position = 0;
                return copy;
            }
        }

        public void Dispose()
        {
            package.Close();
        }
    }
}
