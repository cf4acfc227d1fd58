/*
 * Names types for Json.NET type metadata; when a type carries TypeForwardedFromAttribute, the
 * written assembly name becomes the one recorded there, so readers expecting that assembly can
 * still resolve the type.
 */
using Newtonsoft.Json.Serialization;
using System;

namespace Brarivik.Common.FirmwareDownload
{
    public class NetCoreSerializationBinder : DefaultSerializationBinder
    {
        public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            base.BindToName(serializedType, out assemblyName, out typeName);

            var attr = Attribute.GetCustomAttribute(serializedType, typeof(System.Runtime.CompilerServices.TypeForwardedFromAttribute), false) as System.Runtime.CompilerServices.TypeForwardedFromAttribute;
            if (attr != null)
            {
                // Only the assembly name is replaced; the type name from the base binder stays as
                // it was.
                assemblyName = attr.AssemblyFullName;
            }
        }
    }
}
