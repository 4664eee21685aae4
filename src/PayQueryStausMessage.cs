/*
 * Reports a pay query's status for a port as a protobuf-net notification contract holding two
 * reference ids.
 */
using ProtoBuf;

namespace JalneNia.MessageClasses.Standard
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic, SkipConstructor = true)]
    public class PayQueryStausMessage : BasePortNotificationMessage
    {
        public long RefPayQuery { get; set; }
        public long RefPayQueryStatus { get; set; }

        /// <summary>
        /// The action defaults to Update, so callers may omit it.
        /// </summary>
        public PayQueryStausMessage(long portId, long refPayQuery, long refPayQueryStatus, NotificationMessageActionEnum notificationMessageAction = NotificationMessageActionEnum.Update) : 
            base(portId, notificationMessageAction)
        {
            RefPayQuery = refPayQuery;
            RefPayQueryStatus = refPayQueryStatus;
        }
    }
}
