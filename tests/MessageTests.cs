/*
 * These unit tests need no broker. A module initializer registers the message subtypes before any
 * test runs. The tests then round-trip messages through Serialize and Deserialize and check that
 * Deserialize gives null for input it cannot use. They also check that the date string views drop
 * milliseconds, read blank text as null, and throw on wrong or null text.
 */
using System;
using System.Runtime.CompilerServices;
using SLib;
using Xunit;

namespace JalneNia.MessageClasses.Standard.Tests
{
    public class MessageTests
    {
        /// <summary>
        /// The helper's static constructor registers the subtypes, as it does in a back end that
        /// starts its messenger before it serializes.
        /// </summary>
        [ModuleInitializer]
        internal static void RegisterSubTypes()
        {
            // RunClassConstructor runs the static constructor without creating an instance, and
            // does nothing if it has already run.
            RuntimeHelpers.RunClassConstructor(typeof(JalneNiaMessageClientHelper).TypeHandle);
        }

        [Fact]
        public void MessagesComeBackEqualFromTheirBytes()
        {
            var vehicle = new VehicleMessage(12, NotificationMessageActionEnum.Delete)
            {
                VehicleId = 45, VehicleCode = "V45", VehicleTypeId = 3, VehicleLatitude = -36.85,
                VehicleRegoExpiryDate = new DateTime(2025, 1, 31, 8, 30, 0)
            };
            var copy = (VehicleMessage)TdMessage.Deserialize(typeof(VehicleMessage).FullName, TdMessage.Serialize(vehicle));
            Assert.Equal(12, copy.PortId);
            Assert.Equal(NotificationMessageActionEnum.Delete, copy.NotificationMessageAction);
            Assert.Equal(45, copy.VehicleId);
            Assert.Equal("V45", copy.VehicleCode);
            Assert.Equal(3, copy.VehicleTypeId);
            // VehicleContractorId was never set, so it must come back null rather than zero.
            Assert.Null(copy.VehicleContractorId);
            Assert.Equal(-36.85, copy.VehicleLatitude);
            Assert.Equal(new DateTime(2025, 1, 31, 8, 30, 0), copy.VehicleRegoExpiryDate);

            var maintenance = new MaintenanceMessage(7, 99);
            var maintenanceCopy = (MaintenanceMessage)TdMessage.Deserialize(typeof(MaintenanceMessage).FullName, TdMessage.Serialize(maintenance));
            Assert.Equal(7, maintenanceCopy.CachedTableId);
            Assert.Equal(99, maintenanceCopy.Id);
            Assert.Equal(MaintenanceActionEnum.Update, maintenanceCopy.GetMaintenanceAction());
        }

        [Fact]
        public void DeserializeGivesNullForWhatIsNoMessage()
        {
            var bytes = TdMessage.Serialize(new MaintenanceMessage(7, 99));
            // Both an unknown type name and a real type that is not a message are expected to give
            // null, not an exception.
            Assert.Null(TdMessage.Deserialize("JalneNia.MessageClasses.Standard.NoSuchMessage", bytes));
            Assert.Null(TdMessage.Deserialize(typeof(MessageUtils).FullName, bytes));
            // Here the type is a real message type but the three arbitrary bytes are not a
            // message, and null is expected.
            Assert.Null(TdMessage.Deserialize(typeof(MaintenanceMessage).FullName, new byte[] { 0xFF, 0xFF, 0xFF }));
        }

        [Fact]
        public void DateViewsKeepSecondsAndRejectWrongText()
        {
            var message = new LockObjectMessage(12, NotificationMessageActionEnum.Create)
            {
                CreatedOn = new DateTime(2024, 3, 5, 14, 7, 9, 450)
            };
            // The string view has no milliseconds, and CreatedOn read back also loses the 450
            // milliseconds.
            Assert.Equal("05.03.2024 14:07:09", message.CreatedOnString);
            Assert.Equal(new DateTime(2024, 3, 5, 14, 7, 9), message.CreatedOn);

            // Whitespace-only text reads as a null date instead of throwing.
            var booking = new MultiBookingMessage(12, NotificationMessageActionEnum.Update) { MultiBookingEndDateString = " " };
            Assert.Null(booking.MultiBookingEndDate);

            // This text has a day that does not exist and an out-of-range hour, and the thrown
            // message must quote the text.
            message.CreatedOnString = "31.02.2024 99:00";
            var error = Assert.Throws<Exception>(() => message.CreatedOn);
            Assert.Contains("31.02.2024 99:00", error.Message);

            message.UpdatedOnString = null;
            // Null text throws for UpdatedOn, unlike blank text on the nullable booking end date.
            Assert.Throws<Exception>(() => message.UpdatedOn);
        }
    }
}
