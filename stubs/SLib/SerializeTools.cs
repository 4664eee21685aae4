// Stand-in for the maker's SLib library, which no registry serves: only the member that src/ calls.
using System;
using System.Linq;
using System.Reflection;
using ProtoBuf.Meta;

namespace SLib.ProtoTools
{
    public static class SerializeTools
    {
        /// <summary>
        /// Registers every class of the assembly that derives from the type as a protobuf subtype,
        /// down the whole hierarchy. Subtype numbers follow the base's own field numbers, in the
        /// order of the full type names, so that every process gives the same numbers.
        /// </summary>
        public static void AddSubTypesToMetaType(Type type, Assembly assembly, MetaType metaType)
        {
            var fieldNumber = metaType.GetFields().Select(field => field.FieldNumber).DefaultIfEmpty(0).Max();
            foreach (var subType in assembly.GetTypes().Where(t => t.IsClass && t.BaseType == type).OrderBy(t => t.FullName, StringComparer.Ordinal))
            {
                metaType.AddSubType(++fieldNumber, subType);
                AddSubTypesToMetaType(subType, assembly, RuntimeTypeModel.Default[subType]);
            }
        }
    }
}
