// Stand-in for FormsToolkit (MessagingService): app-wide messages between pages, view models and services.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FormsToolkit
{
    public interface IMessagingService
    {
        void Subscribe(string message, Action<IMessagingService> callback);
        void Subscribe<TArgs>(string message, Action<IMessagingService, TArgs> callback);
        void SendMessage(string message);
        void SendMessage<TArgs>(string message, TArgs args);
        void Unsubscribe(string message);
        void Unsubscribe<TArgs>(string message);
    }

    /// <summary>
    /// One app-wide service. A subscription is keyed by the message and the argument type (none for
    /// plain messages); sending delivers synchronously to every handler of that key, in the order they
    /// subscribed. Subscribing twice adds the handler twice. Unsubscribe removes every handler of the
    /// key, whoever subscribed it.
    /// </summary>
    public class MessagingService : IMessagingService
    {
        public static MessagingService Current { get; } = new MessagingService();

        readonly Dictionary<(string Message, Type Args), List<Delegate>> handlers = new Dictionary<(string, Type), List<Delegate>>();

        public void Subscribe(string message, Action<IMessagingService> callback)
        {
            Add(message, null, callback);
        }

        public void Subscribe<TArgs>(string message, Action<IMessagingService, TArgs> callback)
        {
            Add(message, typeof(TArgs), callback);
        }

        public void SendMessage(string message)
        {
            foreach (var handler in Deliverable(message, null))
            {
                ((Action<IMessagingService>)handler)(this);
            }
        }

        public void SendMessage<TArgs>(string message, TArgs args)
        {
            foreach (var handler in Deliverable(message, typeof(TArgs)))
            {
                ((Action<IMessagingService, TArgs>)handler)(this, args);
            }
        }

        public void Unsubscribe(string message)
        {
            Remove(message, null);
        }

        public void Unsubscribe<TArgs>(string message)
        {
            Remove(message, typeof(TArgs));
        }

        void Add(string message, Type args, Delegate callback)
        {
            lock (handlers)
            {
                if (!handlers.TryGetValue((message, args), out var list))
                {
                    handlers[(message, args)] = list = new List<Delegate>();
                }
                list.Add(callback);
            }
        }

        void Remove(string message, Type args)
        {
            lock (handlers)
            {
                handlers.Remove((message, args));
            }
        }

        /// <summary>
        /// Walks a copy of the handlers, skipping any that an earlier handler of the same send has
        /// unsubscribed.
        /// </summary>
        IEnumerable<Delegate> Deliverable(string message, Type args)
        {
            List<Delegate> snapshot;
            lock (handlers)
            {
                snapshot = handlers.TryGetValue((message, args), out var list) ? list.ToList() : new List<Delegate>();
            }
            foreach (var handler in snapshot)
            {
                bool stillSubscribed;
                lock (handlers)
                {
                    stillSubscribed = handlers.TryGetValue((message, args), out var list) && list.Contains(handler);
                }
                if (stillSubscribed)
                {
                    yield return handler;
                }
            }
        }
    }

    public class MessagingServiceAlert
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string Cancel { get; set; }
        public Action OnCompleted { get; set; }
    }

    public class MessagingServiceQuestion
    {
        public string Title { get; set; }
        public string Question { get; set; }
        public string Positive { get; set; }
        public string Negative { get; set; }
        public Action<bool> OnCompleted { get; set; }
    }

    public class MessagingServiceChoice
    {
        public string Title { get; set; }
        public string Cancel { get; set; }
        public string Destruction { get; set; }
        public string[] Items { get; set; }
        public Action<string> OnCompleted { get; set; }
    }
}
