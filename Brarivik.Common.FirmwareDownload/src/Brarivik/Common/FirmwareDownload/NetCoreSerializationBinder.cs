/*
 * Json.NET binder that writes type names as the default binder does, except that for a type
 * carrying TypeForwardedFromAttribute the assembly name becomes the one that attribute names, so
 * the written name points at the assembly the type was forwarded from.
 */
using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Serialization;

namespace Brarivik.Common.FirmwareDownload
{
    public class NetCoreSerializationBinder : DefaultSerializationBinder
    {
        public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            base.BindToName(serializedType, out assemblyName, out typeName);
            var forwardedAttribute = Attribute.GetCustomAttribute((System.Reflection.MemberInfo)serializedType, typeof(TypeForwardedFromAttribute), false) as TypeForwardedFromAttribute;
            if (forwardedAttribute != null)
            {
                assemblyName = forwardedAttribute.AssemblyFullName;
            }
        }
    }
}
