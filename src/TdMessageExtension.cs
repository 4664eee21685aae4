/*
 * Gives the port id as text for IPortMessage messages, for example 42 gives "42", and an empty
 * string for any other message.
 */
namespace JalneNia.MessageClasses.Standard
{
    public static class TdMessageExtension
    {
        public static string GetRoutingKey(this TdMessage message)
        {
            return (message is IPortMessage) ? ((IPortMessage) message).PortId.ToString() : string.Empty;
        }
    }
}
