/*
 * Notification describing a repeating booking for a port: ids, frequency, comments, number, client
 * description, a start date and an optional end date. Dates travel as strings, and the DateTime
 * properties parse or format them on access.
 */
using System;
using ProtoBuf;

namespace JalneNia.MessageClasses.Standard
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic, SkipConstructor = true)]
    public class MultiBookingMessage : BasePortNotificationMessage
    {
        public long MultiBookingId { get; set; }
        public long MultiBookingBookingId { get; set; }
        public long MultiBookingFrequencyId { get; set; }
        public string MultiBookingDOW { get; set; }
        public string MultiBookingComments { get; set; }
        public string MultiBookingNumber { get; set; }
        public string MultiBookingClientDescription { get; set; }
        public string MultiBookingStartDateString { get; set; }

        /// <summary>
        /// The start date is required: a null or blank string makes the getter throw, with the
        /// cause wrapped.
        /// </summary>
        [ProtoIgnore]
        public DateTime MultiBookingStartDate
        {
            get
            {
                try
                {
                    return TdMessage.ConvertToDateTime(MultiBookingStartDateString);
                }
                catch (Exception exc)
                {
                    throw new Exception(string.Format("Wrong MultiBookingMessage MultiBookingStartDateString format: {0}.", MultiBookingStartDateString), exc);
                }
            }
            set { MultiBookingStartDateString = TdMessage.ConvertToString(value); }
        }

        public string MultiBookingEndDateString { get; set; }

        /// <summary>
        /// Optional end date: a null or whitespace string reads as null, and setting null stores a
        /// null string, so absence round-trips.
        /// </summary>
        [ProtoIgnore]
        public DateTime? MultiBookingEndDate
        {
            get
            {
                try
                {
                    return TdMessage.ConvertToDateTimeN(MultiBookingEndDateString);
                }
                catch (Exception exc)
                {
                    throw new Exception(string.Format("Wrong MultiBookingMessage MultiBookingEndDateString format: {0}.", MultiBookingEndDateString), exc);
                }
            }
            set { MultiBookingEndDateString = TdMessage.ConvertToString(value); }
        }

        public bool MultiBookingIsActive { get; set; }

        /// <summary>
        /// Only the port and the action are set here; the booking fields keep their defaults until
        /// assigned.
        /// </summary>
        public MultiBookingMessage(long portId, NotificationMessageActionEnum notificationMessageAction) :
            base(portId, notificationMessageAction)
        { }
    }
}
