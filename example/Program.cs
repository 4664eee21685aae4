/*
 * Reads broker settings from environment variables and starts the shared message client with them.
 * It then parses the command-line arguments as message text, prints each parsed message with its
 * routing key, broadcasts it, and finally shuts the client down.
 */
using System;
using JalneNia.MessageClasses.Standard;

namespace JalneNia.MessageClasses.Example
{
    /// <summary>
    /// The broker from the environment, with defaults for a local RabbitMQ.
    /// </summary>
    internal class EnvironmentMessengerSettings : IMessengerSettings
    {
        /// <summary>
        /// The default is used only when the variable is unset.
        /// </summary>
        private static string Get(string name, string defaultValue) => Environment.GetEnvironmentVariable(name) ?? defaultValue;

        public string MessengerProvider => Get("MESSENGER_PROVIDER", "RabbitMQ");
        public string MessengerBrokerName => Get("MESSENGER_BROKER_NAME", "jalnenia.example");
        public string MessengerHost => Get("MESSENGER_HOST", "localhost");
        /// <summary>
        /// The port is parsed on each read, so a non-numeric MESSENGER_PORT makes int.Parse throw
        /// FormatException.
        /// </summary>
        public int MessengerPort => int.Parse(Get("MESSENGER_PORT", "5672"));
        public string MessengerUser => Get("MESSENGER_USER", "guest");
        public string MessengerPassword => Get("MESSENGER_PASSWORD", "guest");
    }

    internal static class Program
    {
        /// <summary>
        /// Parses the messages in its argument and broadcasts each one.
        /// </summary>
        private static void Main(string[] args)
        {
            var client = JalneNiaMessageClientHelper.Instance;
            client.InitMessenger(new EnvironmentMessengerSettings());

            // The arguments are rejoined with the message delimiter so that each argument is read
            // as its own item, for example A and B become A, delimiter, B.
            foreach (var message in MessageUtils.ParseMessages(string.Join(MessageUtils.MessagesDelimiter, args)))
            {
                Console.WriteLine("{0} -> routing key \"{1}\"", message, message.GetRoutingKey());
                client.BroadcastMessage(typeof(Program), message);
            }

            // Releases the shared client once every message has been sent.
            JalneNiaMessageClientHelper.KillInstance();
        }
    }
}
