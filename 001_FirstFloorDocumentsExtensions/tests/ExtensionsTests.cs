/*
 * Tests the Rx-style extensions by building XPS packages in memory with System.IO.Packaging,
 * subscribing a Recorder and checking what it received. Loads finish on pool threads, so each test
 * waits on the Recorder's events with timeouts before it asserts. A short wait that returns false
 * shows that no completion followed an error. OrderBy is driven synchronously from a Subject, so
 * its test needs no waits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Threading;
using FirstFloor.Documents;
using FirstFloor.Documents.Extensions;
using FirstFloor.Documents.IO;
using Xunit;

public class ExtensionsTests
{
    [Fact]
    public void OrderByEmitsSortedItemsOnlyOnceTheSourceCompletes()
    {
        var source = new System.Reactive.Subjects.Subject<string>();
        var recorder = new Recorder<string>();
        source.OrderBy(s => s.Length).Subscribe(recorder);

        source.OnNext("ccc");
        source.OnNext("a");
        source.OnNext("bb");
        // OrderBy must buffer: no item is passed on before the source completes.
        Assert.Empty(recorder.Items);

        source.OnCompleted();
        Assert.Equal(new[] { "a", "bb", "ccc" }, recorder.Items);
        Assert.True(recorder.Completed.IsSet);
    }

    [Fact]
    public void LoadXpsDocumentGivesTheDocumentWithItsPagesInOrder()
    {
        using (var reader = Xps(Page(100, 200), Page(300, 400)))
        {
            var recorder = Record(new XpsClient().LoadXpsDocument(reader));

            Assert.True(recorder.Completed.Wait(5000));
            var document = Assert.Single(recorder.Items);
            // These part names come from resolving the relative Sources that Xps writes.
            Assert.Equal(new[] { "/Documents/1/Pages/1.fpage", "/Documents/1/Pages/2.fpage" },
                         document.Pages.Select(p => p.Source.ToString()));
        }
    }

    [Fact]
    public void LoadXpsDocumentFailsOnAPackageThatIsNotXps()
    {
        var stream = new MemoryStream();
        using (var package = Package.Open(stream, FileMode.Create))
        {
            // This is a valid OPC package without the fixed-representation relationship, so
            // LoadDocument throws InvalidDataException.
            Write(package, "/notes.xml", "<Notes/>");
        }
        using (var reader = new ZipPackageReader(stream))
        {
            var recorder = Record(new XpsClient().LoadXpsDocument(reader));

            Assert.True(recorder.Failed.Wait(5000));
            Assert.IsType<InvalidDataException>(recorder.Error);
            Assert.False(recorder.Completed.Wait(200));
        }
    }

    [Fact]
    public void LoadFixedPageGivesThePageSizeAndFailsOnAPartThatIsNotAFixedPage()
    {
        // The second part has a Canvas root. The load accepts it as XML, and only the FixedPage
        // name check rejects it. The fractional height checks decimal parsing.
        using (var reader = Xps(Page(816, 1056.5), "<Canvas xmlns='http://schemas.microsoft.com/xps/2005/06'/>"))
        {
            var client = new XpsClient();
            var document = LoadDocument(client, reader);

            var page = Record(client.LoadFixedPage(document.Pages[0]));
            Assert.True(page.Completed.Wait(5000));
            var fixedPage = Assert.Single(page.Items);
            Assert.Equal(816, fixedPage.Width);
            Assert.Equal(1056.5, fixedPage.Height);

            var canvas = Record(client.LoadFixedPage(document.Pages[1]));
            Assert.True(canvas.Failed.Wait(5000));
            // No page is emitted ahead of the error.
            Assert.Empty(canvas.Items);
            Assert.False(canvas.Completed.Wait(200));
        }
    }

    /// <summary>
    /// Waits for the document load to complete and returns its single document, failing the test
    /// otherwise.
    /// </summary>
    private static XpsDocument LoadDocument(XpsClient client, IPackageReader reader)
    {
        var recorder = Record(client.LoadXpsDocument(reader));
        Assert.True(recorder.Completed.Wait(5000));
        return recorder.Items.Single();
    }

    private static Recorder<T> Record<T>(IObservable<T> observable)
    {
        var recorder = new Recorder<T>();
        observable.Subscribe(recorder);
        return recorder;
    }

    private static string Page(double width, double height)
    {
        // Invariant formatting writes 1056.5 with a dot in every culture, as the XML double
        // parsing expects.
        return FormattableString.Invariant($"<FixedPage xmlns='http://schemas.microsoft.com/xps/2005/06' Width='{width}' Height='{height}'/>");
    }

    // A small XPS package: a fixed document sequence, one fixed document and the given pages.
    private static ZipPackageReader Xps(params string[] pages)
    {
        const string ns = "xmlns='http://schemas.microsoft.com/xps/2005/06'";
        var stream = new MemoryStream();
        using (var package = Package.Open(stream, FileMode.Create))
        {
            Write(package, "/FixedDocumentSequence.fdseq",
                  $"<FixedDocumentSequence {ns}><DocumentReference Source='Documents/1/FixedDocument.fdoc'/></FixedDocumentSequence>");
            // PageContent Sources are numbered from 1 to match the part names written below, so
            // the document's page order follows the order of the arguments.
            Write(package, "/Documents/1/FixedDocument.fdoc",
                  $"<FixedDocument {ns}>{string.Concat(pages.Select((p, i) => $"<PageContent Source='Pages/{i + 1}.fpage'/>"))}</FixedDocument>");
            for (var i = 0; i < pages.Length; i++)
            {
                Write(package, $"/Documents/1/Pages/{i + 1}.fpage", pages[i]);
            }
            package.CreateRelationship(new Uri("/FixedDocumentSequence.fdseq", UriKind.Relative), TargetMode.Internal,
                                       "http://schemas.microsoft.com/xps/2005/06/fixedrepresentation");
        }
        // The package is closed first, which writes its parts to the stream before the reader
        // opens it.
        return new ZipPackageReader(stream);
    }

    private static void Write(Package package, string partName, string xml)
    {
        var part = package.CreatePart(new Uri(partName, UriKind.Relative), "text/xml");
        using (var writer = new StreamWriter(part.GetStream()))
        {
            writer.Write(xml);
        }
    }

    /// <summary>
    /// Records callbacks that may arrive on another thread. Tests read Items and Error only after
    /// waiting on Completed or Failed, and each event is set after its data is stored.
    /// </summary>
    private class Recorder<T> : IObserver<T>
    {
        public readonly List<T> Items = new List<T>();
        public readonly ManualResetEventSlim Completed = new ManualResetEventSlim();
        public readonly ManualResetEventSlim Failed = new ManualResetEventSlim();
        public Exception Error;

        public void OnNext(T value) { Items.Add(value); }

        public void OnError(Exception error) { Error = error; Failed.Set(); }

        public void OnCompleted() { Completed.Set(); }
    }
}
