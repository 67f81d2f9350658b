// Stand-ins for types that only NativeModule.cs names: the C++ standard library (MSVC STL) types of the native half. They exist so that
// NativeModule.cs compiles as it was written; nothing in the library uses them and they hold no data.
namespace std
{
    public struct exception { }
    public struct runtime_error { }
    public struct system_error { }
    public struct _Lockit { }
    public struct _Container_base0 { }
    public struct _Iterator_base0 { }
    public struct _Iterator_base12 { }
    public struct _Nonscalar_ptr_iterator_tag { }
    public struct _Exception_ptr { }
    public struct ios_base
    {
        public struct failure { }
    }
    public struct locale
    {
        public struct facet { }
    }
}
