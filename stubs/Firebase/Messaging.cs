// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): delivers the backend file's messages after start-up.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

// The backend file's "messages" are delivered through MessageReceived, each once per run, DELIVERY_SECONDS of game
// time after a handler first subscribes (messages that find no handler wait for the next one). TokenReceived gives
// this device's token.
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

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        internal TokenReceivedEventArgs(string token) { Token = token; }

        public string Token { get; private set; }
    }

    public sealed class FirebaseMessaging
    {
        public const float DELIVERY_SECONDS = 3f;

        static EventHandler<MessageReceivedEventArgs> messageHandlers;
        static EventHandler<TokenReceivedEventArgs> tokenHandlers;
        static bool deliveryScheduled;
        // Topics this device is subscribed to. The backend file's messages go to every device, whatever its topics.
        static readonly HashSet<string> topics = new HashSet<string>();

        FirebaseMessaging() { }

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                tokenHandlers += value;
                Engine.after(Engine.FRAME_TIME, () =>
                {
                    if (tokenHandlers != null && Array.IndexOf(tokenHandlers.GetInvocationList(), value) >= 0)
                        value(null, new TokenReceivedEventArgs(token()));
                });
            }
            remove { tokenHandlers -= value; }
        }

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

        public static void Subscribe(string topic)
        {
            topics.Add(topic);
        }

        public static void Unsubscribe(string topic)
        {
            topics.Remove(topic);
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

        // The registration token of this device (fixed for it).
        static string token()
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes("stand-in messaging:" + SystemInfo.deviceUniqueIdentifier));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }
    }
}
