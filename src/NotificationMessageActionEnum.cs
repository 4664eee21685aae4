/*
 * The action a notification reports; explicit values fix each member's stored number.
 */
namespace JalneNia.MessageClasses.Standard
{
    public enum NotificationMessageActionEnum
    {
        Create = 0,

        Update = 1,

        Delete = 2
    }
}
