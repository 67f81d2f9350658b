// Stand-ins for the helpers and globals that only NativeModule.cs names: the MSVC runtime, ATL, STL
// and C++/CLI start-up functions that were not inlined into it. They exist so that NativeModule.cs
// compiles as it was written; the native half they belong to is not here, so the functions throw
// NotSupportedException, except AtlThrow, which raises the HRESULT as ATL does.
using System;
using System.Runtime.InteropServices;
using ATL;
using CrtImplementationDetails;
using std;
using CLonDeviceDef = CFindLonDevices.CLonDeviceDef;

internal enum __enative_startup_state
{
    __uninitialized,
    __initializing,
    __initialized
}

internal partial class NativeModule
{
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;
    internal static int domainCount;
    internal static bool defaultDomainInitializedPerProcess, defaultDomainNeedsUninitialization;
    internal static bool defaultDomainInitializedNative, defaultDomainStartedNative;
    internal static uint __exit_list_size;
    internal unsafe static delegate*<void>* __onexitbegin_m;
    internal unsafe static delegate*<void>* __onexitend_m;

    static Exception NativeHalfMissing()
    {
        return new NotSupportedException("The native half of this library is not present.");
    }

    /// <summary>
    /// Unlike ATL's AtlThrow, which throws a CAtlException carrying the HRESULT, this stub throws
    /// the managed exception that Marshal.GetExceptionForHR maps the code to, for example
    /// OutOfMemoryException for E_OUTOFMEMORY or a COMException for a code with no specific
    /// mapping.
    /// </summary>
    internal static void AtlThrow(int hr) { throw Marshal.GetExceptionForHR(hr); }

    internal static object GetLockObject() { throw NativeHalfMissing(); }
    internal static void ReleaseLockObject() { throw NativeHalfMissing(); }
    internal static void SetLockHandle(object value) { throw NativeHalfMissing(); }
    internal unsafe static void InitializeStages(LanguageSupport* h) { throw NativeHalfMissing(); }
    internal static void UninitializeProcess() { throw NativeHalfMissing(); }
    internal static void InitializeDefaultAppDomainCore() { throw NativeHalfMissing(); }
    internal static bool HasNative() { throw NativeHalfMissing(); }
    internal static bool HasPerProcess() { throw NativeHalfMissing(); }
    internal static void ReleaseManagedClassFactories() { throw NativeHalfMissing(); }
    internal unsafe static int _atexit_m(delegate*<void> func) { throw NativeHalfMissing(); }
    internal static void _exit_callback() { throw NativeHalfMissing(); }
    internal static void _app_exit_callback() { throw NativeHalfMissing(); }

    internal unsafe static CStringData* SimpleStringCloneData(CStringData* data) { throw NativeHalfMissing(); }
    internal unsafe static void SimpleStringSetString(CSimpleString* h, char* pszSrc, int length) { throw NativeHalfMissing(); }
    internal unsafe static void SimpleStringSetStringAlt(CSimpleString* h, char* pszSrc, int length) { throw NativeHalfMissing(); }
    internal unsafe static void SimpleStringTruncate(CSimpleString* h, int length) { throw NativeHalfMissing(); }
    internal unsafe static void SimpleStringConstruct(CSimpleString* h, char* pch, int length, IAtlStringMgr* mgr) { throw NativeHalfMissing(); }
    internal unsafe static void SimpleStringAssign(CSimpleString* h, CSimpleString* src) { throw NativeHalfMissing(); }
    internal unsafe static void SimpleStringFork(CSimpleString* h, int length) { throw NativeHalfMissing(); }
    internal unsafe static void SimpleStringReallocate(CSimpleString* h, int length) { throw NativeHalfMissing(); }
    internal unsafe static int CStringLoadString(CString* h, HINSTANCE__* instance, uint id) { throw NativeHalfMissing(); }
    internal unsafe static HINSTANCE__* FindStringResourceInstance(uint id, ushort language) { throw NativeHalfMissing(); }
    internal unsafe static ATLSTRINGRESOURCEIMAGE* GetStringResourceImage(HINSTANCE__* instance, HRSRC__* resource, uint id) { throw NativeHalfMissing(); }
    internal unsafe static CString* CStringTrimLeft(CString* h, char* pszTargets) { throw NativeHalfMissing(); }

    internal unsafe static CLonDeviceDef* AllocateLonDeviceDefs(uint count, int hint) { throw NativeHalfMissing(); }
    internal unsafe static CLonDeviceDef* UninitializedCopy(LonDeviceDefIterator first, LonDeviceDefIterator last, CLonDeviceDef* dest, LonDeviceDefAllocator* al, _Nonscalar_ptr_iterator_tag category) { throw NativeHalfMissing(); }
    internal unsafe static PacketListNod._Node* AllocatePacketListNodes(uint count, int hint) { throw NativeHalfMissing(); }
    internal unsafe static AddressTreeNod._Node* AllocateAddressTreeNodes(uint count, int hint) { throw NativeHalfMissing(); }
    internal unsafe static void TreeUncheckedIteratorIncrement(AddressTreeUncheckedIterator* h) { throw NativeHalfMissing(); }
    internal unsafe static char* AllocateChars(uint count, int hint) { throw NativeHalfMissing(); }
    internal unsafe static WString* WStringAssign(WString* h, WString* right, uint position, uint count) { throw NativeHalfMissing(); }
    internal unsafe static void IteratorBaseAssign(_Iterator_base12* h, _Iterator_base12* right) { throw NativeHalfMissing(); }

    internal unsafe static bool ImportHexDumpReadLine(CImportHexDump* h, char* line) { throw NativeHalfMissing(); }
    internal unsafe static CGSLonPacket* ImportHexDumpNewPacket(CImportHexDump* h) { throw NativeHalfMissing(); }
    internal unsafe static void ImportHexDumpExDestroy(CImportHexDumpEx* h) { throw NativeHalfMissing(); }
}
