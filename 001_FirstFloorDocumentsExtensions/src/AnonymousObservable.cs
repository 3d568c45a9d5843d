/*
 * Wraps a delegate as an IObservable, so each Subscribe call runs the delegate with that observer
 * and returns whatever disposable it produces.
 */
using System;

namespace FirstFloor.Documents.Extensions
{
    internal class AnonymousObservable<T> : IObservable<T>
    {
        private Func<IObserver<T>, IDisposable> subscribeAction;

        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribeAction)
        {
            this.subscribeAction = subscribeAction;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return subscribeAction(observer);
        }
    }
}
