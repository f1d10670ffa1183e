// Stand-in for the ASCOM Platform's exceptions (namespace ASCOM) that the driver throws to its
// clients, and for its ASCOM.Attributes namespace; neither is served here.
using System;

namespace ASCOM
{
    public class DriverException : Exception
    {
        public DriverException(string message) : base(message) { }
    }

    public class NotConnectedException : DriverException
    {
        public NotConnectedException(string message) : base(message) { }
    }

    public class MethodNotImplementedException : DriverException
    {
        public MethodNotImplementedException(string method) : base(method + " is not implemented") { }
    }

    public class PropertyNotImplementedException : DriverException
    {
        public PropertyNotImplementedException() : base("Property is not implemented") { }
        public PropertyNotImplementedException(string property) : base(property + " is not implemented") { }
    }
}

// The driver names ASCOM.Attributes in a using and uses none of its types.
namespace ASCOM.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServedClassNameAttribute : Attribute
    {
    }
}
