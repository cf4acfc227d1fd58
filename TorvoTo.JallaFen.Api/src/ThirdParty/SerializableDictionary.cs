using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TorvoTo.JallaFen.Api.ThirdParty
{
    /// <summary>
    /// A Dictionary that data contract serializers write as a list of key/value entries.
    /// </summary>
    [CollectionDataContract(ItemName = "Entry", KeyName = "Key", ValueName = "Value")]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
