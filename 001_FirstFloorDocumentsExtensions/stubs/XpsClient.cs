// Stand-in for the XPS viewer toolkit's client that src/XpsClientExtensions.cs calls (the toolkit
// is not to be had): it loads the fixed document sequence and the fixed pages of an XPS package
// off the caller's thread and raises the Completed events, with the exception in Error on failure.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using FirstFloor.Documents.IO;

namespace FirstFloor.Documents
{
    /// <summary>
    /// Each load runs on a thread-pool thread and raises its Completed event there, so handlers run
    /// off the caller's thread. Calls may overlap, and userState is passed back unchanged so
    /// handlers can tell them apart.
    /// </summary>
    public class XpsClient
    {
        /// <summary>
        /// Relationship type that LoadDocument asks the package reader for to find the fixed
        /// document sequence part.
        /// </summary>
        private const string FixedRepresentation = "http://schemas.microsoft.com/xps/2005/06/fixedrepresentation";

        public event EventHandler<LoadXpsDocumentCompletedEventArgs> LoadXpsDocumentCompleted;
        public event EventHandler<LoadFixedPageCompletedEventArgs> LoadFixedPageCompleted;

        public void LoadXpsDocumentAsync(IPackageReader packageReader, LoadXpsDocumentSettings settings, object userState)
        {
            // On success the handler gets the document and a null error; on failure it gets null
            // and the exception. With no subscriber the result is dropped.
            RunAsync(() => LoadDocument(packageReader),
                     (document, error) => LoadXpsDocumentCompleted?.Invoke(this, new LoadXpsDocumentCompletedEventArgs(document, error, userState)));
        }

        public void LoadFixedPageAsync(PageContent pageContent, LoadFixedPageSettings settings, object userState)
        {
            // Only parses the page part as XML. Its root is not checked here, so a part of any
            // kind completes without error; the check comes later, in LoadFixedPage on the event
            // args.
            RunAsync(() => ReadPart(pageContent.Reader, pageContent.Source),
                     (page, error) => LoadFixedPageCompleted?.Invoke(this, new LoadFixedPageCompletedEventArgs(page, pageContent.Source, error, userState)));
        }

        // Runs load on a pool thread, then hands its result, or the exception it threw, to completed.
        private static void RunAsync<T>(Func<T> load, Action<T, Exception> completed)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                T result = default(T);
                Exception error = null;
                try
                {
                    result = load();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                completed(result, error);
            });
        }

        private static XpsDocument LoadDocument(IPackageReader reader)
        {
            // ZipPackageReader returns null when the package has no relationship of this type.
            var sequenceUri = reader.GetRelationshipTarget(FixedRepresentation);
            if (sequenceUri == null)
            {
                throw new InvalidDataException("The package is not an XPS document: it has no fixed document sequence.");
            }
            var pages = new List<PageContent>();
            // Pages are flattened in document order, then page order. Documents with 2 and 3 pages
            // give 5 entries, and the second document's first page is at index 2.
            foreach (var documentUri in ReadSources(reader, sequenceUri, "FixedDocumentSequence", "DocumentReference"))
            {
                foreach (var pageUri in ReadSources(reader, documentUri, "FixedDocument", "PageContent"))
                {
                    pages.Add(new PageContent(reader, pageUri));
                }
            }
            return new XpsDocument(pages);
        }

        /// <summary>
        /// The root's local name must be rootName, and children are matched in the root's own
        /// namespace. Each Source is resolved against partUri, so Pages/1.fpage in
        /// /Documents/1/FixedDocument.fdoc gives /Documents/1/Pages/1.fpage. A child without Source
        /// makes the Uri constructor throw.
        /// </summary>
        private static List<Uri> ReadSources(IPackageReader reader, Uri partUri, string rootName, string childName)
        {
            var root = ReadPart(reader, partUri);
            CheckName(root, rootName, partUri);
            return root.Elements(root.Name.Namespace + childName)
                       .Select(e => PackUriHelper.ResolvePartUri(partUri, new Uri((string)e.Attribute("Source"), UriKind.Relative)))
                       .ToList();
        }

        /// <summary>
        /// Loads the whole document before the stream is disposed and returns its root. Malformed
        /// XML throws, and RunAsync turns that into the reported error.
        /// </summary>
        private static XElement ReadPart(IPackageReader reader, Uri partUri)
        {
            using (var stream = reader.GetPart(partUri))
            {
                return XDocument.Load(stream).Root;
            }
        }

        /// <summary>
        /// Compares only the local name, not the namespace. A Canvas root in a page part gives a
        /// message saying it is a Canvas, not a FixedPage.
        /// </summary>
        internal static void CheckName(XElement root, string name, Uri partUri)
        {
            if (root.Name.LocalName != name)
            {
                throw new InvalidDataException(string.Format("The part {0} is a {1}, not a {2}.", partUri, root.Name.LocalName, name));
            }
        }
    }

    public class LoadXpsDocumentSettings
    {
    }

    public class LoadFixedPageSettings
    {
    }

    public class LoadXpsDocumentCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal LoadXpsDocumentCompletedEventArgs(XpsDocument document, Exception error, object userState)
            : base(error, false, userState)
        {
            Document = document;
        }

        public XpsDocument Document { get; private set; }
    }

    public class LoadFixedPageCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly XElement page;
        private readonly Uri source;

        internal LoadFixedPageCompletedEventArgs(XElement page, Uri source, Exception error, object userState)
            : base(error, false, userState)
        {
            this.page = page;
            this.source = source;
        }

        /// <summary>
        /// The root check runs here, when the handler calls this, not on the loading thread. The
        /// XAttribute-to-double conversion parses the same way in every culture, so Width='1056.5'
        /// gives 1056.5; a missing attribute throws.
        /// </summary>
        public FixedPage LoadFixedPage()
        {
            XpsClient.CheckName(page, "FixedPage", source);
            return new FixedPage((double)page.Attribute("Width"), (double)page.Attribute("Height"));
        }
    }

    public class XpsDocument
    {
        internal XpsDocument(IList<PageContent> pages)
        {
            // Wraps the list built in LoadDocument, which keeps no other reference to it.
            Pages = new ReadOnlyCollection<PageContent>(pages);
        }

        public ReadOnlyCollection<PageContent> Pages { get; private set; }
    }

    public class PageContent
    {
        internal PageContent(IPackageReader reader, Uri source)
        {
            Reader = reader;
            Source = source;
        }

        /// <summary>
        /// Each page keeps the reader it was listed from, so that reader must stay open until its
        /// pages are loaded.
        /// </summary>
        internal IPackageReader Reader { get; private set; }

        public Uri Source { get; private set; }
    }

    public class FixedPage
    {
        internal FixedPage(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; private set; }

        public double Height { get; private set; }
    }
}
