/*
 * Process-wide messenger client for TdMessage objects, built on MessageClientHelper. The static
 * constructor registers TdMessage subtypes with protobuf-net once. Instance lazily creates the
 * single helper, InitMessenger connects it from IMessengerSettings, and the broadcast methods send
 * ready or parsed messages, routed by port id. KillInstance disposes the helper so the next
 * Instance call builds a fresh one.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ProtoBuf.Meta;
using SLib.Logger;
using SLib.ProtoTools;
using SLib.TDMessage.Core;

namespace JalneNia.MessageClasses.Standard
{
    public class JalneNiaMessageClientHelper : MessageClientHelper<TdMessage>
    {
        private static readonly object m_SyncRoot = new object();
        /// <summary>
        /// Volatile so the unlocked null check in Instance sees a fully published object written by
        /// another thread.
        /// </summary>
        private static volatile JalneNiaMessageClientHelper m_Instance;
        private static bool m_IsPreparedForProtobuf;
        private readonly ILogWrapper m_Log = LogWrapperManager.GetLogWrapper(MethodBase.GetCurrentMethod().DeclaringType);

        static JalneNiaMessageClientHelper()
        {
            PrepareForProtobuf();
        }

        private JalneNiaMessageClientHelper()
        {}

        public static JalneNiaMessageClientHelper Instance
        {
            get
            {
                if (m_Instance != null)
                    return m_Instance;

                // The second check under the lock stops two threads that both saw null from each
                // creating a helper.
                lock (m_SyncRoot)
                {
                    if (m_Instance == null)
                        m_Instance = new JalneNiaMessageClientHelper();
                }

                return m_Instance;
            }
        }

        public static void KillInstance()
        {
            if (m_Instance == null)
                return;

            lock (m_SyncRoot)
            {
                if (m_Instance != null)
                {
                    m_Instance.Dispose();
                    m_Instance = null;
                }
            }
        }

        private static void PrepareForProtobuf()
        {
            if (m_IsPreparedForProtobuf)
                return;

            var type = typeof (TdMessage);
            // Registers subtypes found in TdMessage's own assembly on the default protobuf-net
            // model for TdMessage; types in other assemblies are not passed here.
            SerializeTools.AddSubTypesToMetaType(type, type.Assembly, RuntimeTypeModel.Default[type]);
            m_IsPreparedForProtobuf = true;
        }

        public void InitMessenger(IMessengerSettings settings)
        {
            base.InitMessenger(settings.MessengerProvider, settings.MessengerBrokerName, settings.MessengerHost, settings.MessengerPort, 
                               settings.MessengerUser, settings.MessengerPassword);
        }

        public void BroadcastMessage(object sender, TdMessage message)
        {
            // The routing key is the port id as text, or an empty string when the message is not
            // an IPortMessage, because formatting a null long? yields empty.
            base.BroadcastMessage(sender, message.Name, message, string.Format("{0}", (message as IPortMessage)?.PortId), fireAndForget: false);
        }

        public void BroadcastMessage(object sender, string messagesString)
        {
            var messages = MessageUtils.ParseMessages(messagesString);
            foreach (var message in messages)
            {
                // Each message is sent on its own, so one failure is logged and the rest still go
                // out.
                try
                {
                    BroadcastMessage(sender, message);
                }
                catch (Exception exc)
                {
                    m_Log.Warn("Failed to broadcast a message.", exc);
                }
            }
        }

        public Task BroadcastMessageAsync(object sender, string messagesString)
        {
            // Runs the whole parse-and-send on the inherited m_MessageTaskScheduler; the task
            // completes once every parsed message has been tried.
            return Task.Factory.StartNew(() => BroadcastMessage(sender, messagesString), CancellationToken.None, 
                                         TaskCreationOptions.None, m_MessageTaskScheduler);
        }

        public Task BroadcastMessageAsync(object sender, TdMessage message)
        {
            return Task.Factory.StartNew(() => BroadcastMessage(sender, message), CancellationToken.None, 
                                         TaskCreationOptions.None, m_MessageTaskScheduler);
        }
    }
}
