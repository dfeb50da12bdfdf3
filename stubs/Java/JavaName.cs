// Stand-in helper for Java's separate field and method names: gives a C# field the Java field name it answers to through the bridge.
using System;

namespace JavaStandIns
{
    [AttributeUsage(AttributeTargets.Field)]
    public class JavaName : Attribute
    {
        public readonly string name;
        public JavaName(string name) { this.name = name; }
    }
}
