// Stand-in for the maker's SLib library, which no registry serves: only the member that src/ uses.
namespace SLib
{
    public enum MaintenanceActionEnum
    {
        Update
    }
}
