// Stand-in for the maker's SLib library, which no registry serves: a broker client over RabbitMQ,
// with only the members that src/ calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ProtoBuf;
using RabbitMQ.Client;

namespace SLib.TDMessage.Core
{
    /// <summary>
    /// Publishes protobuf-serialized messages to a topic exchange. A message's properties carry its
    /// full type name (Type) and its name (the "name" header). Sends from several threads are
    /// serialized on one channel.
    /// </summary>
    public abstract class MessageClientHelper<T> : IDisposable where T : class
    {
        protected readonly TaskScheduler m_MessageTaskScheduler = new ConcurrentExclusiveSchedulerPair().ExclusiveScheduler;
        private readonly object m_ChannelLock = new object();
        private IConnection m_Connection;
        private IModel m_Channel;
        private string m_BrokerName;

        /// <summary>
        /// The provider names the kind of broker; this client speaks only to RabbitMQ. The broker
        /// name is the topic exchange that messages are published to.
        /// </summary>
        public void InitMessenger(string provider, string brokerName, string host, int port, string user, string password)
        {
            var factory = new ConnectionFactory { HostName = host, Port = port, UserName = user, Password = password };
            lock (m_ChannelLock)
            {
                m_Connection = factory.CreateConnection();
                m_Channel = m_Connection.CreateModel();
                m_Channel.ExchangeDeclare(brokerName, ExchangeType.Topic, durable: true);
                m_Channel.ConfirmSelect();
                m_BrokerName = brokerName;
            }
        }

        /// <summary>
        /// Unless fireAndForget, waits for the broker to confirm the message.
        /// </summary>
        public void BroadcastMessage(object sender, string name, T message, string routingKey, bool fireAndForget)
        {
            byte[] body;
            using (var stream = new MemoryStream())
            {
                Serializer.NonGeneric.Serialize(stream, message);
                body = stream.ToArray();
            }

            lock (m_ChannelLock)
            {
                if (m_Channel == null)
                    throw new InvalidOperationException("The messenger is not initialized: call InitMessenger first.");

                var properties = m_Channel.CreateBasicProperties();
                properties.Type = message.GetType().FullName;
                properties.Headers = new Dictionary<string, object> { { "name", name } };
                m_Channel.BasicPublish(m_BrokerName, routingKey, properties, body);
                if (!fireAndForget)
                    m_Channel.WaitForConfirmsOrDie();
            }
        }

        public void Dispose()
        {
            lock (m_ChannelLock)
            {
                m_Channel?.Close();
                m_Connection?.Close();
                m_Channel = null;
                m_Connection = null;
            }
        }
    }
}
