// Stand-in for Apex Utility AI (its attributes): ApexSerialization marks a field the AI editor
// saves, FriendlyName gives a scorer its name in the editor. Both are markers only here.
using System;

namespace Apex.Serialization
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ApexSerializationAttribute : Attribute
    {
        public object defaultValue;
    }
}

namespace Apex.AI
{
    public class FriendlyNameAttribute : Attribute
    {
        public FriendlyNameAttribute(string name) { }
        public FriendlyNameAttribute(string name, string description) { }
    }
}
