/*
 * Base class for messages, plus the helpers they share. These cover protobuf-net serialization to
 * and from byte arrays, type lookup by name for deserializing, and the date text formats
 * subclasses use to keep DateTime values as strings. Deserialize by name resolves the type across
 * loaded assemblies and checks that it derives from TdMessage. It then hands off to the Type
 * overload, which returns null instead of throwing.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Reflection;
using ProtoBuf;
using SLib.Logger;

namespace JalneNia.MessageClasses.Standard
{
    [ProtoContract(SkipConstructor = true)]
    public class TdMessage
    {
        private static readonly ILogWrapper m_Log = LogWrapperManager.GetLogWrapper(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Holds only types that were found; a name that matches nothing is searched for again
        /// across all assemblies on each call.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Type> m_MessageTypeCache = new ConcurrentDictionary<string, Type>();

        public static byte[] Serialize(TdMessage message)
        {
            using (var stream = new MemoryStream())
            {
                Serializer.NonGeneric.Serialize(stream, message);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// typeName must be namespace-qualified, since Assembly.GetType does not search by short
        /// name; the first loaded assembly that has the type wins.
        /// </summary>
        public static TdMessage Deserialize(string typeName, byte[] bytes)
        {
            Type messageType;
            if (!m_MessageTypeCache.TryGetValue(typeName, out messageType))
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    messageType = assembly.GetType(typeName);
                    if (messageType == null)
                        continue;

                    m_MessageTypeCache.TryAdd(typeName, messageType);
                    break;
                }
            }

            if (messageType == null)
                return null;

            // IsSubclassOf is false for TdMessage itself, so the name of plain TdMessage is
            // rejected too.
            if (!messageType.IsSubclassOf(typeof(TdMessage)))
            {
                m_Log.ErrorFormat("The class \"{0}\" is not derived from the class \"TdMessage\".", typeName);
                return null;
            }

            return Deserialize(messageType, bytes);
        }

        /// <summary>
        /// Returns null for null bytes or for any deserialization error, which is logged; callers
        /// must check for null.
        /// </summary>
        public static TdMessage Deserialize(Type type, byte[] bytes)
        {
            if (bytes == null)
                return null;

            try
            {
                using (var stream = new MemoryStream(bytes))
                {
                    return (TdMessage)Serializer.NonGeneric.Deserialize(type, stream);
                }
            }
            catch (Exception exc)
            {
                m_Log.Error(string.Format("Could not deserialize TdMessage of type:{0}", type), exc);
                return null;
            }
        }

        public const string DateTimeFormatLong = "dd.MM.yyyy HH:mm:ss.fff";
        public const string DateTimeFormat = "dd.MM.yyyy HH:mm:ss";
        public const string DateFormat = "dd.MM.yyyy";

        /// <summary>
        /// The runtime class name, such as "VehicleMessage"; the client helper sends it as the
        /// message name.
        /// </summary>
        public string Name
        {
            get { return GetType().Name; }
        }

        /// <summary>
        /// Tries the fixed formats with the invariant culture first, then falls back to a
        /// culture-dependent parse. A null value throws from Trim and skips the fallback, where
        /// Convert.ToDateTime(null) would return DateTime.MinValue.
        /// </summary>
        public static DateTime ConvertToDateTime(string value, string[] dateFormats = null)
        {
            try
            {
                // Formats are tried in the order given; AssumeLocal treats text without zone
                // information as local time.
                return DateTime.ParseExact(value.Trim(),
                    dateFormats ?? new[] { DateFormat, DateTimeFormat, DateTimeFormatLong },
                    CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
            }
            catch (FormatException)
            {
                // The fallback parses with the current culture, so its result depends on the
                // machine's settings.
                return Convert.ToDateTime(value);
            }
        }

        /// <summary>
        /// Null or blank text reads as null instead of throwing. Other text is parsed as in
        /// ConvertToDateTime, except that the first attempt catches every exception; a failing
        /// fallback still throws.
        /// </summary>
        public static DateTime? ConvertToDateTimeN(string value, string[] dateFormats = null)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;

            try
            {
                return DateTime.ParseExact(value.Trim(),
                    dateFormats ?? new[] { DateFormat, DateTimeFormat, DateTimeFormatLong },
                    CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
            }
            catch
            {
                return Convert.ToDateTime(value);
            }
        }

        /// <summary>
        /// A null value gives a null string; any other value is formatted as in the DateTime
        /// overload.
        /// </summary>
        public static string ConvertToString(DateTime? value, string dateFormat = null)
        {
            return value.HasValue
                ? value.Value.ToString(string.IsNullOrWhiteSpace(dateFormat) ? DateTimeFormat : dateFormat,
                    CultureInfo.InvariantCulture)
                : null;
        }

        /// <summary>
        /// A blank dateFormat means DateTimeFormat, which has no milliseconds; pass
        /// DateTimeFormatLong to keep them.
        /// </summary>
        public static string ConvertToString(DateTime value, string dateFormat = null)
        {
            return value.ToString(string.IsNullOrWhiteSpace(dateFormat) ? DateTimeFormat : dateFormat,
                CultureInfo.InvariantCulture);
        }
    }
}
