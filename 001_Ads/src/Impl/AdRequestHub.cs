/*
 * Subject wrapper that relays placement names to subscribers while refusing completion and errors
 * pushed in from outside; only Dispose completes the stream.
 */
using System;
using UniRx;

namespace Ads.Impl
{
    internal abstract class AdRequestHub : ISubject<string>, IDisposable
    {
        private Subject<string> internalSubject;

        protected AdRequestHub()
        {
            internalSubject = new Subject<string>();
        }

        public void Dispose()
        {
            // Completing before disposal lets subscribers end their waits.
            internalSubject.OnCompleted();
            internalSubject.Dispose();
            internalSubject = null;
        }

        /// <summary>
        /// Outside completion is only logged, so one publisher cannot end the stream for every
        /// subscriber.
        /// </summary>
        public void OnCompleted()
        {
            UnityEngine.Debug.LogWarningFormat("Attempted to complete {0}", this.GetType().Name);
        }

        /// <summary>
        /// Errors are logged and not forwarded, keeping subscribers attached.
        /// </summary>
        public void OnError(Exception error)
        {
            UnityEngine.Debug.LogException(error);
        }

        public void OnNext(string value)
        {
            internalSubject.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<string> observer)
        {
            return internalSubject.Subscribe(observer);
        }
    }
}
