/*
 * Contract for a parser that turns one text item into a TdMessage, or null to drop it.
 */
namespace JalneNia.MessageClasses.Standard
{
    public interface IInterfaceMessage
    {
        TdMessage ParseMessage(string message);
    }
}
