/*
 * Names a cached table id, an id and a maintenance action, storing the action as an int.
 */
using SLib;
using ProtoBuf;

namespace JalneNia.MessageClasses.Standard
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class MaintenanceMessage : TdMessage
    {
        public int CachedTableId { get; set; }
        public long Id { get; set; }
        public int MaintenanceActionId { get; set; }

        /// <summary>
        /// protobuf-net runs this on deserialization, because this contract does not set
        /// SkipConstructor.
        /// </summary>
        public MaintenanceMessage()
        {}

        public MaintenanceMessage(int cachedTable, long id, MaintenanceActionEnum maintenanceActionId = MaintenanceActionEnum.Update)
        {
            CachedTableId = cachedTable;
            Id = id;
            MaintenanceActionId = (int) maintenanceActionId;
        }

        /// <summary>
        /// Casts back without a range check, so an int outside MaintenanceActionEnum yields an
        /// unnamed enum value.
        /// </summary>
        public MaintenanceActionEnum GetMaintenanceAction()
        {
            return (MaintenanceActionEnum)MaintenanceActionId;
        }
    }
}
