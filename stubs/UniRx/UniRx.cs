// Stand-in for UniRx's web calls: not UniRx itself, only the part of its surface that QuickSize calls, written from how
// the code calls it. ObservableWWW.Post does a real HTTP POST with HttpClient when it is subscribed; Timeout turns
// silence into a TimeoutException; Subscribe(onNext, onError) takes the callbacks. As with UniRx in Unity, every
// callback runs later on the main thread: it is queued with UnityEngine.MainThread.Post and runs at the next
// MainThread.RunFrame(), never inline and never on a pool thread.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace UniRx
{
    public static class ObservableWWW
    {
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// POSTs postData to url with the headers (Content-Type on the body, the others on the request) when subscribed.
        /// A 2xx answer gives its body as text then completion; a transport error or another status gives the error.
        /// No progress is reported (the code gives none to follow)
        /// </summary>
        public static IObservable<string> Post(string url, byte[] postData, Dictionary<string, string> headers, IProgress<float> progress = null)
        {
            return new PostObservable(url, postData, headers);
        }

        private sealed class PostObservable : IObservable<string>
        {
            private readonly string url;
            private readonly byte[] postData;
            private readonly Dictionary<string, string> headers;

            public PostObservable(string url, byte[] postData, Dictionary<string, string> headers)
            {
                this.url = url;
                this.postData = postData;
                this.headers = headers;
            }

            public IDisposable Subscribe(IObserver<string> observer)
            {
                if (observer == null) throw new ArgumentNullException("observer");
                CancelSubscription subscription = new CancelSubscription();
                Task.Run(() => Send(observer, subscription));
                return subscription;
            }

            private async Task Send(IObserver<string> observer, CancelSubscription subscription)
            {
                CancellationToken token = subscription.Token;
                try
                {
                    using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url))
                    {
                        ByteArrayContent content = new ByteArrayContent(postData ?? new byte[0]);
                        request.Content = content;
                        if (headers != null)
                        {
                            foreach (KeyValuePair<string, string> header in headers)
                            {
                                if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                                    content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                                else if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                                    content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                            }
                        }
                        using (HttpResponseMessage response = await client.SendAsync(request, token).ConfigureAwait(false))
                        {
                            string body = await response.Content.ReadAsStringAsync(token).ConfigureAwait(false);
                            if (!response.IsSuccessStatusCode)
                            {
                                HttpRequestException error = new HttpRequestException(
                                    (int)response.StatusCode + " " + response.ReasonPhrase + (body.Length > 0 ? ": " + body : ""),
                                    null, response.StatusCode);
                                MainThread.Post(() =>
                                {
                                    if (!subscription.IsDisposed) observer.OnError(error);
                                });
                                return;
                            }
                            MainThread.Post(() =>
                            {
                                if (subscription.IsDisposed) return;
                                observer.OnNext(body);
                                observer.OnCompleted();
                            });
                        }
                    }
                }
                catch (OperationCanceledException) when (token.IsCancellationRequested)
                {
                    // disposed: nobody waits for the answer
                }
                catch (Exception e)
                {
                    MainThread.Post(() =>
                    {
                        if (!subscription.IsDisposed) observer.OnError(e);
                    });
                }
            }
        }
    }

    public static class Observable
    {
        /// <summary>
        /// Gives the source's notifications; when none comes within dueTime (from the subscription or the previous
        /// value) the source is dropped and a TimeoutException is given instead
        /// </summary>
        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            if (source == null) throw new ArgumentNullException("source");
            return new TimeoutObservable<T>(source, dueTime);
        }

        private sealed class TimeoutObservable<T> : IObservable<T>
        {
            private readonly IObservable<T> source;
            private readonly TimeSpan dueTime;

            public TimeoutObservable(IObservable<T> source, TimeSpan dueTime)
            {
                this.source = source;
                this.dueTime = dueTime;
            }

            public IDisposable Subscribe(IObserver<T> observer)
            {
                if (observer == null) throw new ArgumentNullException("observer");
                TimeoutObserver<T> timeout = new TimeoutObserver<T>(observer, dueTime);
                timeout.Start(source);
                return timeout;
            }
        }

        /// <summary>
        /// Runs on the main thread: the source's notifications come from there and so does the timer's expiry
        /// </summary>
        private sealed class TimeoutObserver<T> : IObserver<T>, IDisposable
        {
            private readonly IObserver<T> observer;
            private readonly TimeSpan dueTime;
            private IDisposable sourceSubscription;
            private CancellationTokenSource timer;
            private int timerId;
            private bool done;

            public TimeoutObserver(IObserver<T> observer, TimeSpan dueTime)
            {
                this.observer = observer;
                this.dueTime = dueTime;
            }

            public void Start(IObservable<T> source)
            {
                StartTimer();
                IDisposable subscription = source.Subscribe(this);
                if (done) subscription.Dispose();
                else sourceSubscription = subscription;
            }

            private void StartTimer()
            {
                StopTimer();
                int id = ++timerId;
                CancellationTokenSource cancel = new CancellationTokenSource();
                timer = cancel;
                Task.Delay(dueTime, cancel.Token).ContinueWith(delay =>
                {
                    if (!delay.IsCanceled) MainThread.Post(() => Expire(id));
                }, TaskScheduler.Default);
            }

            private void StopTimer()
            {
                if (timer == null) return;
                timer.Cancel();
                timer.Dispose();
                timer = null;
            }

            private void Expire(int id)
            {
                if (done || id != timerId) return;
                done = true;
                StopTimer();
                if (sourceSubscription != null) sourceSubscription.Dispose();
                observer.OnError(new TimeoutException("No answer within " + dueTime));
            }

            public void OnNext(T value)
            {
                if (done) return;
                StartTimer();
                observer.OnNext(value);
            }

            public void OnError(Exception error)
            {
                if (done) return;
                done = true;
                StopTimer();
                observer.OnError(error);
            }

            public void OnCompleted()
            {
                if (done) return;
                done = true;
                StopTimer();
                observer.OnCompleted();
            }

            public void Dispose()
            {
                if (done) return;
                done = true;
                StopTimer();
                if (sourceSubscription != null) sourceSubscription.Dispose();
            }
        }
    }

    public static class ObserverExtensions
    {
        /// <summary>
        /// Subscribes with callbacks (they run on the main thread, where the observables of this stand-in notify);
        /// without onError an error is rethrown there
        /// </summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError = null)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (onNext == null) throw new ArgumentNullException("onNext");
            return source.Subscribe(new ActionObserver<T>(onNext, onError ?? Rethrow));
        }

        private static void Rethrow(Exception error)
        {
            ExceptionDispatchInfo.Capture(error).Throw();
        }

        private sealed class ActionObserver<T> : IObserver<T>
        {
            private readonly Action<T> onNext;
            private readonly Action<Exception> onError;
            // a subscription dies with its scene, as UniRx's coroutines do
            private readonly int scene = MainThread.Scene;

            public ActionObserver(Action<T> onNext, Action<Exception> onError)
            {
                this.onNext = onNext;
                this.onError = onError;
            }

            public void OnNext(T value)
            {
                if (scene == MainThread.Scene) onNext(value);
            }

            public void OnError(Exception error)
            {
                if (scene == MainThread.Scene) onError(error);
            }

            public void OnCompleted()
            {
            }
        }
    }

    /// <summary>
    /// Cancels the request when disposed; the answer is then dropped
    /// </summary>
    internal sealed class CancelSubscription : IDisposable
    {
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private int disposed;

        public CancellationToken Token
        {
            get { return cancel.Token; }
        }

        public bool IsDisposed
        {
            get { return Volatile.Read(ref disposed) != 0; }
        }

        public void Dispose()
        {
            if (Interlocked.Exchange(ref disposed, 1) == 0) cancel.Cancel();
        }
    }
}
