/*
 * Turns the XpsClient's event-based asynchronous loads into observables that yield one document or
 * page. Each subscription tags its request with a fresh Guid passed as user state, listens to the
 * client's completed event filtered to that Guid, and only then starts the load. The result is
 * forwarded as a single OnNext followed by OnCompleted, or as OnError, and a cancelled load
 * completes with no value.
 */
using System;
using System.Linq;
using FirstFloor.Documents.IO;

namespace FirstFloor.Documents.Extensions
{
    public static class XpsClientExtensions
    {
        /// <summary>
        /// Uses a fresh default LoadXpsDocumentSettings for each call.
        /// </summary>
        public static IObservable<XpsDocument> LoadXpsDocument(this XpsClient client, IPackageReader packageReader)
        {
            return LoadXpsDocument(client, packageReader, new LoadXpsDocumentSettings());
        }

        public static IObservable<XpsDocument> LoadXpsDocument(this XpsClient client, IPackageReader packageReader, LoadXpsDocumentSettings settings)
        {
            if (client == null)
            {
                throw new ArgumentNullException("client");
            }

            return new AnonymousObservable<XpsDocument>((observer) =>
                {
                    // The token ties this subscription to its own request, since the completed
                    // event fires for every load on the shared client.
                    var token = Guid.NewGuid();

                    // Take(1) ends the sequence after the matching event, and that end is what
                    // triggers the completion handler below.
                    var clientCompletedEvent = client.FromEvent<LoadXpsDocumentCompletedEventArgs>("LoadXpsDocumentCompleted")
                                                     .Where((evt) => (Guid)evt.EventArgs.UserState == token)
                                                     .Take(1);

                    // Set before OnError so the completion handler that runs after Take(1) does
                    // not also call OnCompleted on an observer that already failed.
                    var errorOccurred = false;

                    // A cancelled load produces neither a value nor an error, so the observer only
                    // sees OnCompleted.
                    var subscription = clientCompletedEvent.Subscribe((ev) =>{
                            if (ev.EventArgs.Error != null)
                            {
                                errorOccurred = true;
                                observer.OnError(ev.EventArgs.Error);

                            }
                            else if (!ev.EventArgs.Cancelled)
                            {
                                observer.OnNext(ev.EventArgs.Document);
                            }
                        },
                        ex => { observer.OnError(ex); },
                        () => { if (!errorOccurred) { observer.OnCompleted(); } });

                    // The load starts only after subscribing, so a completion that is raised
                    // quickly cannot be missed.
                    client.LoadXpsDocumentAsync(packageReader, settings, token);
                    // Disposing this detaches from the completed event, and it makes no call on
                    // the client.
                    return subscription;
                });
        }

        public static IObservable<FixedPage> LoadFixedPage(this XpsClient client, PageContent pageContent)
        {
            return LoadFixedPage(client, pageContent, new LoadFixedPageSettings());
        }

        public static IObservable<FixedPage> LoadFixedPage(this XpsClient client, PageContent pageContent, LoadFixedPageSettings settings)
        {
            if (client == null)
            {
                throw new ArgumentNullException("client");
            }

            return new AnonymousObservable<FixedPage>((observer) =>
            {
                var token = Guid.NewGuid();

                var clientCompletedEvent = client.FromEvent<LoadFixedPageCompletedEventArgs>("LoadFixedPageCompleted")
                                                    .Where((evt) => (Guid)evt.EventArgs.UserState == token)
                                                    .Take(1);


                var errorOccurred = false;

                var subscription = clientCompletedEvent.Subscribe((ev) =>{
                        if (ev.EventArgs.Error != null)
                        {
                            errorOccurred = true;
                            observer.OnError(ev.EventArgs.Error);
                        }
                        else
                            if (!ev.EventArgs.Cancelled)
                            {
                                // Building the page from the event args can throw, so the
                                // exception is reported through OnError and flagged so that no
                                // OnCompleted follows.
                                try
                                {
                                    observer.OnNext(ev.EventArgs.LoadFixedPage());
                                }
                                catch (Exception ex)
                                {
                                    errorOccurred = true;
                                    observer.OnError(ex);
                                }
                            }
                    }, (ex) => { observer.OnError(ex); },
                  () => { if (!errorOccurred) { observer.OnCompleted(); } });

                client.LoadFixedPageAsync(pageContent, settings, token);
                return subscription;
            });
        }
    }
}
