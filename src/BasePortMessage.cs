using ProtoBuf;

namespace JalneNia.MessageClasses.Standard
{
    /// <summary>
    /// Base of the messages that belong to a port. PortId goes on the wire and is the routing key.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic, SkipConstructor = true)]
    public class BasePortMessage : TdMessage, IPortMessage
    {
        public long PortId { get; set; }

        public BasePortMessage(long portId)
        {
            PortId = portId;
        }
    }
}
