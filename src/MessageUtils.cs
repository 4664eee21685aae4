/*
 * Turns a text batch into TdMessage objects. The batch is split on "##", and each item starts with
 * a parser class name before '|'. That name picks an IInterfaceMessage implementation, found by
 * reflection and cached by its upper-cased name. Bad items, unknown names and parser failures are
 * logged and skipped, so the result holds only the successfully parsed messages, in input order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using SLib.Logger;

namespace JalneNia.MessageClasses.Standard
{
    public static class MessageUtils
    {
        private static readonly ILogWrapper m_Log = LogWrapperManager.GetLogWrapper(typeof(MessageUtils), useDefaultConfig: false);
        /// <summary>
        /// Maps an upper-cased parser class name to its instance, or to null when no such class
        /// exists, so repeated names skip the reflection scan.
        /// </summary>
        private static readonly ConcurrentDictionary<string, IInterfaceMessage> m_InterfaceMessages = new ConcurrentDictionary<string, IInterfaceMessage>();

        public const string MessagesDelimiter = "##";

        public static List<TdMessage> ParseMessages(string messages)
        {
            var messageList = new List<TdMessage>();

            if (string.IsNullOrWhiteSpace(messages))
                return messageList;

            // RemoveEmptyEntries drops empty pieces: "##A|x####B|y" gives "A|x" and "B|y".
            var arrayMessages = messages.Split(new[] { MessagesDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var item in arrayMessages)
            {
                try
                {
                    if (string.IsNullOrWhiteSpace(item))
                        continue;

                    // The '|' must exist and follow at least one character: "|x" (index 0) and "x"
                    // (index -1) are both rejected.
                    var indexSeparator = item.IndexOf('|');
                    if (indexSeparator < 1)
                    {
                        m_Log.ErrorFormat("Invalid message: {0}. Ignore.", item);
                        continue;
                    }

                    // Matching ignores case: a prefix "abc" becomes the key "ABC".
                    var interfaceMessageKey = item.Substring(0, indexSeparator).ToUpper();
                    if (interfaceMessageKey.Length <= 0)
                    {
                        m_Log.ErrorFormat("Invalid message: {0}. Ignore.", item);
                        continue;
                    }

                    IInterfaceMessage interfaceMessage;
                    if (!m_InterfaceMessages.TryGetValue(interfaceMessageKey, out interfaceMessage))
                    {
                        var interfaceMessageType = typeof(IInterfaceMessage);
                        // Only the assembly that declares IInterfaceMessage is searched, and the
                        // first class implementing it whose upper-cased name equals the key is
                        // used.
                        foreach (var messageType in interfaceMessageType.Assembly.GetTypes())
                            if (messageType.GetInterface(interfaceMessageType.Name) == interfaceMessageType && messageType.Name.ToUpper() == interfaceMessageKey)
                            {
                                // This needs a public parameterless constructor; a failure is
                                // logged and leaves the parser null.
                                try { interfaceMessage = Activator.CreateInstance(messageType) as IInterfaceMessage; }
                                catch (Exception exc)
                                {
                                    m_Log.ErrorFormat("Activator.CreateInstance({0})", messageType.Name, exc);
                                    interfaceMessage = null;
                                }
                                break;
                            }

                        if (interfaceMessage == null)
                        {
                            var indexTilde = item.IndexOf('~');
                            m_Log.ErrorFormat("Could not find declaration of type: {0}. Ignore messages of the type.", indexTilde >= 0 ? item.Substring(0, indexTilde) : item);
                        }

                        // Null is cached as well, so later items with an unknown name are dropped
                        // without another scan.
                        m_InterfaceMessages.TryAdd(interfaceMessageKey, interfaceMessage);
                    }

                    if (interfaceMessage == null)
                        continue;

                    try
                    {
                        // The parser receives the whole item, key prefix included.
                        var message = interfaceMessage.ParseMessage(item);
                        if (message != null)
                            messageList.Add(message);
                    }
                    catch (Exception exc)
                    {
                        m_Log.ErrorFormat("Could not Parse Message: {0}", item, exc);
                    }
                }
                catch (Exception exc)
                {
                    // Any other error is logged here, and the loop goes on with the next item.
                    m_Log.Error("Unexpected error in ParseMessages", exc);
                }
            }

            return messageList;
        }
    }
}
