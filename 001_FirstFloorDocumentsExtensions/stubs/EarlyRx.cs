// Stand-in for the early Rx API that src/ is written against (that version is not to be had):
// Subject<T> in System.Collections.Generic, and FromEvent, Where and Take in System.Linq.
// Each hands on to the System.Reactive package.
using System.Reactive;
using System.Reactive.Linq;

namespace System.Collections.Generic
{
    public class Subject<T> : IObserver<T>, IObservable<T>
    {
        private readonly Reactive.Subjects.Subject<T> inner = new Reactive.Subjects.Subject<T>();

        public virtual void OnNext(T value)
        {
            inner.OnNext(value);
        }

        public virtual void OnError(Exception error)
        {
            inner.OnError(error);
        }

        public virtual void OnCompleted()
        {
            inner.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return inner.Subscribe(observer);
        }
    }
}

namespace System.Linq
{
    public static class EarlyObservableExtensions
    {
        public static IObservable<EventPattern<TEventArgs>> FromEvent<TEventArgs>(this object target, string eventName)
        {
            return Observable.FromEventPattern<TEventArgs>(target, eventName);
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Observable.Where(source, predicate);
        }

        public static IObservable<T> Take<T>(this IObservable<T> source, int count)
        {
            return Observable.Take(source, count);
        }
    }
}
