/*
 * Exposes the port id, which the routing key and broadcast code read.
 */
namespace JalneNia.MessageClasses.Standard
{
    public interface IPortMessage
    {
        long PortId { get; set; }
    }
}
