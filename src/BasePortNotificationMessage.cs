using ProtoBuf;

namespace JalneNia.MessageClasses.Standard
{
    /// <summary>
    /// A port message that tells what was done to the object it carries. The action goes on the
    /// wire.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic, SkipConstructor = true)]
    public class BasePortNotificationMessage : BasePortMessage
    {
        public NotificationMessageActionEnum NotificationMessageAction { get; set; }

        public BasePortNotificationMessage(long portId, NotificationMessageActionEnum notificationMessageAction)
            : base(portId)
        {
            NotificationMessageAction = notificationMessageAction;
        }
    }
}
