/*
 * Carries one GPS-related notice tying a port, chauffeur, vehicle, booking and device id together
 * as a protobuf-net contract on BasePortMessage. ImplicitFields.AllPublic numbers the public
 * properties implicitly, so only they travel.
 */
using System;
using ProtoBuf;

namespace JalneNia.MessageClasses.Standard
{
    /// <summary>
    /// SkipConstructor lets protobuf-net build instances on deserialization without running the
    /// constructor below.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic, SkipConstructor = true)]
    public class CustomerGPSMessage : BasePortMessage
    {
        public long ChauffeurId { get; set; }
        public long VehicleId { get; set; }
        public long BookingId { get; set; }
        public string DeviceId { get; set; }

        public CustomerGPSMessage(long portId, long chauffeurId, long vehicleId, long bookingId, DateTime messageDate, string deviceId)
            : base(portId)
        {
            ChauffeurId = chauffeurId;
            VehicleId = vehicleId;
            BookingId = bookingId;
            DeviceId = deviceId;
        }

        public override string ToString()
        {
            return string.Format("CustomerGPSMessage Port:{0} Chauffeur:{1} Vehicle:{2} Booking:{3} DeviceId:{4}", PortId, ChauffeurId, VehicleId, BookingId, DeviceId);
        }
    }
}
