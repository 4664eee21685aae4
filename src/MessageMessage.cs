/*
 * Text message between a user and a chauffeur for a port, with its date sent as a string. The
 * constructor routes the date through the MessageDate setter, so the stored string uses
 * DateTimeFormat and loses milliseconds.
 */
using System;
using ProtoBuf;

namespace JalneNia.MessageClasses.Standard
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic, SkipConstructor = true)]
    public class MessageMessage : BasePortNotificationMessage
    {
        public long Id { get; set; }
        public long RefUser { get; set; }
        public long RefChauffeur { get; set; }
        public string MessageText { get; set; }
        public string DeviceId { get; set; }
        public string CreatedBy { get; set; }
        public string MessageDateString { get; set; }

        /// <summary>
        /// Not serialized; the getter reparses MessageDateString on each read and rethrows any
        /// failure with the raw string in the error text.
        /// </summary>
        [ProtoIgnore]
        public DateTime MessageDate
        {
            get
            {
                try
                {
                    return TdMessage.ConvertToDateTime(MessageDateString);
                }
                catch (Exception exc)
                {
                    throw new Exception(string.Format("Wrong MessageMessage MessageDateString format: {0}.", MessageDateString), exc);
                }
            }
            set { MessageDateString = TdMessage.ConvertToString(value); }
        }

        public bool ChauffeurMessageFlag { get; set; }

        /// <summary>
        /// The action defaults to Update when not given.
        /// </summary>
        public MessageMessage(long port, long id, long refUser, long refChauffeur, DateTime messageDate, string messageText, string createdBy, bool chauffeurMessageFlag, string deviceId, NotificationMessageActionEnum action = NotificationMessageActionEnum.Update)
            : base(port, action)
        {
            Id = id;
            RefUser = refUser;
            RefChauffeur = refChauffeur;
            MessageDate = messageDate;
            MessageText = messageText;
            CreatedBy = createdBy;
            ChauffeurMessageFlag = chauffeurMessageFlag;
            DeviceId = deviceId;
        }

        public override string ToString()
        {
            // Uses the raw string rather than MessageDate, so ToString works even when the date
            // would not parse.
            return string.Format("MessageMessage Port:{0} Chauffeur:{1} Text:{2} Date:{3} DeviceId:{4}", PortId, RefChauffeur, MessageText, MessageDateString, DeviceId);
        }
    }
}
