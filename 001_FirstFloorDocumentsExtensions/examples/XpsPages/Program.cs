using System;
using System.IO;
using System.Reactive.Linq;
using FirstFloor.Documents;
using FirstFloor.Documents.Extensions;
using FirstFloor.Documents.IO;

// Prints the size of each page of the .xps file named on the command line.
using (var reader = new ZipPackageReader(File.OpenRead(args[0])))
{
    var client = new XpsClient();
    var document = client.LoadXpsDocument(reader).Wait();
    for (var i = 0; i < document.Pages.Count; i++)
    {
        var page = client.LoadFixedPage(document.Pages[i]).Wait();
        Console.WriteLine($"Page {i + 1}: {page.Width} x {page.Height}");
    }
}
