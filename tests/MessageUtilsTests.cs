/*
 * These are tests of MessageUtils.ParseMessages on items joined by its delimiter. The first test
 * expects the parser name before the first "|" to match without regard to case. The second expects
 * blank input to give an empty list. It also expects unreadable items to be dropped while the rest
 * keep their order: no "|", an empty or unknown name, or a non-numeric field.
 */
using Xunit;

namespace JalneNia.MessageClasses.Standard.Tests
{
    public class MessageUtilsTests
    {
        [Fact]
        public void ParseMessagesReadsCustomerGPSItems()
        {
            var messages = MessageUtils.ParseMessages("CustomerGPS|12|3|45|678|05.03.2024 14:07:09|DEV-1##customergps|13|4|46|679|05.03.2024 14:08:00|DEV-2");

            Assert.Equal(2, messages.Count);
            var first = (CustomerGPSMessage)messages[0];
            // The numeric fields after the name fill PortId, ChauffeurId, VehicleId and BookingId,
            // in that order.
            Assert.Equal(new long[] { 12, 3, 45, 678 }, new[] { first.PortId, first.ChauffeurId, first.VehicleId, first.BookingId });
            Assert.Equal("DEV-1", first.DeviceId);
            Assert.Equal(13, ((CustomerGPSMessage)messages[1]).PortId);
        }

        [Fact]
        public void ParseMessagesSkipsWhatItCannotReadAndKeepsTheRest()
        {
            Assert.Empty(MessageUtils.ParseMessages(" "));

            var messages = MessageUtils.ParseMessages(string.Join(MessageUtils.MessagesDelimiter,
                "CustomerGPS|12|3|45|678|05.03.2024 14:07:09|DEV-1",
                "CustomerGPS 12 3 45",
                "CustomerGPS|13|4|46|679|05.03.2024 14:08:00|DEV-2",
                "|12|3|45|678|05.03.2024 14:07:09|DEV-9",
                "CustomerGPS|14|5|47|680|05.03.2024 14:09:00|DEV-3",
                "NoSuchParser|12|3|45|678|05.03.2024 14:07:09|DEV-9",
                "CustomerGPS|15|6|48|681|05.03.2024 14:10:00|DEV-4",
                "CustomerGPS|12|x|45|678|05.03.2024 14:07:09|DEV-9",
                "CustomerGPS|16|7|49|682|05.03.2024 14:11:00|DEV-5"));

            // Only the five good items survive, and because ConvertAll keeps list order, this also
            // checks that the survivors stay in order.
            Assert.Equal(new[] { "DEV-1", "DEV-2", "DEV-3", "DEV-4", "DEV-5" }, messages.ConvertAll(message => ((CustomerGPSMessage)message).DeviceId));
        }
    }
}
