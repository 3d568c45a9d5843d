/*
 * Adds an OrderBy operator for observables that buffers every item from the source and emits them
 * sorted by key only when the source completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;

namespace FirstFloor.Documents.Extensions
{
    public static class ObservableExtensions
    {
        public static IObservable<T> OrderBy<T, R>(this IObservable<T> that,  Func<T,R> keySelector)
        {
            return new AnonymousObservable<T>((observer) =>
                {
                    var subject = new OrderBySubject<T, R>(keySelector);
                    // Attaching the observer before subscribing the source means nothing pushed
                    // during subscription is lost; disposing the composite releases both links.
                    var subscription = subject.Subscribe(observer);
                    return new CompositeDisposable(subscription, that.Subscribe(subject));
                });
        }

        public class OrderBySubject<T,R> : Subject<T>
        {
            private Func<T,R> keySelector { get; set; }
            private List<T> list = new List<T>();

            public OrderBySubject(Func<T, R> keySelector)
            {
                this.keySelector = keySelector;   
            }

            public override void OnNext(T value)
            {
                // Values are only buffered here, so observers receive nothing before completion.
                list.Add(value);
            }

            public override void OnCompleted()
            {
                // Example: keys 3, 1, 2 arrive, and on completion observers get 1, 2, 3;
                // Enumerable.OrderBy is stable, so equal keys keep arrival order.
                foreach (var item in list.OrderBy(keySelector))
                {
                    base.OnNext(item);
                }
                base.OnCompleted();
            }
        }
    }
}
