// Stand-in for the maker's C2Common.Testing URL markers: a class marked UrlClass has properties
// marked Url that give web links, which link checks can find by reflection.
using System;

namespace C2Common.Testing
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class UrlClassAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class UrlAttribute : Attribute
    {
    }
}
