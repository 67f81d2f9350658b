// Stand-ins for the C++/CLI start-up types (the compiler's implementation details) that only
// NativeModule.cs names. They exist so that NativeModule.cs compiles as it was written; nothing runs them.
using System;

namespace CrtImplementationDetails
{
    public struct LanguageSupport { }

    public static class Progress
    {
        public enum State
        {
            Uninitialized,
            Started,
            Completed
        }
    }

    public class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message) : base(message) { }

        public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }

        public Exception NestedException { get; }
    }

    public static class ModuleUninitializer
    {
        public static class _ModuleUninitializer
        {
            public static void AddHandler(EventHandler handler) { }
        }
    }

    public class ThisModule { }
}
