/*
 * Notification carrying a vehicle's full state for a port: identity, contractor and chauffeur
 * links, insurance and registration details, position, region and four optional dates. Each date
 * is held as a string for serialization. A ProtoIgnore DateTime? view over it reads null for blank
 * text and writes null for a missing value.
 */
using System;
using ProtoBuf;

namespace JalneNia.MessageClasses.Standard
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic, SkipConstructor = true)]
    public class VehicleMessage : BasePortNotificationMessage
    {
        public long VehicleId { get; set; }
        public string VehicleCode { get; set; }
        public string VehicleDescription { get; set; }
        public bool VehicleIsActive { get; set; }
        /// <summary>
        /// Nullable ids keep a missing link distinct from id zero.
        /// </summary>
        public long? VehicleTypeId { get; set; }
        public long? VehicleContractorId { get; set; }
        public long? VehicleChauffeurCurrentId { get; set; }
        public long? VehicleChauffeurDefaultId { get; set; }
        public long? VehicleBookingCurrentId { get; set; }
        public string VehicleChauffeurDelimitedIDs { get; set; }
        public string VehicleColour { get; set; }
        public string VehicleMake { get; set; }
        public string VehicleRego { get; set; }
        public string VehicleInsurancePolicyNo { get; set; }
        public string VehicleInsuranceDetails { get; set; }
        public string VehicleRWC { get; set; }
        /// <summary>
        /// Position is nullable, so an unknown location is not confused with coordinates 0,0.
        /// </summary>
        public double? VehicleLongitude { get; set; }
        public double? VehicleLatitude { get; set; }
        public long? VehicleRegionId { get; set; }
        public long? VehicleRegionCurrentId { get; set; }
        public long? VehicleRefSensitivityLevel { get; set; }
        public string VehicleRegoExpiryDateString { get; set; }

        /// <summary>
        /// The getter throws only for non-blank text that neither the fixed formats nor the current
        /// culture can parse; the raw string is included in the error.
        /// </summary>
        [ProtoIgnore]
        public DateTime? VehicleRegoExpiryDate
        {
            get
            {
                try
                {
                    return TdMessage.ConvertToDateTimeN(VehicleRegoExpiryDateString);
                }
                catch (Exception exc)
                {
                    throw new Exception(string.Format("Wrong VehicleMessage VehicleRegoExpiryDateString format: {0}.", VehicleRegoExpiryDateString), exc);
                }
            }
            set { VehicleRegoExpiryDateString = TdMessage.ConvertToString(value); }
        }

        /// <summary>
        /// Stored with DateTimeFormat, so seconds are kept and milliseconds are dropped.
        /// </summary>
        public string VehicleGPSDateTimeString { get; set; }

        /// <summary>
        /// Reads and writes both go through VehicleGPSDateTimeString, so setting either property
        /// changes what the other returns.
        /// </summary>
        [ProtoIgnore]
        public DateTime? VehicleGPSDateTime
        {
            get
            {
                try
                {
                    return TdMessage.ConvertToDateTimeN(VehicleGPSDateTimeString);
                }
                catch (Exception exc)
                {
                    throw new Exception(string.Format("Wrong VehicleMessage VehicleGPSDateTimeString format: {0}.", VehicleGPSDateTimeString), exc);
                }
            }
            set { VehicleGPSDateTimeString = TdMessage.ConvertToString(value); }
        }

        public string VehicleVacantFromString { get; set; }

        /// <summary>
        /// Same nullable pattern as the other dates: an empty or whitespace string reads as null
        /// rather than failing.
        /// </summary>
        [ProtoIgnore]
        public DateTime? VehicleVacantFrom
        {
            get
            {
                try
                {
                    return TdMessage.ConvertToDateTimeN(VehicleVacantFromString);
                }
                catch (Exception exc)
                {
                    throw new Exception(string.Format("Wrong VehicleMessage VehicleVacantFromString format: {0}.", VehicleVacantFromString), exc);
                }
            }
            set { VehicleVacantFromString = TdMessage.ConvertToString(value); }
        }

        public string VehicleInsuranceExpiryDateString { get; set; }

        /// <summary>
        /// Setting null stores a null string, which reads back as null.
        /// </summary>
        [ProtoIgnore]
        public DateTime? VehicleInsuranceExpiryDate
        {
            get
            {
                try
                {
                    return TdMessage.ConvertToDateTimeN(VehicleInsuranceExpiryDateString);
                }
                catch (Exception exc)
                {
                    throw new Exception(string.Format("Wrong VehicleMessage VehicleInsuranceExpiryDateString format: {0}.", VehicleInsuranceExpiryDateString), exc);
                }
            }
            set { VehicleInsuranceExpiryDateString = TdMessage.ConvertToString(value); }
        }

        /// <summary>
        /// Only the port and the action are set; the constructor leaves every vehicle field at its
        /// default.
        /// </summary>
        public VehicleMessage(long portId, NotificationMessageActionEnum notificationMessageAction) :
            base(portId, notificationMessageAction)
        { }
    }
}
