namespace JalneNia.MessageClasses.Standard
{
    /// <summary>
    /// Parses "CustomerGPS|portId|chauffeurId|vehicleId|bookingId|messageDate|deviceId", for
    /// example "CustomerGPS|12|3|45|678|05.03.2024 14:07:09|DEV-1". Text it cannot read throws.
    /// </summary>
    public class CustomerGPS : IInterfaceMessage
    {
        public TdMessage ParseMessage(string message)
        {
            var fields = message.Split('|');
            return new CustomerGPSMessage(long.Parse(fields[1]), long.Parse(fields[2]), long.Parse(fields[3]), long.Parse(fields[4]),
                                          TdMessage.ConvertToDateTime(fields[5]), fields[6]);
        }
    }
}
