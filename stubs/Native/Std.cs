// Stand-ins for types that only NativeModule.cs names: the C++ standard library (MSVC STL) types of the native half and the
// containers it instantiates (vector of device definitions, list of packets, set of node addresses, wstring). They exist so that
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

    public struct LonDeviceDefVector { }
    public struct LonDeviceDefVectorVal { }
    public struct LonDeviceDefIterator { }
    public struct LonDeviceDefConstIterator { }
    public struct LonDeviceDefAllocator { }

    public struct PacketList { }
    public struct PacketListVal { }
    public struct PacketListNod
    {
        public struct _Node { }
    }
    public struct PacketListIterator { }
    public struct PacketListConstIterator { }
    public struct PacketListUncheckedIterator { }
    public struct PacketAllocator { }
    public struct PacketListNodeAllocator { }

    public struct AddressTree { }
    public struct AddressTreeVal { }
    public struct AddressTreeNod
    {
        public struct _Node { }
    }
    public struct AddressTreeTraits { }
    public struct AddressTreeIterator { }
    public struct AddressTreeUncheckedIterator { }
    public struct AddressLess { }
    public struct AddressAllocator { }
    public struct AddressTreeNodeAllocator { }

    public struct WString { }
    public struct WStringVal { }
    public struct WCharAllocator { }
}
