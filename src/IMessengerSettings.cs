namespace JalneNia.MessageClasses.Standard
{
    /// <summary>
    /// The broker connection that JalneNiaMessageClientHelper.InitMessenger opens. The library's
    /// caller implements it.
    /// </summary>
    public interface IMessengerSettings
    {
        string MessengerProvider { get; }
        string MessengerBrokerName { get; }
        string MessengerHost { get; }
        int MessengerPort { get; }
        string MessengerUser { get; }
        string MessengerPassword { get; }
    }
}
