/*
 * Notification about a locked object for a port, carrying ids, the user login and timestamps. Its
 * DateTime properties are views over string properties: only the strings are serialized, and the
 * getters parse them on each read.
 */
using System;
using ProtoBuf;

namespace JalneNia.MessageClasses.Standard
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic, SkipConstructor = true)]
    public class LockObjectMessage : BasePortNotificationMessage
    {
        public long? Id { get; set; }
        public long LockObjectID { get; set; }
        public long RefUser { get; set; }
        public string UserLogin { get; set; }
        public string LockObjectType { get; set; }
        public string LockObjectNumber { get; set; }
        public string CreatedOnString { get; set; }

        /// <summary>
        /// Kept off the wire by ProtoIgnore. The getter throws, wrapping the cause, if
        /// CreatedOnString is null or unparseable. The setter writes DateTimeFormat, which drops
        /// milliseconds.
        /// </summary>
        [ProtoIgnore]
        public DateTime CreatedOn 
        {
            get
            {
                try
                {
                    return TdMessage.ConvertToDateTime(CreatedOnString);
                }
                catch (Exception exc)
                {
                    throw new Exception(string.Format("Wrong LockObjectMessage CreatedOnString format: {0}.", CreatedOnString), exc);
                }
            }
            set { CreatedOnString = TdMessage.ConvertToString(value); }
        }

        public string UpdatedOnString { get; set; }

        /// <summary>
        /// Same pattern as CreatedOn: reads parse UpdatedOnString each time, so a bad value fails
        /// only when read, not when received.
        /// </summary>
        [ProtoIgnore]
        public DateTime UpdatedOn
        {
            get
            {
                try
                {
                    return TdMessage.ConvertToDateTime(UpdatedOnString);
                }
                catch (Exception exc)
                {
                    throw new Exception(string.Format("Wrong LockObjectMessage UpdatedOnString format: {0}.", UpdatedOnString), exc);
                }
            }
            set { UpdatedOnString = TdMessage.ConvertToString(value); }
        }
        public bool IsActive { get; set; }

        /// <summary>
        /// Sets only the port and the action; all other properties start at their defaults.
        /// </summary>
        public LockObjectMessage(long portId, NotificationMessageActionEnum notificationMessageAction) :
            base(portId, notificationMessageAction)
        { }
    }
}
