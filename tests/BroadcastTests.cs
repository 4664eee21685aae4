/*
 * These are integration tests that broadcast through the helper's singleton to a RabbitMQ broker
 * on localhost and read the deliveries back. The constructor starts the messenger and opens a
 * second, listening connection. It declares a fresh queue and binds it to the test exchange.
 * Receive pulls one delivery, checks its routing key and name header, and rebuilds the message
 * from the Type property and the body. Dispose kills the singleton and closes the listening
 * connection.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using RabbitMQ.Client;
using Xunit;

namespace JalneNia.MessageClasses.Standard.Tests
{
    /// <summary>
    /// Every test that uses the helper's singleton is in this class, so that none run in parallel.
    /// Each one starts the messenger against the local broker and listens on a queue of its own.
    /// </summary>
    public class BroadcastTests : IDisposable
    {
        private class LocalBrokerSettings : IMessengerSettings
        {
            public string MessengerProvider => "RabbitMQ";
            public string MessengerBrokerName => "jalnenia.tests";
            public string MessengerHost => "localhost";
            public int MessengerPort => 5672;
            public string MessengerUser => "guest";
            public string MessengerPassword => "guest";
        }

        private readonly IConnection m_Connection;
        private readonly IModel m_Channel;
        private readonly string m_Queue;

        public BroadcastTests()
        {
            var settings = new LocalBrokerSettings();
            JalneNiaMessageClientHelper.Instance.InitMessenger(settings);
            // This connection is separate from the helper's own and is used only to read what the
            // helper publishes.
            m_Connection = new ConnectionFactory { HostName = settings.MessengerHost, Port = settings.MessengerPort, UserName = settings.MessengerUser, Password = settings.MessengerPassword }.CreateConnection();
            m_Channel = m_Connection.CreateModel();
            // QueueDeclare with no arguments gets a server-named, exclusive, auto-deleted queue,
            // so each test starts empty and the queue goes away with the connection.
            m_Queue = m_Channel.QueueDeclare().QueueName;
            // The "#" pattern matches every routing key, including the empty key that maintenance
            // messages are expected under.
            m_Channel.QueueBind(m_Queue, settings.MessengerBrokerName, "#");
        }

        public void Dispose()
        {
            JalneNiaMessageClientHelper.KillInstance();
            m_Connection.Close();
        }

        private TdMessage Receive(string routingKey)
        {
            // BasicGet returns null on an empty queue, so a missing message fails at
            // Assert.NotNull, and autoAck removes the delivery at once.
            var delivery = m_Channel.BasicGet(m_Queue, autoAck: true);
            Assert.NotNull(delivery);
            Assert.Equal(routingKey, delivery.RoutingKey);
            var message = TdMessage.Deserialize(delivery.BasicProperties.Type, delivery.Body.ToArray());
            // RabbitMQ hands string header values back as byte arrays, which is why the header is
            // decoded as UTF-8 before comparing.
            Assert.Equal(message.Name, Encoding.UTF8.GetString((byte[])delivery.BasicProperties.Headers["name"]));
            return message;
        }

        [Fact]
        public void BroadcastDeliversPortAndMaintenanceMessages()
        {
            // The pay query for port 12 is expected under routing key "12", that is, its PortId.
            JalneNiaMessageClientHelper.Instance.BroadcastMessage(this, new PayQueryStausMessage(12, 34, 5));
            JalneNiaMessageClientHelper.Instance.BroadcastMessage(this, new MaintenanceMessage(7, 99));

            var payQuery = (PayQueryStausMessage)Receive("12");
            Assert.Equal(12, payQuery.PortId);
            Assert.Equal(34, payQuery.RefPayQuery);
            Assert.Equal(NotificationMessageActionEnum.Update, payQuery.NotificationMessageAction);
            // The empty routing key is expected because a maintenance message has no port.
            var maintenance = (MaintenanceMessage)Receive("");
            Assert.Equal(99, maintenance.Id);
        }

        [Fact]
        public async Task BroadcastAsyncDeliversTheMessage()
        {
            await JalneNiaMessageClientHelper.Instance.BroadcastMessageAsync(this, new InvoiceStatusMessage(13, 800, 2, 1));

            var invoice = (InvoiceStatusMessage)Receive("13");
            Assert.Equal(800, invoice.InvoiceId);
            Assert.Equal(2, invoice.InvoiceStatusId);
        }

        [Fact]
        public void BroadcastOfTextDeliversTheMessagesItParses()
        {
            // The middle item cannot be parsed, so the test expects it to be skipped and the two
            // good items to still arrive, in order.
            JalneNiaMessageClientHelper.Instance.BroadcastMessage(this, "CustomerGPS|12|3|45|678|05.03.2024 14:07:09|DEV-1##CustomerGPS|x##CustomerGPS|13|4|46|679|05.03.2024 14:08:00|DEV-2");

            Assert.Equal("DEV-1", ((CustomerGPSMessage)Receive("12")).DeviceId);
            Assert.Equal(46, ((CustomerGPSMessage)Receive("13")).VehicleId);
        }

        [Fact]
        public void KillInstanceDisposesTheClient()
        {
            var killed = JalneNiaMessageClientHelper.Instance;
            JalneNiaMessageClientHelper.KillInstance();

            // After KillInstance, Instance gives a new, unstarted client, and both the old client
            // and the new one refuse to broadcast.
            Assert.NotSame(killed, JalneNiaMessageClientHelper.Instance);
            Assert.Throws<InvalidOperationException>(() => killed.BroadcastMessage(this, new MaintenanceMessage(7, 99)));
            Assert.Throws<InvalidOperationException>(() => JalneNiaMessageClientHelper.Instance.BroadcastMessage(this, new MaintenanceMessage(7, 99)));
        }
    }
}
