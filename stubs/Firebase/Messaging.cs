// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): delivers the backend file's messages after start-up.
using System;
using System.Collections.Generic;
using UnityEngine;

// The backend file's "messages" are delivered through MessageReceived, each once per run, DELIVERY_SECONDS of game
// time after a handler first subscribes (messages that find no handler wait for the next one).
namespace Firebase.Messaging
{
    public sealed class FirebaseMessage
    {
        internal FirebaseMessage(IDictionary<string, string> data) { Data = data; }

        public IDictionary<string, string> Data { get; private set; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        internal MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }

        public FirebaseMessage Message { get; private set; }
    }

    public sealed class FirebaseMessaging
    {
        public const float DELIVERY_SECONDS = 3f;

        static EventHandler<MessageReceivedEventArgs> messageHandlers;
        static bool deliveryScheduled;

        FirebaseMessaging() { }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived
        {
            add
            {
                messageHandlers += value;
                if (deliveryScheduled) return;
                deliveryScheduled = true;
                Engine.after(DELIVERY_SECONDS, deliver);
            }
            remove { messageHandlers -= value; }
        }

        static void deliver()
        {
            deliveryScheduled = false;
            while (messageHandlers != null && FirebaseBackend.messages.Count > 0)
            {
                Dictionary<string, string> data = FirebaseBackend.messages[0];
                FirebaseBackend.messages.RemoveAt(0);
                List<string> parts = new List<string>();
                foreach (KeyValuePair<string, string> p in data) parts.Add(p.Key + "=" + p.Value);
                Debug.Log("[firebase] message " + string.Join(", ", parts));
                foreach (EventHandler<MessageReceivedEventArgs> handler in messageHandlers.GetInvocationList())
                {
                    try { handler(null, new MessageReceivedEventArgs(new FirebaseMessage(new Dictionary<string, string>(data)))); }
                    catch (Exception e) { Debug.Log("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
                }
            }
        }

    }
}
