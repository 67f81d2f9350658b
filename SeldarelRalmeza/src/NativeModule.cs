/*
 * Gives managed code access to native objects for LON devices, packets, network variables,
 * domains, strings and containers. It does this through imports of Win32 and C runtime functions,
 * extern calls into native code in this module, and small helpers that read and write native
 * objects at fixed byte offsets. Every native pointer is handled as a 32-bit int, so all offsets
 * assume 32-bit pointers. The second half runs module lifetime: Initialize counts domains into
 * domainCount, and DomainUnload or Cleanup count them back out and run exit callbacks. Those
 * callbacks sit in encoded-pointer exit lists that _atexit_helper grows under a lock, which
 * AddLockRef creates on first use and RemoveLockRef releases at count zero.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using ATL;
using CrtImplementationDetails;
using Seldarel.Ralmeza.NeuronStructs;
using std;
using CLonDeviceDef = CFindLonDevices.CLonDeviceDef;
using failure = std.ios_base.failure;

internal partial class NativeModule
{
	/// <summary>
	/// Set to 1 at most once, by the Interlocked.Exchange in DomainUnload, so this domain's unload
	/// work runs a single time; ResetUninitialized returns it to 0. FixedAddressValueType keeps
	/// each of these statics at one address so native code can hold pointers to them.
	/// </summary>
	[FixedAddressValueType]
	internal static int uninitialized;

	[FixedAddressValueType]
	internal static Progress.State initializedPerAppDomain;

	[FixedAddressValueType]
	internal static bool isDefaultDomain;

	[FixedAddressValueType]
	internal static Progress.State initializedNative;

	/// <summary>
	/// Nonzero once the module has finished initializing in this domain; DomainUnload does nothing
	/// while it is 0, so a domain that never completed setup skips the unload path.
	/// </summary>
	[FixedAddressValueType]
	internal static int initialized;

	[FixedAddressValueType]
	internal static Progress.State initializedVtables;

	[FixedAddressValueType]
	internal static Progress.State initializedPerProcess;

	/// <summary>
	/// Capacity of the per-appdomain exit list, counted in 4-byte function-pointer slots;
	/// _initatexit_app_domain sets it to 32 for a 128-byte block.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// Start and end of the per-appdomain exit list are stored encoded with EncodePointer and must
	/// pass through DecodePointer before use, as _atexit_helper does.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Raw GCHandle value for the object EnterLock and ExitLock pass to Monitor; null means the
	/// lock has not been created yet.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* lockHandle;

	/// <summary>
	/// Number of outstanding AddLockRef calls; RemoveLockRef releases the lock object when this
	/// falls to 0. It is updated with plain increments, not interlocked operations.
	/// </summary>
	[FixedAddressValueType]
	internal static int lockCount;

	/// <summary>
	/// EncodePointer and DecodePointer form a matched pair: a value stored through EncodePointer is
	/// only meaningful after DecodePointer, which is how the exit-list begin and end fields are
	/// kept.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* DecodePointer(void* Ptr);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_encoded_null")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _encoded_null();

	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* EncodePointer(void* Ptr);

	/// <summary>
	/// Bounded copy imports from the C runtime: memmove_s and memcpy_s take sizes in bytes,
	/// wmemcpy_s takes counts of wide chars. Their integer result is checked by CheckedMemmove,
	/// CheckedWmemcpy or CopyCharsChecked.
	/// </summary>
	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "memmove_s", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int memmove_s(void* p0, uint p1, void* p2, uint p3);

	/// <summary>
	/// Declared without DllImport: the body is native code inside this module, reached through a
	/// direct unmanaged call. The same holds for every extern below that carries only a MethodImpl
	/// attribute.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe HINSTANCE__* GetHInstanceAt(CAtlBaseModule* p0, int p1);

	/// <summary>
	/// FindResourceExW takes the type before the name, while FindResourceW takes the name before
	/// the type. This is why the two GetStringResourceImage overloads pass the string-table type
	/// and the block number in opposite positions.
	/// </summary>
	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "FindResourceExW", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe HRSRC__* FindResourceExW(HINSTANCE__* p0, char* p1, char* p2, ushort p3);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "memcpy_s", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int memcpy_s(void* p0, uint p1, void* p2, uint p3);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "wmemcpy_s", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int wmemcpy_s(char* p0, uint p1, char* p2, uint p3);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "FindResourceW", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe HRSRC__* FindResourceW(HINSTANCE__* p0, char* p1, char* p2);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "LoadResource", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* LoadResource(HINSTANCE__* p0, HRSRC__* p1);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "LockResource", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* LockResource(void* p0);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "SizeofResource", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint SizeofResource(HINSTANCE__* p0, HRSRC__* p1);

	/// <summary>
	/// Atomic increment and decrement on a native int; StringDataAddRef uses the increment on the
	/// reference count 12 bytes into a string data header.
	/// </summary>
	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "InterlockedIncrement", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int InterlockedIncrement(int* p0);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "InterlockedDecrement", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int InterlockedDecrement(int* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "_CxxThrowException", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	/// <summary>
	/// Native conversions between byte buffers and hex text in a CString; this overload takes an
	/// extra character argument, and the one further down omits it.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CString* FormatHexString(CString* p0, byte* p1, int p2, [MarshalAs(UnmanagedType.U2)] char p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int ParseHexString(char* p0, byte* p1, int p2);

	/// <summary>
	/// CValueBin is a native byte container whose first int is its length, which ValueBinGetLength
	/// and ToByteArray read directly.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CValueBin* ValueBinMid(CValueBin* p0, CValueBin* p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte ValueBinGetAt(CValueBin* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ValueBinDestroy(CValueBin* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CValueBin* ValueBinConstruct(CValueBin* p0, CValueBin* p1);

	/// <summary>
	/// Native domain operations; each constructor overload fills caller-provided storage and
	/// returns that same pointer.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DomainSetId(CDomainBase* p0, DomainId* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DomainSetFlag(CDomainBase* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool DomainIsValid(CDomainBase* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DomainGetId(CDomainBase* p0, DomainId* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte* ValueBinGetData(CValueBin* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CDomainBase* DomainConstruct(CDomainBase* p0, DomainStruct* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CDomainBase* DomainConstruct(CDomainBase* p0, CDomainBase* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DomainDestroy(CDomainBase* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CDomainBase* DomainConstruct(CDomainBase* p0, DomainId* p1, byte p2, byte p3, DomainId* p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CDomainBase* DomainConstruct(CDomainBase* p0, DomainId* p1, byte p2, byte p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CDomainBase* DomainConstruct(CDomainBase* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??3@YAXPAX@Z", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void delete(void* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??2@YAPAXI@Z", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* @new(uint p0);

	[DllImport("MSVCP100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?_Xlength_error@std@@YAXPBD@Z", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ThrowLengthError(sbyte* p0);

	/// <summary>
	/// The std::exception constructors and destructor use the thiscall convention because they are
	/// C++ member functions taking the object as their first argument.
	/// </summary>
	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "??0exception@std@@QAE@ABQBD@Z", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe exception* ExceptionConstruct(exception* p0, sbyte** p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "free", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ReleaseMemory(void* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "??1exception@std@@UAE@XZ", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ExceptionDestroy(exception* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "??0exception@std@@QAE@ABV01@@Z", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe exception* ExceptionConstruct(exception* p0, exception* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CLonDeviceDef* LonDeviceDefCopy(CLonDeviceDef* p0, CLonDeviceDef* p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxUnregisterExceptionObject", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxQueryExceptionSize", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxDetectRethrow", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxDetectRethrow(void* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxRegisterExceptionObject", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__CxxExceptionFilter", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[DllImport("MSVCP100.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "?_Orphan_all@_Container_base0@std@@QAEXXZ", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void OrphanAll(_Container_base0* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LonDeviceDefDestroy(CLonDeviceDef* p0);

	/// <summary>
	/// Device search: FindLonDevicesConstruct prepares the object in caller memory and
	/// FindLonDevicesRun performs the search, returning an int.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int FindLonDevicesRun(CFindLonDevices* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CFindLonDevices* FindLonDevicesConstruct(CFindLonDevices* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CString* FormatHexString(CString* p0, byte* p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void VniDeviceClose(CGSVniDevice* p0);

	/// <summary>
	/// VniDeviceOpen reports through an LDVCode status; VniDeviceClose returns nothing.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe LDVCode VniDeviceOpen(CGSVniDevice* p0, char* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CVniLonAnalyzer* VniLonAnalyzerConstruct(CVniLonAnalyzer* p0);

	/// <summary>
	/// Packet accessors marshal their bool result as one byte. PacketGetData and PacketGetRawData
	/// fill a caller-supplied CValueBin and return it.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool PacketGetNpdu(CGSLonPacket* p0, NPDU1* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool PacketGetLpduHeader(CGSLonPacket* p0, LPDUHeader* p1);

	/// <summary>
	/// Builds a packet in caller-provided storage from an index, a timestamp, a byte buffer and
	/// several single-byte fields.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CGSLonPacket* PacketConstruct(CGSLonPacket* p0, int p1, CGSFileTime* p2, byte p3, byte* p4, byte p5, byte p6, byte p7, byte p8);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int PacketGetIndex(CGSLonPacket* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte PacketGetPriority(CGSLonPacket* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte PacketGetDeltaBacklog(CGSLonPacket* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe byte PacketGetAltPath(CGSLonPacket* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CValueBin* PacketGetData(CGSLonPacket* p0, CValueBin* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CValueBin* PacketGetRawData(CGSLonPacket* p0, CValueBin* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int PacketGetDataLength(CGSLonPacket* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe NodeAddress* PacketGetSourceAddress(CGSLonPacket* p0, NodeAddress* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool PacketIsValid(CGSLonPacket* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool PacketIsCrcOk(CGSLonPacket* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe NPDU_ADDR_FMT PacketGetAddressFormat(CGSLonPacket* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe MSG_TYPE PacketGetMessageType(CGSLonPacket* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int PacketGetTransactionId(CGSLonPacket* p0);

	/// <summary>
	/// FileTimeConstruct, FileTimeFromSystemTime and FileTimeToSystemTime move between the packet
	/// timestamp type and _SYSTEMTIME; GetSystemTime supplies the current UTC time.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FileTimeConstruct(CGSFileTime* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CGSFileTime* PacketGetTimestamp(CGSLonPacket* p0, CGSFileTime* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DomainAssign(CDomainBase* p0, CDomainBase* p1);

	/// <summary>
	/// LdvRead takes a buffer and its length, while LdvWrite takes only the buffer pointer; both
	/// report an LDVCode.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe LDVCode LdvWrite(CWldv32DllEx* p0, byte* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe LDVCode LdvRead(CWldv32DllEx* p0, byte* p1, uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void Wldv32Destroy(CWldv32DllEx* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CWldv32DllEx* Wldv32Construct(CWldv32DllEx* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LonInterfaceExDestroy(CGSLonInterfaceEx* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CGSLonInterfaceEx* LonInterfaceExConstruct(CGSLonInterfaceEx* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe LDVCode LdvClose(CWldv32DllEx* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe LDVCode LdvOpen(CWldv32DllEx* p0, char* p1, char* p2);

	/// <summary>
	/// Wide-string search imports. FindChar, FindOneOf, FindString and CStringFindOneOf forward to
	/// them, and each returns null when nothing matches.
	/// </summary>
	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "wcsnlen", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint wcsnlen(char* p0, uint p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "wcschr", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe char* wcschr(char* p0, [MarshalAs(UnmanagedType.U2)] char p1);

	/// <summary>
	/// Upper-cases in place within a buffer size given in characters.
	/// </summary>
	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_wcsupr_s", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int _wcsupr_s(char* p0, uint p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "wcspbrk", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe char* wcspbrk(char* p0, char* p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "wcsstr", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe char* wcsstr(char* p0, char* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void PacketSetIndex(CGSLonPacket* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void PacketDestroy(CGSLonPacket* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ValueBinAssign(CValueBin* p0, CValueBin* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CGSFileTime* FileTimeFromSystemTime(CGSFileTime* p0, _SYSTEMTIME* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CGSLonPacket* PacketCreate(int p0, CGSFileTime* p1, CValueBin* p2, byte p3, byte p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CValueBin* ValueBinConstruct(CValueBin* p0, char* p1, [MarshalAs(UnmanagedType.U2)] char p2);

	/// <summary>
	/// Tokenizer calls: construct over a string and a delimiter character, test TokenizerHasMore,
	/// fetch each token into a caller CString with TokenizerNext, and finish with TokenizerDestroy.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CString* TokenizerNext(CGSTokenizer* p0, CString* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool TokenizerHasMore(CGSTokenizer* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void TokenizerDestroy(CGSTokenizer* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CGSTokenizer* TokenizerConstruct(CGSTokenizer* p0, char* p1, [MarshalAs(UnmanagedType.U2)] char p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ValueBinAppend(CValueBin* p0, CValueBin* p1);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "GetSystemTime", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void GetSystemTime(_SYSTEMTIME* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CValueBin* ValueBinConstruct(CValueBin* p0);

	[DllImport("MSVCP100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?_Xout_of_range@std@@YAXPBD@Z", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ThrowOutOfRange(sbyte* p0);

	/// <summary>
	/// Network-variable and node-management calls marshal their outcome as a one-byte bool; ReadNv
	/// instead fills the CValueBin passed to it and returns it.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool WriteNv(CGSLonInterfaceEx* p0, CNeuronBase* p1, ushort p2, CValueBin* p3, short p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CValueBin* ReadNv(CGSLonInterfaceEx* p0, CValueBin* p1, CNeuronBase* p2, ushort p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool SetNodeState(CGSLonInterface* p0, CNeuronBase* p1, nm_node_state p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool SetNodeMode(CGSLonInterface* p0, CNeuronBase* p1, nm_node_mode p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool UpdateDomain(CGSLonInterface* p0, CNeuronBase* p1, CDomainBase* p2, short p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool FindNodes(CGSLonInterface* p0, short p1, NodeList* p2, byte p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool ReadMemory(CGSLonInterface* p0, CNeuronBase* p1, int p2, byte* p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool QueryNodeByAddress(CGSLonInterface709B* p0, NodeAddress* p1, CNODEWrapper* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool QueryNode(CGSLonInterface* p0, CNODEWrapper* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void NodeWrapperDestroy(CNODEWrapper* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CNODEWrapper* NodeWrapperConstruct(CNODEWrapper* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool QueryStatus(CGSLonInterface* p0, CNeuronBase* p1, status_struct* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe bool SendWink(CGSLonInterface* p0, CNeuronBase* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FileTimeToSystemTime(CGSFileTime* p0, _SYSTEMTIME* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ValueBinSetAt(CValueBin* p0, int p1, byte p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CValueBin* ValueBinConstruct(CValueBin* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void NeuronDestroy(CNeuronBase* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CNvBase* NvBaseConstruct(CNvBase* p0, sNV2* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CNeuronBase* NeuronConstruct(CNeuronBase* p0, CNODEWrapper* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CNeuronBase* NeuronConstruct(CNeuronBase* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int ValueBinCopyFrom(CValueBin* p0, byte* p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CString* ValueBinToString(CValueBin* p0, CString* p1, [MarshalAs(UnmanagedType.U2)] char p2);

	/// <summary>
	/// LocaleCopyConstruct uses FacetIncref so the copied locale holds its own reference to the
	/// shared facet.
	/// </summary>
	[DllImport("MSVCP100.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "?_Incref@facet@locale@std@@QAEXXZ", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FacetIncref(locale.facet* p0);

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "DeleteCriticalSection", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

	/// <summary>
	/// SysStringByteLen gives the byte length so SysAllocStringByteLen can duplicate a BSTR
	/// exactly, embedded nulls included.
	/// </summary>
	[DllImport("OLEAUT32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "SysStringByteLen", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint SysStringByteLen(char* p0);

	[DllImport("OLEAUT32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "SysAllocStringByteLen", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe char* SysAllocStringByteLen(sbyte* p0, uint p1);

	[DllImport("OLEAUT32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VariantCopy", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "memmove", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* memmove(void* p0, void* p1, uint p2);

	[DllImport("MSVCP100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__ExceptionPtrCopy", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __ExceptionPtrCopy(void* p0, void* p1);

	[DllImport("MSVCP100.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "??0_Lockit@std@@QAE@H@Z", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe _Lockit* LockitConstruct(_Lockit* p0, int p1);

	[DllImport("MSVCP100.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "??1_Lockit@std@@QAE@XZ", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LockitDestroy(_Lockit* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* _getFiberPtrId();

	/// <summary>
	/// _cexit runs C runtime termination without ending the process, which
	/// UninitializeDefaultDomain relies on; _amsg_exit and terminate end the program.
	/// </summary>
	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_amsg_exit", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _amsg_exit(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "Sleep", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "_cexit", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__FrameUnwindFilter", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "terminate", ExactSpelling = false, PreserveSig = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void terminate();

	/// <summary>
	/// Domain objects hold the node number at byte 11, the subnet at byte 10 and the domain id
	/// length at byte 12. These accessors touch those bytes directly, so any change to the native
	/// layout must be mirrored here.
	/// </summary>
	internal static unsafe byte GetDomainNode(CDomainBase* h)
	{
		return *((byte*)h + 11);
	}

	internal unsafe static void SetDomainNode(CDomainBase* h, byte newValue)
	{
		*((byte*)h + 11) = newValue;
	}

	internal unsafe static byte GetDomainSubnet(CDomainBase* h)
	{
		return *((byte*)h + 10);
	}

	internal unsafe static void SetDomainSubnet(CDomainBase* h, byte newValue)
	{
		*((byte*)h + 10) = newValue;
	}

	internal unsafe static byte GetDomainIdLength(CDomainBase* h)
	{
		return *((byte*)h + 12);
	}

	/// <summary>
	/// The decoder begins with an embedded CValueBin, so destroying the decoder means destroying
	/// that value at the same address.
	/// </summary>
	internal unsafe static void DecodeMgmtMsgDestroy(CDecodeNwMgmtMsg* h)
	{
		ValueBinDestroy((CValueBin*)h);
	}

	/// <summary>
	/// Byte 21 is the validity flag that MapMgmtMsgCode sets, and byte 22 is the extended flag it
	/// sets for codes 33 and above.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsMgmtMsgValid(CDecodeNwMgmtMsg* h)
	{
		return *(sbyte*)((byte*)h + 21) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsMgmtMsgExtended(CDecodeNwMgmtMsg* h)
	{
		return *(sbyte*)((byte*)h + 22) != 0;
	}

	/// <summary>
	/// The first int is the embedded CValueBin's length. An empty buffer is never an escape
	/// message; otherwise the first data byte is compared with 126.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsEscapeMessage(CDecodeNwMgmtMsg* h)
	{
		if (*(int*)h != 0)
		{
			return ValueBinGetAt((CValueBin*)h, 0) == 126;
		}
		return false;
	}

	/// <summary>
	/// Rewrites the code byte at offset 20 in place and sets the valid (21) and extended (22)
	/// bytes. The switch is on code - 1, so code 0 gives -1 and, like codes 31, 32 and anything
	/// above 62, matches no case and leaves all three bytes untouched. Example: code 5 becomes 101,
	/// valid 1, extended 0; code 33 becomes 97 with extended 1.
	/// </summary>
	internal unsafe static void MapMgmtMsgCode(CDecodeNwMgmtMsg* h)
	{
		byte code = *((byte*)h + 20);
		switch (code - 1)
		{
		// Codes 1 to 16 are shifted up by 96, so 16 becomes 112.
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
		case 10:
		case 11:
		case 12:
		case 13:
		case 14:
		case 15:
			*(sbyte*)((byte*)h + 20) = (sbyte)(code + 96);
			*(sbyte*)((byte*)h + 21) = 1;
			*(sbyte*)((byte*)h + 22) = 0;
			break;
		// Codes 17 to 20 get code 0 yet are still marked valid.
		case 16:
		case 17:
		case 18:
		case 19:
			*(sbyte*)((byte*)h + 20) = 0;
			*(sbyte*)((byte*)h + 21) = 1;
			*(sbyte*)((byte*)h + 22) = 0;
			break;
		// Codes 21 to 30 use the same +96 shift as codes 1 to 16.
		case 20:
		case 21:
		case 22:
		case 23:
		case 24:
		case 25:
		case 26:
		case 27:
		case 28:
		case 29:
			*(sbyte*)((byte*)h + 20) = (sbyte)(code + 96);
			*(sbyte*)((byte*)h + 21) = 1;
			*(sbyte*)((byte*)h + 22) = 0;
			break;
		// Codes 33 to 48 are shifted by 64 and marked extended: 40 becomes 104.
		case 32:
		case 33:
		case 34:
		case 35:
		case 36:
		case 37:
		case 38:
		case 39:
		case 40:
		case 41:
		case 42:
		case 43:
		case 44:
		case 45:
		case 46:
		case 47:
			*(sbyte*)((byte*)h + 20) = (sbyte)(code + 64);
			*(sbyte*)((byte*)h + 21) = 1;
			*(sbyte*)((byte*)h + 22) = 1;
			break;
		// Code 49 depends on the buffer length in the first int: exactly 16 gives 49 + 32 = 81,
		// and any other length gives 113.
		case 48:
			if (*(int*)h == 16)
			{
				*(sbyte*)((byte*)h + 20) = (sbyte)(code + 32);
			}
			else
			{
				*(sbyte*)((byte*)h + 20) = (sbyte)(code + 64);
			}
			*(sbyte*)((byte*)h + 21) = 1;
			*(sbyte*)((byte*)h + 22) = 1;
			break;
		// Code 50 keeps its code byte but is marked valid and extended; code 52 below is handled
		// the same way.
		case 49:
			*(sbyte*)((byte*)h + 21) = 1;
			*(sbyte*)((byte*)h + 22) = 1;
			break;
		// Code 51 gives 83 when the buffer length is exactly 1, and 115 otherwise.
		case 50:
			if (*(int*)h == 1)
			{
				*(sbyte*)((byte*)h + 20) = (sbyte)(code + 32);
			}
			else
			{
				*(sbyte*)((byte*)h + 20) = (sbyte)(code + 64);
			}
			*(sbyte*)((byte*)h + 21) = 1;
			*(sbyte*)((byte*)h + 22) = 1;
			break;
		case 51:
			*(sbyte*)((byte*)h + 21) = 1;
			*(sbyte*)((byte*)h + 22) = 1;
			break;
		// Codes 53 to 62 shift by 64 like codes 33 to 48: 53 becomes 117.
		case 52:
		case 53:
		case 54:
		case 55:
		case 56:
		case 57:
		case 58:
		case 59:
		case 60:
		case 61:
			*(sbyte*)((byte*)h + 20) = (sbyte)(code + 64);
			*(sbyte*)((byte*)h + 21) = 1;
			*(sbyte*)((byte*)h + 22) = 1;
			break;
		}
	}

	/// <summary>
	/// Returns the byte as MapMgmtMsgCode left it, so before mapping it still holds the raw code.
	/// </summary>
	internal unsafe static byte GetMgmtMsgCode(CDecodeNwMgmtMsg* h)
	{
		return *((byte*)h + 20);
	}

	/// <summary>
	/// A CString is a single pointer to its characters, with the CStringData header 16 bytes before
	/// them. The copy clones the source's header through SimpleStringCloneData and stores the
	/// address just past the clone's header.
	/// </summary>
	[SpecialName]
	internal unsafe static CString* CStringConstruct(CString* h, CString* strSrc)
	{
		CStringData* data = SimpleStringCloneData((CStringData*)(*(int*)strSrc - 16));
		*(int*)h = (int)((byte*)data + 16);
		return h;
	}

	/// <summary>
	/// A null comparison string goes to AtlThrow before any character is read; otherwise the result
	/// is true when StringCompare finds any difference.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CStringNotEquals(CString* str1, char* psz2)
	{
		if (psz2 == null)
		{
			AtlThrow(-2147467259);
		}
		return StringCompare((char*)(*(int*)str1), psz2) != 0;
	}

	internal unsafe static char* SimpleStringToPointer(CSimpleString* h)
	{
		return (char*)(*(int*)h);
	}

	internal unsafe static void DestroyTrivial(DomainId* h)
	{
	}

	internal unsafe static void DestroyTrivial(NodeAddress* h)
	{
	}

	internal unsafe static void DestroyTrivial(bs* h)
	{
	}

	/// <summary>
	/// Measures the source up to its terminator, counting a null source as length 0, and hands
	/// pointer and length to SimpleStringSetString, which does the copy. Example: "abc" gives
	/// length 3.
	/// </summary>
	internal unsafe static CString* CStringAssign(CString* h, char* pszSrc)
	{
		char* end;
		int length;
		if (pszSrc == null)
		{
			length = 0;
		}
		else
		{
			end = pszSrc;
			if (*(short*)pszSrc != 0)
			{
				do
				{
					end++;
				} while (*(short*)end != 0);
			}
			length = (int)(end - pszSrc);
		}
		SimpleStringSetString((CSimpleString*)h, pszSrc, length);
		return h;
	}

	internal unsafe static int CStringCompare(CString* h, char* psz)
	{
		if (psz == null)
		{
			AtlThrow(-2147467259);
		}
		return StringCompare((char*)(*(int*)h), psz);
	}

	/// <summary>
	/// Treats a pointer whose high 16 bits are all zero as a string resource id rather than text,
	/// using the low 16 bits: 0x0065 loads resource 101. Returns true for any such id even when no
	/// module holds it, and false for null or an ordinary pointer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CStringCheckImplicitLoad(CString* h, void* pv)
	{
		HINSTANCE__* instance = null;
		uint id = 0u;
		bool result = false;
		if (pv != null && ((int)pv & -65536) == 0)
		{
			id = (ushort)(int)pv;
			instance = FindStringResourceInstance(id, 0);
			if (instance != null)
			{
				CStringLoadString(h, instance, id);
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Same header-cloning copy as CStringConstruct, for the base string type.
	/// </summary>
	[SpecialName]
	internal unsafe static CSimpleString* SimpleStringCopyConstruct(CSimpleString* h, CSimpleString* strSrc)
	{
		CStringData* data = (CStringData*)(*(int*)strSrc - 16);
		*(int*)h = (int)((byte*)SimpleStringCloneData(data) + 16);
		return h;
	}

	/// <summary>
	/// Returns 0 and leaves the string untouched when no loaded module contains the id; otherwise
	/// returns the result of the instance-specific overload.
	/// </summary>
	internal unsafe static int CStringLoadString(CString* h, uint nID)
	{
		HINSTANCE__* instance = FindStringResourceInstance(nID, 0);
		if (instance == null)
		{
			return 0;
		}
		return CStringLoadString(h, instance, nID);
	}

	internal unsafe static CSimpleString* SimpleStringAssign(CSimpleString* h, char* pszSrc)
	{
		char* end;
		int length;
		if (pszSrc == null)
		{
			length = 0;
		}
		else
		{
			end = pszSrc;
			if (*(short*)pszSrc != 0)
			{
				do
				{
					end++;
				} while (*(short*)end != 0);
			}
			length = (int)(end - pszSrc);
		}
		SimpleStringSetString(h, pszSrc, length);
		return h;
	}

	/// <summary>
	/// Header fields read here: +8 is the allocated length and +12 the reference count. The
	/// bitwise-or test is negative when the count exceeds 1 (1 - count &lt; 0) or the buffer is
	/// smaller than requested, and only then is the buffer reallocated or unshared. Example: count
	/// 1, capacity 10, request 20 gives 0 | -10, so it grows. A negative request goes to AtlThrow
	/// first.
	/// </summary>
	internal unsafe static char* SimpleStringGetBuffer(CSimpleString* h, int nMinBufferLength)
	{
		if (nMinBufferLength < 0)
		{
			AtlThrow(-2147024809);
		}
		CStringData* data = (CStringData*)(*(int*)h - 16);
		if ((1 - *(int*)((byte*)data + 12) | *(int*)((byte*)data + 8) - nMinBufferLength) < 0)
		{
			SimpleStringPrepareWrite2(h, nMinBufferLength);
		}
		// The pointer is read again from the string because SimpleStringPrepareWrite2 may have
		// moved the buffer.
		return (char*)(*(int*)h);
	}

	internal unsafe static char* SimpleStringGetString(CSimpleString* h)
	{
		return (char*)(*(int*)h);
	}

	/// <summary>
	/// Stores the address 16 bytes past the header, where the characters start; SimpleStringGetData
	/// reverses this.
	/// </summary>
	internal unsafe static void SimpleStringAttach(CSimpleString* h, CStringData* pData)
	{
		*(int*)h = (int)((byte*)pData + 16);
	}

	internal unsafe static CStringData* SimpleStringGetData(CSimpleString* h)
	{
		return (CStringData*)(*(int*)h - 16);
	}

	internal unsafe static void SimpleStringSetString(CSimpleString* h, char* pszSrc)
	{
		char* end;
		int length;
		if (pszSrc == null)
		{
			length = 0;
		}
		else
		{
			end = pszSrc;
			if (*(short*)pszSrc != 0)
			{
				do
				{
					end++;
				} while (*(short*)end != 0);
			}
			length = (int)(end - pszSrc);
		}
		SimpleStringSetString(h, pszSrc, length);
	}

	/// <summary>
	/// Counts are doubled into bytes because each char is two bytes; memcpy_s's return value is not
	/// examined here.
	/// </summary>
	internal unsafe static void CopyChars(char* pchDest, uint nDestLen, char* pchSrc, int nChars)
	{
		memcpy_s(pchDest, nDestLen * 2, pchSrc, (uint)(nChars * 2));
	}

	internal static void ThrowOutOfMemory()
	{
		AtlThrow(-2147024882);
	}

	/// <summary>
	/// Same capacity test as SimpleStringGetBuffer: a shared or too-small buffer is made private
	/// and large enough before the pointer is returned.
	/// </summary>
	internal unsafe static char* SimpleStringPrepareWrite(CSimpleString* h, int nLength)
	{
		if (nLength < 0)
		{
			AtlThrow(-2147024809);
		}
		CStringData* data = (CStringData*)(*(int*)h - 16);
		if ((1 - *(int*)((byte*)data + 12) | *(int*)((byte*)data + 8) - nLength) < 0)
		{
			SimpleStringPrepareWrite2(h, nLength);
		}
		return (char*)(*(int*)h);
	}

	internal unsafe static HINSTANCE__* FindStringResourceInstance(uint nID)
	{
		return FindStringResourceInstance(nID, 0);
	}

	/// <summary>
	/// Counts characters up to the terminator, not including it; a null pointer gives 0, whereas
	/// StringLength has no null check.
	/// </summary>
	internal unsafe static int SafeStringLength(char* psz)
	{
		if (psz == null)
		{
			return 0;
		}
		char* end = psz;
		if (*(short*)psz != 0)
		{
			do
			{
				end++;
			} while (*(short*)end != 0);
		}
		return (int)(end - psz);
	}

	/// <summary>
	/// Never shrinks: the requested length is first raised to the current length at +4. A shared
	/// buffer (count above 1) is forked into a private copy of that size; an unshared one grows
	/// only when its capacity at +8 is too small. Growth is by half again, or by 1048576 once
	/// capacity exceeds 1073741824, and never below the request. Example: capacity 100, need 120
	/// gives 150; need 200 gives 200.
	/// </summary>
	internal unsafe static void SimpleStringPrepareWrite2(CSimpleString* h, int nLength)
	{
		CStringData* data = (CStringData*)(*(int*)h - 16);
		int newLength;
		int dataLength = *(int*)((byte*)data + 4);
		if (dataLength > nLength)
		{
			nLength = dataLength;
		}
		if (*(int*)((byte*)data + 12) > 1)
		{
			SimpleStringFork(h, nLength);
		}
		else
		{
			int allocLength = *(int*)((byte*)data + 8);
			if (allocLength < nLength)
			{
				newLength = allocLength;
				if (newLength > 1073741824)
				{
					newLength += 1048576;
				}
				else
				{
					newLength = newLength / 2 + newLength;
				}
				if (newLength < nLength)
				{
					newLength = nLength;
				}
				SimpleStringReallocate(h, newLength);
			}
		}
	}

	/// <summary>
	/// Overlap-tolerant counterpart of CopyChars: memmove_s lets source and destination share
	/// memory.
	/// </summary>
	internal unsafe static void CopyCharsOverlapped(char* pchDest, uint nDestLen, char* pchSrc, int nChars)
	{
		memmove_s(pchDest, nDestLen * 2, pchSrc, (uint)(nChars * 2));
	}

	/// <summary>
	/// A count above 1 at +12 means another string shares this buffer; a negative count means
	/// locked, as StringDataIsLocked tests.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool StringDataIsShared(CStringData* h)
	{
		return *(int*)((byte*)h + 12) > 1;
	}

	/// <summary>
	/// String resources are stored in blocks of 16 ids, so id &gt;&gt; 4 plus 1 names the block: id
	/// 35 lies in block 3. Type 6 is passed as the string-table resource type. Returns null when
	/// that block is absent for the language.
	/// </summary>
	internal unsafe static ATLSTRINGRESOURCEIMAGE* GetStringResourceImage(HINSTANCE__* hInstance, uint id, ushort wLanguage)
	{
		HRSRC__* resource = FindResourceExW(hInstance, (char*)6, (char*)(ushort)((id >> 4) + 1), wLanguage);
		if (resource == null)
		{
			return null;
		}
		return GetStringResourceImage(hInstance, resource, id);
	}

	/// <summary>
	/// The pointer must be non-null, since the first character is read without a check.
	/// </summary>
	internal unsafe static int StringLength(char* pszSrc)
	{
		char* end = pszSrc;
		if (*(short*)pszSrc != 0)
		{
			do
			{
				end++;
			} while (*(short*)end != 0);
		}
		return (int)(end - pszSrc);
	}

	/// <summary>
	/// Turns a C runtime error number into an AtlThrow HRESULT: 0 and 80 are returned unchanged, 12
	/// maps to one code, 22 and 34 share another, and every other value gets a general failure
	/// code. The 0 after the default case is returned only if AtlThrow comes back.
	/// </summary>
	internal static int CheckCrtError(int nError)
	{
		switch (nError)
		{
		case 0:
		case 80:
			break;
		case 12:
			AtlThrow(-2147024882);
			break;
		case 22:
		case 34:
			AtlThrow(-2147024809);
			break;
		default:
			AtlThrow(-2147467259);
			return 0;
		}
		return nError;
	}

	/// <summary>
	/// Same error translation as CheckCrtError, applied to the wmemcpy_s result; sizes here are in
	/// chars, not bytes.
	/// </summary>
	internal unsafe static void CheckedWmemcpy(char* _S1, uint _N1, char* _S2, uint _N)
	{
		switch (wmemcpy_s(_S1, _N1, _S2, _N))
		{
		case 0:
		case 80:
			break;
		case 12:
			AtlThrow(-2147024882);
			break;
		case 22:
		case 34:
			AtlThrow(-2147024809);
			break;
		default:
			AtlThrow(-2147467259);
			break;
		}
	}

	/// <summary>
	/// A source length of -1 means measure the string and copy it with its terminator, so "abc"
	/// copies 4 chars. The destination length is its capacity in chars.
	/// </summary>
	internal unsafe static void CopyCharsChecked(char* pszDest, int nDestLength, char* pszSrc, int nSrcLength)
	{
		if (nSrcLength == -1)
		{
			char* end = pszSrc;
			if (*(short*)pszSrc != 0)
			{
				do
				{
					end++;
				} while (*(short*)end != 0);
			}
			nSrcLength = (int)(end - pszSrc) + 1;
		}
		switch (wmemcpy_s(pszDest, (uint)nDestLength, pszSrc, (uint)nSrcLength))
		{
		case 0:
		case 80:
			break;
		case 12:
			AtlThrow(-2147024882);
			break;
		case 22:
		case 34:
			AtlThrow(-2147024809);
			break;
		default:
			AtlThrow(-2147467259);
			break;
		}
	}

	/// <summary>
	/// The caller supplies the length and it is returned unchanged; nothing is measured.
	/// </summary>
	internal unsafe static int StringLength(char* pszSrc, int nLength)
	{
		return nLength;
	}

	/// <summary>
	/// Same block lookup as the overload with a language, but with FindResourceW, which takes the
	/// name before the type.
	/// </summary>
	internal unsafe static ATLSTRINGRESOURCEIMAGE* GetStringResourceImage(HINSTANCE__* hInstance, uint id)
	{
		HRSRC__* resource = FindResourceW(hInstance, (char*)(ushort)((id >> 4) + 1), (char*)6);
		if (resource == null)
		{
			return null;
		}
		return GetStringResourceImage(hInstance, resource, id);
	}

	/// <summary>
	/// Increments the count 12 bytes into the header atomically, so concurrent sharing cannot lose
	/// an increment.
	/// </summary>
	internal unsafe static void StringDataAddRef(CStringData* h)
	{
		InterlockedIncrement((int*)((byte*)h + 12));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool StringDataIsLocked(CStringData* h)
	{
		return *(int*)((byte*)h + 12) < 0;
	}

	internal unsafe static void* StringDataGetData(CStringData* h)
	{
		return (byte*)h + 16;
	}

	/// <summary>
	/// Advances one UTF-16 unit; a surrogate pair counts as two steps.
	/// </summary>
	internal unsafe static char* CharNext(char* psz)
	{
		return psz + 1;
	}

	/// <summary>
	/// Compares two null-terminated strings unit by unit as signed 16-bit values and returns -1, 0
	/// or 1. The first pair is checked before the loop; inside it, a larger A ends with 1, a shared
	/// terminator with 0, and after advancing, a smaller A with -1. Example: "ab" vs "ac" reaches
	/// 'b' &lt; 'c' and gives -1; "b" vs "a" gives 1 at once. Units above 0x7FFF read as negative
	/// and sort first.
	/// </summary>
	internal unsafe static int StringCompare(char* pszA, char* pszB)
	{
		char* current = pszB;
		int result = 0;
		short charA = *(short*)pszA;
		short charB = *(short*)pszB;
		if (charA >= charB)
		{
			while (true)
			{
				if (charA > charB)
				{
					result = 1;
					break;
				}
				if (charA == 0)
				{
					break;
				}
				current++;
				// pszA is offset by the same distance that current has moved from pszB, which
				// keeps the two strings in step.
				charA = *(short*)(pszA + (current - pszB));
				charB = *(short*)current;
				if (charA < charB)
				{
					result = -1;
					break;
				}
			}
		}
		else
		{
			result = -1;
		}
		return result;
	}

	/// <summary>
	/// The exception object is just the HRESULT in its first four bytes.
	/// </summary>
	internal unsafe static CAtlException* AtlExceptionConstruct(CAtlException* h, int hr)
	{
		*(int*)h = hr;
		return h;
	}

	internal unsafe static int GetSafeLength(char* psz, uint nMaxLength)
	{
		int length;
		if (psz == null)
		{
			length = 0;
		}
		else
		{
			length = 1;
		}
		return length;
	}

	internal unsafe static int ValueBinGetLength(CValueBin* h)
	{
		return *(int*)h;
	}

	/// <summary>
	/// Runs the destructor, then frees the memory only when bit 0 of s is set: s = 0 destroys in
	/// place, s = 1 destroys and deletes. h is returned either way, and the other ScalarDelete
	/// overloads follow the same pattern.
	/// </summary>
	internal unsafe static void* ScalarDelete(CDomainBase* h, uint s)
	{
		DomainDestroy(h);
		if ((s & 1) != 0)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// Vector layout: pointer to the first element at +0, one past the last at +4, end of storage
	/// at +8. Iterators are bare element pointers stored as a 32-bit int.
	/// </summary>
	internal unsafe static LonDeviceDefConstIterator* VectorBegin(LonDeviceDefVector* h, LonDeviceDefConstIterator* s)
	{
		*(int*)s = *(int*)h;
		return s;
	}

	internal unsafe static LonDeviceDefConstIterator* VectorEnd(LonDeviceDefVector* h, LonDeviceDefConstIterator* s)
	{
		*(int*)s = *(int*)((byte*)h + 4);
		return s;
	}

	/// <summary>
	/// The container argument is ignored; only the element pointer is kept.
	/// </summary>
	internal unsafe static LonDeviceDefConstIterator* ConstIteratorConstruct(LonDeviceDefConstIterator* h, CLonDeviceDef* _Parg, _Container_base0* _Pvector)
	{
		*(int*)h = (int)_Parg;
		return h;
	}

	/// <summary>
	/// A fresh vector has all three pointers zero, which VectorSize reads as 0 and VectorTidy
	/// treats as nothing to free.
	/// </summary>
	internal unsafe static LonDeviceDefVectorVal* VectorValConstruct(LonDeviceDefVectorVal* h, LonDeviceDefAllocator* _Al)
	{
		*(int*)h = 0;
		*(int*)((byte*)h + 4) = 0;
		*(int*)((byte*)h + 8) = 0;
		return h;
	}

	[SpecialName]
	internal unsafe static LonDeviceDefAllocator* AllocatorAssign(LonDeviceDefAllocator* h, LonDeviceDefAllocator* s)
	{
		return h;
	}

	/// <summary>
	/// 357913941 is 4294967295 / 12 rounded down: the most 12-byte CLonDeviceDef elements a 32-bit
	/// size can describe.
	/// </summary>
	internal unsafe static uint AllocatorMaxSize(LonDeviceDefAllocator* h)
	{
		return 357913941u;
	}

	internal unsafe static uint VectorMaxSize(LonDeviceDefVector* h)
	{
		return 357913941u;
	}

	/// <summary>
	/// Gets raw storage for _Count elements; the elements are built afterwards through
	/// AllocatorConstruct or ConstructElement.
	/// </summary>
	internal unsafe static CLonDeviceDef* AllocatorAllocate(LonDeviceDefAllocator* h, uint _Count)
	{
		return AllocateLonDeviceDefs(_Count, 0);
	}

	/// <summary>
	/// Byte distance from first to last divided by the 12-byte element size; pointers 0x1000 and
	/// 0x1024 give 36 / 12 = 3.
	/// </summary>
	internal unsafe static uint VectorSize(LonDeviceDefVector* h)
	{
		return (uint)((*(int*)((byte*)h + 4) - *(int*)h) / 12);
	}

	/// <summary>
	/// Moves to the next 12-byte element.
	/// </summary>
	internal unsafe static LonDeviceDefIterator* IteratorIncrement(LonDeviceDefIterator* h)
	{
		*(int*)h += 12;
		return h;
	}

	internal unsafe static void IteratorDestroy(LonDeviceDefIterator* h, LonDeviceDefIterator* s)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorEquals(LonDeviceDefIterator* h, LonDeviceDefIterator* _Right)
	{
		return *(int*)h == *(int*)_Right;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorNotEquals(LonDeviceDefIterator* h, LonDeviceDefIterator* _Right)
	{
		return *(int*)h != *(int*)_Right;
	}

	/// <summary>
	/// Placement form: returns the given address so construction happens in existing storage; the
	/// matching delete below does nothing.
	/// </summary>
	internal unsafe static void* @new(uint size, void* _Where)
	{
		return _Where;
	}

	internal unsafe static void delete(void* h, void* s)
	{
	}

	/// <summary>
	/// Copy-constructs one device definition in place. A null destination counts as constructed and
	/// is skipped. If LonDeviceDefCopy throws, constructed stays false and the finally calls the
	/// no-op placement delete, as C++ placement-new cleanup does; the exception then continues
	/// outward.
	/// </summary>
	internal unsafe static void ConstructElement(CLonDeviceDef* _Ptr, CLonDeviceDef* _Val)
	{
		CLonDeviceDef* ptr = _Ptr;
		void* place = _Ptr;
		bool constructed = false;
		try
		{
			if (_Ptr != null)
			{
				LonDeviceDefCopy(_Ptr, _Val);
				constructed = true;
			}
			else
			{
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete(ptr, place);
			}
		}
	}

	/// <summary>
	/// Same in-place copy as ConstructElement, reached through the allocator; h is unused.
	/// </summary>
	internal unsafe static void AllocatorConstruct(LonDeviceDefAllocator* h, CLonDeviceDef* _Ptr, CLonDeviceDef* _Val)
	{
		CLonDeviceDef* ptr = _Ptr;
		void* place = _Ptr;
		bool constructed = false;
		try
		{
			if (_Ptr != null)
			{
				LonDeviceDefCopy(_Ptr, _Val);
				constructed = true;
			}
			else
			{
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete(ptr, place);
			}
		}
	}

	internal unsafe static CLonDeviceDef* Forward(CLonDeviceDef* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same pattern once more; the allocator argument is unused.
	/// </summary>
	internal unsafe static void ConstructCopy(LonDeviceDefAllocator* _Alval, CLonDeviceDef* _Pdest, CLonDeviceDef* _Src)
	{
		CLonDeviceDef* ptr = _Pdest;
		void* place = _Pdest;
		bool constructed = false;
		try
		{
			if (_Pdest != null)
			{
				LonDeviceDefCopy(_Pdest, _Src);
				constructed = true;
			}
			else
			{
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete(ptr, place);
			}
		}
	}

	internal unsafe static CLonDeviceDef* IteratorDereference(LonDeviceDefIterator* h)
	{
		return (CLonDeviceDef*)(*(int*)h);
	}

	/// <summary>
	/// The tag selects the non-scalar copy path, where each element is copy-constructed rather than
	/// copied as raw bytes.
	/// </summary>
	internal unsafe static _Nonscalar_ptr_iterator_tag PtrCategory(LonDeviceDefIterator* h, CLonDeviceDef** s)
	{
		return default(_Nonscalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Forwards to the tag-dispatched overload, which copies [_First, _Last) into uninitialized
	/// storage at _Dest and returns the end of what it built.
	/// </summary>
	internal unsafe static CLonDeviceDef* UninitializedCopy(LonDeviceDefIterator _First, LonDeviceDefIterator _Last, CLonDeviceDef* _Dest, LonDeviceDefAllocator* _Al)
	{
		_Nonscalar_ptr_iterator_tag category = default(_Nonscalar_ptr_iterator_tag);
		return UninitializedCopy(_First, _Last, _Dest, _Al, category);
	}

	/// <summary>
	/// The vector's allocator sits 12 bytes in, right after the three pointers.
	/// </summary>
	internal unsafe static CLonDeviceDef* VectorUninitializedCopy(LonDeviceDefVector* h, LonDeviceDefIterator _First, LonDeviceDefIterator _Last, CLonDeviceDef* _Ptr)
	{
		_Nonscalar_ptr_iterator_tag category = default(_Nonscalar_ptr_iterator_tag);
		return UninitializedCopy(_First, _Last, _Ptr, (LonDeviceDefAllocator*)((byte*)h + 12), category);
	}

	internal unsafe static LonDeviceDefIterator* VectorEnd(LonDeviceDefVector* h, LonDeviceDefIterator* s)
	{
		*(int*)s = *(int*)((byte*)h + 4);
		return s;
	}

	internal unsafe static void IteratorBaseDestroy(_Iterator_base0* h, void* s)
	{
	}

	internal unsafe static LonDeviceDefIterator* IteratorConstruct(LonDeviceDefIterator* h, CLonDeviceDef* _Parg, _Container_base0* _Pvector)
	{
		*(int*)h = (int)_Parg;
		return h;
	}

	internal unsafe static LonDeviceDefIterator* VectorBegin(LonDeviceDefVector* h, LonDeviceDefIterator* s)
	{
		*(int*)s = *(int*)h;
		return s;
	}

	internal unsafe static void DestroyTrivial(LonDeviceDefVectorVal* h)
	{
	}

	internal unsafe static void* ScalarDelete(CLonDeviceDef* h, uint s)
	{
		LonDeviceDefDestroy(h);
		if ((s & 1) != 0)
		{
			delete(h);
		}
		return h;
	}

	internal unsafe static void DestroyElement(CLonDeviceDef* _Ptr)
	{
		LonDeviceDefDestroy(_Ptr);
	}

	internal unsafe static void AllocatorDestroy(LonDeviceDefAllocator* h, CLonDeviceDef* _Ptr)
	{
		LonDeviceDefDestroy(_Ptr);
	}

	internal unsafe static void DestroyElement(LonDeviceDefAllocator* _Alval, CLonDeviceDef* _Pdest)
	{
		LonDeviceDefDestroy(_Pdest);
	}

	/// <summary>
	/// Destroys each 12-byte element from _First up to but not including _Last; an empty range does
	/// nothing. _Last must be reachable from _First in 12-byte steps, or the loop does not stop.
	/// </summary>
	internal unsafe static void DestroyRange(CLonDeviceDef* _First, CLonDeviceDef* _Last, LonDeviceDefAllocator* _Al, _Nonscalar_ptr_iterator_tag tag)
	{
		if (_First != _Last)
		{
			do
			{
				LonDeviceDefDestroy(_First);
				_First = (CLonDeviceDef*)((byte*)_First + 12);
			}
			while (_First != _Last);
		}
	}

	internal unsafe static _Nonscalar_ptr_iterator_tag PtrCategory(CLonDeviceDef* h, CLonDeviceDef* s)
	{
		return default(_Nonscalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Same 12-byte destroy walk; the allocator argument is not used.
	/// </summary>
	internal unsafe static void DestroyRange(CLonDeviceDef* _First, CLonDeviceDef* _Last, LonDeviceDefAllocator* _Al)
	{
		CLonDeviceDef* ptr = _First;
		if (_First != _Last)
		{
			do
			{
				LonDeviceDefDestroy(ptr);
				ptr = (CLonDeviceDef*)((byte*)ptr + 12);
			}
			while (ptr != _Last);
		}
	}

	internal unsafe static void VectorDestroyRange(LonDeviceDefVector* h, CLonDeviceDef* _First, CLonDeviceDef* _Last)
	{
		CLonDeviceDef* ptr = _First;
		if (_First != _Last)
		{
			do
			{
				LonDeviceDefDestroy(ptr);
				ptr = (CLonDeviceDef*)((byte*)ptr + 12);
			}
			while (ptr != _Last);
		}
	}

	/// <summary>
	/// count is ignored; the whole block goes to delete.
	/// </summary>
	internal unsafe static void AllocatorDeallocate(LonDeviceDefAllocator* h, CLonDeviceDef* _Ptr, uint count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Releases everything. When a buffer exists, it orphans iterators, destroys each element from
	/// first to last, frees the block, and then zeroes the three pointers. An empty vector (first
	/// pointer 0) goes straight to the reset, so a second call only re-zeroes the fields.
	/// </summary>
	internal unsafe static void VectorTidy(LonDeviceDefVector* h)
	{
		if (*(int*)h != 0)
		{
			OrphanAll((_Container_base0*)h);
			CLonDeviceDef* last = (CLonDeviceDef*)(*(int*)((byte*)h + 4));
			CLonDeviceDef* current = (CLonDeviceDef*)(*(int*)h);
			if (current != last)
			{
				do
				{
					LonDeviceDefDestroy(current);
					current = (CLonDeviceDef*)((byte*)current + 12);
				}
				while (current != last);
			}
			delete((void*)(*(int*)h));
		}
		*(int*)h = 0;
		*(int*)((byte*)h + 4) = 0;
		*(int*)((byte*)h + 8) = 0;
	}

	/// <summary>
	/// The destructor is exactly VectorTidy.
	/// </summary>
	internal unsafe static void VectorDestroy(LonDeviceDefVector* h)
	{
		VectorTidy(h);
	}

	/// <summary>
	/// Domain entries in the neuron object start at byte 20 and take 23 bytes each: index 0 is at
	/// 20, index 1 at 43, index 2 at 66.
	/// </summary>
	internal unsafe static void NeuronSetDomain(CNeuronBase* h, CDomainBase* dom, short index)
	{
		DomainAssign((CDomainBase*)((byte*)h + index * 23 + 20), dom);
	}

	/// <summary>
	/// Returns the address of the domain id at offset 36 inside the packet, so the pointer is
	/// usable only while the packet lives.
	/// </summary>
	internal unsafe static DomainId* PacketGetDomainId(CGSLonPacket* h)
	{
		return (DomainId*)((byte*)h + 36);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AnalyzerIsOpen(CGSAnalyzerBase* h)
	{
		return *(sbyte*)((byte*)h + 4) != 0;
	}

	internal unsafe static CString* CStringAssign(CString* h, CString* strSrc)
	{
		SimpleStringAssign((CSimpleString*)h, (CSimpleString*)strSrc);
		return h;
	}

	/// <summary>
	/// The driver object lives 784 bytes into the wrapper.
	/// </summary>
	internal unsafe static LDVCode LdvReadMessage(LdvDriverWrapper* h, void* msg_p, uint length)
	{
		return LdvRead((CWldv32DllEx*)((byte*)h + 784), (byte*)msg_p, length);
	}

	/// <summary>
	/// length is accepted here, but LdvWrite receives only the buffer pointer.
	/// </summary>
	internal unsafe static LDVCode LdvWriteMessage(LdvDriverWrapper* h, void* msg_p, uint length)
	{
		return LdvWrite((CWldv32DllEx*)((byte*)h + 784), (byte*)msg_p);
	}

	/// <summary>
	/// Byte 44 is the importer's validity flag.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ImportHexDumpIsValid(CImportHexDump* h)
	{
		return *(sbyte*)((byte*)h + 44) != 0;
	}

	/// <summary>
	/// A line rejected by ImportHexDumpReadLine yields null; otherwise a new packet is built from
	/// the importer's parsed state.
	/// </summary>
	internal unsafe static CGSLonPacket* ImportHexDumpParseLine(CImportHexDump* h, char* strLine)
	{
		if (!ImportHexDumpReadLine(h, strLine))
		{
			return null;
		}
		return ImportHexDumpNewPacket(h);
	}

	/// <summary>
	/// Copies the parsed data buffer at +24 from one importer to another through ValueBinAssign.
	/// </summary>
	internal unsafe static void ImportHexDumpCopyData(CImportHexDump* h, CImportHexDump* data)
	{
		ValueBinAssign((CValueBin*)((byte*)h + 24), (CValueBin*)((byte*)data + 24));
	}

	internal unsafe static void* ScalarDelete(CGSLonPacket* h, uint s)
	{
		PacketDestroy(h);
		if ((s & 1) != 0)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// Setting byte 60 to 1 marks the extended importer as finished.
	/// </summary>
	internal unsafe static void ImportHexDumpExMarkDone(CImportHexDumpEx* h)
	{
		*(sbyte*)((byte*)h + 60) = 1;
	}

	/// <summary>
	/// The extended importer keeps its data at +36 and receives the plain importer's data from +24.
	/// </summary>
	internal unsafe static void ImportHexDumpExCopyData(CImportHexDumpEx* h, CImportHexDump* ihd)
	{
		ValueBinAssign((CValueBin*)((byte*)h + 36), (CValueBin*)((byte*)ihd + 24));
	}

	/// <summary>
	/// The count is the int at +4 of the extended importer.
	/// </summary>
	internal unsafe static int ImportHexDumpExGetCount(CImportHexDumpEx* h)
	{
		return *(int*)((byte*)h + 4);
	}

	internal unsafe static CString* CStringAssignAlt(CString* h, char* pszSrc)
	{
		char* end;
		int length;
		if (pszSrc == null)
		{
			length = 0;
		}
		else
		{
			end = pszSrc;
			if (*(short*)pszSrc != 0)
			{
				do
				{
					end++;
				} while (*(short*)end != 0);
			}
			length = (int)(end - pszSrc);
		}
		SimpleStringSetStringAlt((CSimpleString*)h, pszSrc, length);
		return h;
	}

	/// <summary>
	/// wcspbrk finds the first character from the set; the result is its index, or -1 when none
	/// occurs. Example: "ab,c" with "," gives 2.
	/// </summary>
	internal unsafe static int CStringFindOneOf(CString* h, char* pszCharSet)
	{
		char* found = wcspbrk((char*)(*(int*)h), pszCharSet);
		int result;
		if (found == null)
		{
			result = -1;
		}
		else
		{
			result = (int)(found - (char*)(*(int*)h));
		}
		return result;
	}

	/// <summary>
	/// Trims the right side first, then the left, using the same set of target characters.
	/// </summary>
	internal unsafe static CString* CStringTrim(CString* h, char* pszTargets)
	{
		return CStringTrimLeft(CStringTrimRight(h, pszTargets), pszTargets);
	}

	/// <summary>
	/// List layout: head node pointer at +0, element count at +4.
	/// </summary>
	internal unsafe static uint ListSize(PacketList* h)
	{
		return (uint)(*(int*)((byte*)h + 4));
	}

	internal unsafe static PacketListIterator* ListIteratorConstruct(PacketListIterator* h)
	{
		*(int*)h = 0;
		return h;
	}

	/// <summary>
	/// A node keeps next at +0, previous at +4 and the packet pointer at +8, so dereferencing
	/// yields the address of that slot.
	/// </summary>
	internal unsafe static CGSLonPacket** ListIteratorDereference(PacketListIterator* h)
	{
		return (CGSLonPacket**)(*(int*)h + 8);
	}

	internal unsafe static CString* CStringConstruct(CString* h, char* pch, int nLength, IAtlStringMgr* pStringMgr)
	{
		SimpleStringConstruct((CSimpleString*)h, pch, nLength, pStringMgr);
		return h;
	}

	/// <summary>
	/// Scans once, remembering where the current run of target characters began and forgetting it
	/// when a non-target follows. A run that reaches the end is cut off with SimpleStringTruncate.
	/// Example: "ab  " with targets " " truncates to length 2. Null or empty target sets and empty
	/// strings leave the string unchanged.
	/// </summary>
	internal unsafe static CString* CStringTrimRight(CString* h, char* pszTargets)
	{
		if (pszTargets != null && *(short*)pszTargets != 0)
		{
			char* trailing = null;
			char* current = (char*)(*(int*)h);
			ushort c = (ushort)(*(short*)current);
			if (c != 0)
			{
				do
				{
					if (wcschr(pszTargets, (char)c) != null)
					{
						if (trailing == null)
						{
							trailing = current;
						}
					}
					else
					{
						trailing = null;
					}
					current++;
					c = (ushort)(*(short*)current);
				} while (c != 0);
				if (trailing != null)
				{
					SimpleStringTruncate((CSimpleString*)h, (int)(trailing - (char*)(*(int*)h)));
				}
			}
			return h;
		}
		return h;
	}

	internal unsafe static CSimpleString* SimpleStringAssignAlt(CSimpleString* h, char* pszSrc)
	{
		char* end;
		int length;
		if (pszSrc == null)
		{
			length = 0;
		}
		else
		{
			end = pszSrc;
			if (*(short*)pszSrc != 0)
			{
				do
				{
					end++;
				} while (*(short*)end != 0);
			}
			length = (int)(end - pszSrc);
		}
		SimpleStringSetStringAlt(h, pszSrc, length);
		return h;
	}

	internal unsafe static PacketListIterator* ListBegin(PacketList* h, PacketListIterator* s)
	{
		*(int*)s = *(int*)h;
		return s;
	}

	/// <summary>
	/// Frees the node whose pointer is the list's first field.
	/// </summary>
	internal unsafe static void ListFreeHead(PacketListVal* h)
	{
		delete((void*)(*(int*)h));
	}

	internal unsafe static PacketListNod._Node** ListNextNode(PacketListNod._Node* _Pnode)
	{
		return (PacketListNod._Node**)_Pnode;
	}

	internal unsafe static PacketListNod._Node** ListPrevNode(PacketListNod._Node* _Pnode)
	{
		return (PacketListNod._Node**)((byte*)_Pnode + 4);
	}

	internal unsafe static PacketAllocator* AllocatorInit(PacketAllocator* h)
	{
		return h;
	}

	[SpecialName]
	internal unsafe static PacketAllocator* AllocatorAssign(PacketAllocator* h, PacketAllocator* s)
	{
		return h;
	}

	internal unsafe static void AllocatorDeallocate(PacketListNodeAllocator* h, PacketListNod._Node* _Ptr, uint count)
	{
		delete(_Ptr);
	}

	internal unsafe static PacketListIterator* ListIteratorConstruct(PacketListIterator* h, PacketListNod._Node* _Pnode, PacketListVal* _Plist)
	{
		*(int*)h = (int)_Pnode;
		return h;
	}

	internal unsafe static PacketListConstIterator* ListConstIteratorConstruct(PacketListConstIterator* h)
	{
		*(int*)h = 0;
		return h;
	}

	internal unsafe static CGSLonPacket** ListConstIteratorDereference(PacketListConstIterator* h)
	{
		return (CGSLonPacket**)(*(int*)h + 8);
	}

	internal unsafe static PacketListNod._Node* ListNodeOf(PacketListUncheckedIterator* h)
	{
		return (PacketListNod._Node*)(*(int*)h);
	}

	internal unsafe static void SimpleStringSetStringAlt(CSimpleString* h, char* pszSrc)
	{
		char* end;
		int length;
		if (pszSrc == null)
		{
			length = 0;
		}
		else
		{
			end = pszSrc;
			if (*(short*)pszSrc != 0)
			{
				do
				{
					end++;
				} while (*(short*)end != 0);
			}
			length = (int)(end - pszSrc);
		}
		SimpleStringSetStringAlt(h, pszSrc, length);
	}

	internal unsafe static CGSLonPacket** ListNodeValue(PacketListNod._Node* _Pnode)
	{
		return (CGSLonPacket**)((byte*)_Pnode + 8);
	}

	internal unsafe static PacketListNod* ListNodConstruct(PacketListNod* h, PacketAllocator* _Al)
	{
		return h;
	}

	internal unsafe static PacketListNod._Node* AllocatorAllocate(PacketListNodeAllocator* h, uint _Count)
	{
		return AllocatePacketListNodes(_Count, 0);
	}

	internal unsafe static PacketListConstIterator* ListConstIteratorConstruct(PacketListConstIterator* h, PacketListNod._Node* _Pnode, PacketListVal* _Plist)
	{
		*(int*)h = (int)_Pnode;
		return h;
	}

	internal unsafe static PacketListUncheckedIterator* ListUncheckedIteratorConstruct(PacketListUncheckedIterator* h)
	{
		*(int*)h = 0;
		return h;
	}

	/// <summary>
	/// 1073741823 is 4294967295 / 4: the most 4-byte packet pointers a 32-bit size can count.
	/// </summary>
	internal unsafe static uint ListMaxSize(PacketList* h)
	{
		return 1073741823u;
	}

	internal unsafe static PacketListUncheckedIterator* ListUncheckedIteratorConstruct(PacketListUncheckedIterator* h, PacketListNod._Node* _Pnode, PacketListVal* _Plist)
	{
		*(int*)h = (int)_Pnode;
		return h;
	}

	/// <summary>
	/// wcsnlen stops after sizeInXChar chars even without a terminator; a null pointer gives 0.
	/// </summary>
	internal unsafe static int SafeStringLength(char* psz, uint sizeInXChar)
	{
		if (psz == null)
		{
			return 0;
		}
		return (int)wcsnlen(psz, sizeInXChar);
	}

	internal unsafe static uint AllocatorMaxSize(PacketAllocator* h)
	{
		return 1073741823u;
	}

	/// <summary>
	/// Adds only when the sum fits, tested as int.MaxValue - tLeft &gt;= tRight. Example:
	/// 2147483640 + 10 fails because 7 &lt; 10 and goes to AtlThrow; 5 + 10 gives 15.
	/// </summary>
	internal static int AddThrow(int tLeft, int tRight)
	{
		int result = default(int);
		if (int.MaxValue - tLeft >= tRight)
		{
			result = tLeft + tRight;
		}
		else
		{
			AtlThrow(-2147024362);
		}
		return result;
	}

	internal unsafe static void DestroyElement(PacketListNodeAllocator* _Alval, PacketListNod._Node* _Pdest)
	{
	}

	internal unsafe static CGSLonPacket** Forward(CGSLonPacket** _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Copies one 4-byte packet pointer into the slot, so the packet is shared, not duplicated; a
	/// null slot is skipped.
	/// </summary>
	internal unsafe static void ConstructCopy(PacketAllocator* _Alval, CGSLonPacket** _Pdest, CGSLonPacket** _Src)
	{
		CGSLonPacket** ptr = _Pdest;
		void* place = _Pdest;
		bool constructed = false;
		try
		{
			if (_Pdest != null)
			{
				*(int*)_Pdest = *(int*)_Src;
				constructed = true;
			}
			else
			{
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete(ptr, place);
			}
		}
	}

	internal unsafe static PacketListNodeAllocator* AllocatorConvert(PacketListNodeAllocator* h, PacketAllocator* s)
	{
		return h;
	}

	internal unsafe static void AllocatorConstruct(PacketAllocator* h, CGSLonPacket** _Ptr, CGSLonPacket** _Val)
	{
		CGSLonPacket** ptr = _Ptr;
		void* place = _Ptr;
		bool constructed = false;
		try
		{
			if (_Ptr != null)
			{
				*(int*)_Ptr = *(int*)_Val;
				constructed = true;
			}
			else
			{
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete(ptr, place);
			}
		}
	}

	internal unsafe static void AllocatorDestroy(PacketListNodeAllocator* h, PacketListNod._Node* _Ptr)
	{
	}

	/// <summary>
	/// Non-throwing form of AddThrow: on success it writes the sum and returns 0; if the sum would
	/// exceed int.MaxValue it returns an error HRESULT and leaves *ptResult as it was.
	/// </summary>
	internal unsafe static int AtlAdd(int* ptResult, int tLeft, int tRight)
	{
		if (int.MaxValue - tLeft < tRight)
		{
			return -2147024362;
		}
		*ptResult = tLeft + tRight;
		return 0;
	}

	internal unsafe static CGSLonPacket** Move(CGSLonPacket** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void ConstructElement(CGSLonPacket** _Ptr, CGSLonPacket** _Val)
	{
		CGSLonPacket** ptr = _Ptr;
		void* place = _Ptr;
		bool constructed = false;
		try
		{
			if (_Ptr != null)
			{
				*(int*)_Ptr = *(int*)_Val;
				constructed = true;
			}
			else
			{
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete(ptr, place);
			}
		}
	}

	internal unsafe static void DestroyTrivial(PacketListNod._Node* _Ptr)
	{
	}

	/// <summary>
	/// A value that is zero or negative as a signed int is returned as is. A positive value keeps
	/// its low 16 bits under the 0x80070000 prefix, so 5 becomes 0x80070005.
	/// </summary>
	internal static int HRESULT_FROM_WIN32(uint x)
	{
		uint result;
		if ((int)x <= 0)
		{
			result = x;
		}
		else
		{
			result = (x & 0xFFFF) | 0x80070000u;
		}
		return (int)result;
	}

	/// <summary>
	/// Same C runtime error translation as CheckCrtError, with sizes in bytes.
	/// </summary>
	internal unsafe static void CheckedMemmove(void* _S1, uint _S1max, void* _S2, uint _N)
	{
		switch (memmove_s(_S1, _S1max, _S2, _N))
		{
		case 0:
		case 80:
			break;
		case 12:
			AtlThrow(-2147024882);
			break;
		case 22:
		case 34:
			AtlThrow(-2147024809);
			break;
		default:
			AtlThrow(-2147467259);
			break;
		}
	}

	internal unsafe static char* FindChar(char* pszBlock, [MarshalAs(UnmanagedType.U2)] char chMatch)
	{
		return wcschr(pszBlock, chMatch);
	}

	internal unsafe static char* FindOneOf(char* pszBlock, char* pszMatch)
	{
		return wcspbrk(pszBlock, pszMatch);
	}

	internal unsafe static char* FindString(char* pszBlock, char* pszMatch)
	{
		return wcsstr(pszBlock, pszMatch);
	}

	internal unsafe static void* ScalarDelete(CImportHexDumpEx* h, uint s)
	{
		ImportHexDumpExDestroy(h);
		if ((s & 1) != 0)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// Tree layout: head node pointer at +4, element count at +8; the head node is the end
	/// position.
	/// </summary>
	internal unsafe static AddressTreeIterator* TreeEnd(AddressTree* h, AddressTreeIterator* s)
	{
		*(int*)s = *(int*)((byte*)h + 4);
		return s;
	}

	internal unsafe static uint TreeSize(AddressTree* h)
	{
		return (uint)(*(int*)((byte*)h + 8));
	}

	/// <summary>
	/// Node layout: left link +0, parent +4, right +8, the NodeAddress value from +12, color byte
	/// at +18, nil flag at +19.
	/// </summary>
	internal unsafe static NodeAddress* TreeIteratorDereference(AddressTreeIterator* h)
	{
		return (NodeAddress*)(*(int*)h + 12);
	}

	internal unsafe static AddressTreeIterator* TreeIteratorIncrement(AddressTreeIterator* h)
	{
		TreeUncheckedIteratorIncrement((AddressTreeUncheckedIterator*)h);
		return h;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorNotEquals(AddressTreeIterator* h, AddressTreeIterator* _Right)
	{
		return *(int*)h != *(int*)_Right;
	}

	internal unsafe static AddressTreeNod._Node** TreeHead(AddressTree* h)
	{
		return (AddressTreeNod._Node**)(*(int*)((byte*)h + 4));
	}

	internal unsafe static void TreeFreeHead(AddressTreeVal* h)
	{
		delete((void*)(*(int*)((byte*)h + 4)));
	}

	internal unsafe static NodeAddress* TreeNodeValue(AddressTreeNod._Node* _Pnode)
	{
		return (NodeAddress*)((byte*)_Pnode + 12);
	}

	internal unsafe static AddressAllocator* AllocatorInit(AddressAllocator* h)
	{
		return h;
	}

	internal unsafe static AddressTreeIterator* TreeIteratorConstruct(AddressTreeIterator* h, AddressTreeNod._Node* _Pnode, AddressTreeVal* _Plist)
	{
		*(int*)h = (int)_Pnode;
		return h;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IteratorEquals(AddressTreeIterator* h, AddressTreeIterator* _Right)
	{
		return *(int*)h == *(int*)_Right;
	}

	/// <summary>
	/// Returns the flag's address, not its value, so callers can read or set it.
	/// </summary>
	internal unsafe static sbyte* TreeNodeIsNil(AddressTreeNod._Node* _Pnode)
	{
		return (sbyte*)((byte*)_Pnode + 19);
	}

	internal unsafe static AddressTreeNod._Node** TreeLeft(AddressTreeNod._Node* _Pnode)
	{
		return (AddressTreeNod._Node**)_Pnode;
	}

	internal unsafe static AddressTreeNod._Node** TreeParent(AddressTreeNod._Node* _Pnode)
	{
		return (AddressTreeNod._Node**)((byte*)_Pnode + 4);
	}

	internal unsafe static AddressTreeNod._Node** TreeRight(AddressTreeNod._Node* _Pnode)
	{
		return (AddressTreeNod._Node**)((byte*)_Pnode + 8);
	}

	[SpecialName]
	internal unsafe static AddressAllocator* AllocatorAssign(AddressAllocator* h, AddressAllocator* s)
	{
		return h;
	}

	internal unsafe static void AllocatorDeallocate(AddressTreeNodeAllocator* h, AddressTreeNod._Node* _Ptr, uint count)
	{
		delete(_Ptr);
	}

	internal unsafe static AddressTreeUncheckedIterator* TreeUncheckedIteratorConstruct(AddressTreeUncheckedIterator* h, AddressTreeNod._Node* _Pnode, AddressTreeVal* _Plist)
	{
		*(int*)h = (int)_Pnode;
		return h;
	}

	internal unsafe static sbyte* TreeNodeColor(AddressTreeNod._Node* _Pnode)
	{
		return (sbyte*)((byte*)_Pnode + 18);
	}

	internal unsafe static AddressTreeNod* TreeValConstruct(AddressTreeNod* h, AddressLess* _Parg, AddressAllocator* _Al)
	{
		AddressLess comparer = *_Parg;
		return h;
	}

	internal unsafe static AddressTreeNod._Node* AllocatorAllocate(AddressTreeNodeAllocator* h, uint _Count)
	{
		return AllocateAddressTreeNodes(_Count, 0);
	}

	/// <summary>
	/// Frees a subtree, recursing only into right children: for each node it erases the right
	/// subtree, steps to the left child, then deletes the node it has just left. The walk stops at
	/// the first node whose nil flag (byte 19) is set, and nil nodes are never freed here.
	/// </summary>
	internal unsafe static void TreeErase(AddressTree* h, AddressTreeNod._Node* _Rootnode)
	{
		AddressTreeNod._Node* node = _Rootnode;
		if (*(sbyte*)((byte*)_Rootnode + 19) == 0)
		{
			do
			{
				TreeErase(h, (AddressTreeNod._Node*)(*(int*)((byte*)node + 8)));
				node = (AddressTreeNod._Node*)(*(int*)node);
				delete(_Rootnode);
				_Rootnode = node;
			}
			while (*(sbyte*)((byte*)node + 19) == 0);
		}
	}

	/// <summary>
	/// The head node's right link holds the rightmost node and its parent link holds the root.
	/// </summary>
	internal unsafe static AddressTreeNod._Node** TreeRightmost(AddressTree* h)
	{
		return (AddressTreeNod._Node**)(*(int*)((byte*)h + 4) + 8);
	}

	internal unsafe static AddressTreeNod._Node** TreeRoot(AddressTree* h)
	{
		return (AddressTreeNod._Node**)(*(int*)((byte*)h + 4) + 4);
	}

	internal unsafe static AddressTreeTraits* TreeConstruct(AddressTreeTraits* h, AddressLess _Parg)
	{
		return h;
	}

	internal unsafe static AddressTreeNod._Node* TreeIteratorNode(AddressTreeUncheckedIterator* h)
	{
		return (AddressTreeNod._Node*)(*(int*)h);
	}

	internal unsafe static void SwapChar(sbyte* _Left, sbyte* _Right)
	{
		sbyte temp = *_Left;
		*_Left = *_Right;
		*_Right = temp;
	}

	internal unsafe static NodeAddress* Forward(NodeAddress* _Val)
	{
		return _Val;
	}

	internal unsafe static void DestroyElement(AddressAllocator* _Alval, NodeAddress* _Pdest)
	{
	}

	internal unsafe static AddressTreeNodeAllocator* AllocatorConvert(AddressTreeNodeAllocator* h, AddressAllocator* s)
	{
		return h;
	}

	internal unsafe static void AllocatorDestroy(AddressAllocator* h, NodeAddress* _Ptr)
	{
	}

	internal unsafe static sbyte* Forward(sbyte* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void DestroyElement(NodeAddress* _Ptr)
	{
	}

	/// <summary>
	/// NodeAddress needs no destructor, so only the bit-0 test decides whether memory is freed.
	/// </summary>
	internal unsafe static void* ScalarDelete(NodeAddress* h, uint s)
	{
		if ((s & 1) != 0)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// Copies exactly the CValueBin's length in bytes into a new managed array; a length of 0 gives
	/// an empty array with nothing copied.
	/// </summary>
	internal unsafe static byte[] ToByteArray(CValueBin* valbin)
	{
		int index = 0;
		byte[] array = new byte[*(int*)valbin];
		byte* ptr = ValueBinGetData(valbin);
		index = 0;
		if (index < *(int*)valbin)
		{
			while (true)
			{
				array[index] = *ptr;
				ptr++;
				index++;
				if (index >= *(int*)valbin)
				{
					break;
				}
			}
		}
		return array;
	}

	/// <summary>
	/// Copies len bytes from buf; len 0 gives an empty array, and a negative len throws from the
	/// array creation.
	/// </summary>
	internal unsafe static byte[] ToByteArray(byte* buf, int len)
	{
		int index = 0;
		byte[] array = new byte[len];
		index = 0;
		if (index < len)
		{
			while (true)
			{
				array[index] = buf[index];
				index++;
				if (index >= len)
				{
					break;
				}
			}
		}
		return array;
	}

	/// <summary>
	/// Network-variable record layout: a 16-bit index at +0, selector bits in bytes 2 and 3, the
	/// length in the low 5 bits of byte 5, and attributes in byte 8.
	/// </summary>
	internal unsafe static short NvGetIndex(CNvBase* h)
	{
		return *(short*)h;
	}

	/// <summary>
	/// The selector is 14 bits: the low 6 bits of byte 2 become the high byte and byte 3 the low
	/// byte. Example: bytes 0xC5 0x12 give 0x0512, with the top two bits of byte 2 dropped.
	/// </summary>
	internal unsafe static ushort NvGetSelector(CNvBase* h)
	{
		return (ushort)((*((byte*)h + 2) << 8 & 0x3F00) | *((byte*)h + 3));
	}

	/// <summary>
	/// Masked to 5 bits, so only lengths 0 to 31 can be represented.
	/// </summary>
	internal unsafe static short NvGetLength(CNvBase* h)
	{
		return (short)(*((byte*)h + 5) & 0x1F);
	}

	internal unsafe static byte NvGetAttributes(CNvBase* h)
	{
		return *((byte*)h + 8);
	}

	internal unsafe static void* ScalarDelete(CNeuronBase* h, uint s)
	{
		NeuronDestroy(h);
		if ((s & 1) != 0)
		{
			delete(h);
		}
		return h;
	}

	/// <summary>
	/// Index as an unsigned 16-bit value at +0, and at +2 the number of bytes its encoding took (1
	/// or 3, as NvIndexConstruct sets).
	/// </summary>
	internal unsafe static short NvIndexGetIndex(CNvIndex* h)
	{
		return (short)(*(ushort*)h);
	}

	internal unsafe static short NvIndexGetLength(CNvIndex* h)
	{
		return *(short*)((byte*)h + 2);
	}

	/// <summary>
	/// Each Serialize copies a fixed byte count into buf with ValueBinCopyFrom. status_struct,
	/// StatusStruct, addr_struct and NM_install_response are copied from their first byte; the
	/// other NM_ structs start one byte in, so their first byte is left out.
	/// </summary>
	internal unsafe static void Serialize(status_struct* pObj, CValueBin* buf)
	{
		ValueBinCopyFrom(buf, (byte*)pObj, 15);
	}

	internal unsafe static void Serialize(NM_read_memory_request* pObj, CValueBin* buf)
	{
		ValueBinCopyFrom(buf, (byte*)pObj + 1, 4);
	}

	internal unsafe static void Serialize(NM_service_pin_msg* pObj, CValueBin* buf)
	{
		ValueBinCopyFrom(buf, (byte*)pObj + 1, 14);
	}

	internal unsafe static void Serialize(NM_query_SNVT_request* pObj, CValueBin* buf)
	{
		ValueBinCopyFrom(buf, (byte*)pObj + 1, 3);
	}

	internal unsafe static void Serialize(NM_set_node_mode_request* pObj, CValueBin* buf)
	{
		ValueBinCopyFrom(buf, (byte*)pObj + 1, 2);
	}

	internal unsafe static void Serialize(NM_update_key_request* pObj, CValueBin* buf)
	{
		ValueBinCopyFrom(buf, (byte*)pObj + 1, 7);
	}

	internal unsafe static void Serialize(NM_write_memory_request_nc* pObj, CValueBin* buf)
	{
		ValueBinCopyFrom(buf, (byte*)pObj + 1, 5);
	}

	internal unsafe static void Serialize(StatusStruct* pObj, CValueBin* buf)
	{
		ValueBinCopyFrom(buf, (byte*)pObj, 25);
	}

	internal unsafe static void Serialize(addr_struct* pObj, CValueBin* buf)
	{
		ValueBinCopyFrom(buf, (byte*)pObj, 5);
	}

	internal unsafe static void Serialize(NM_rtr_table_clear_request* pObj, CValueBin* buf)
	{
		ValueBinCopyFrom(buf, (byte*)pObj + 1, 1);
	}

	internal unsafe static void Serialize(NM_rtr_table_downld_request* pObj, CValueBin* buf)
	{
		ValueBinCopyFrom(buf, (byte*)pObj + 1, 9);
	}

	internal unsafe static void Serialize(NM_rtr_table_report_request* pObj, CValueBin* buf)
	{
		ValueBinCopyFrom(buf, (byte*)pObj + 1, 1);
	}

	internal unsafe static void Serialize(NM_rtr_group_fwd_request* pObj, CValueBin* buf)
	{
		ValueBinCopyFrom(buf, (byte*)pObj + 1, 2);
	}

	internal unsafe static void Serialize(NM_rtr_subnet_fwd_request* pObj, CValueBin* buf)
	{
		ValueBinCopyFrom(buf, (byte*)pObj + 1, 2);
	}

	internal unsafe static void Serialize(NM_install_response* pObj, CValueBin* buf)
	{
		ValueBinCopyFrom(buf, (byte*)pObj, 15);
	}

	internal unsafe static void Serialize(NM_memory_refresh_request* pObj, CValueBin* buf)
	{
		ValueBinCopyFrom(buf, (byte*)pObj + 1, 4);
	}

	/// <summary>
	/// Reads a variable-length index from buf: normally a single byte, recorded with length 1. The
	/// escape value 255 means the next two bytes hold the index, most significant byte first, and
	/// the length becomes 3. Example: FF 01 02 gives index 258 and length 3; 07 gives index 7 and
	/// length 1.
	/// </summary>
	internal unsafe static CNvIndex* NvIndexConstruct(CNvIndex* h, CValueBin* buf)
	{
		byte* ptr = ValueBinGetData(buf);
		*(short*)h = (short)(*ptr);
		ptr++;
		*(short*)((byte*)h + 2) = 1;
		if (*(ushort*)h == 255)
		{
			ushort value = (ushort)((*(ptr + 1) << 8) | *ptr);
			*(short*)h = (short)((value << 8 & 0xFF00) | (value >> 8));
			*(short*)((byte*)h + 2) = 3;
		}
		return h;
	}

	internal unsafe static void DestroyTrivial(CNvIndex* h)
	{
	}

	/// <summary>
	/// The count is in chars and is doubled into bytes for memmove.
	/// </summary>
	internal unsafe static char* wmemmove(char* _S1, char* _S2, uint _N)
	{
		return (char*)memmove(_S1, _S2, _N * 2);
	}

	/// <summary>
	/// Deletes the critical section and always reports 0.
	/// </summary>
	internal unsafe static int CriticalSectionTerm(CComCriticalSection* h)
	{
		DeleteCriticalSection((_RTL_CRITICAL_SECTION*)h);
		return 0;
	}

	/// <summary>
	/// Duplicates the BSTR by byte length, so a null source gives a null copy. If allocation fails
	/// for a non-null source, the null result is stored and then AtlThrow is called.
	/// </summary>
	[SpecialName]
	internal unsafe static CComBSTR* ComBstrCopyConstruct(CComBSTR* h, CComBSTR* src)
	{
		uint source = (uint)(*(int*)src);
		char* copy = (source != 0) ? SysAllocStringByteLen((sbyte*)source, SysStringByteLen((char*)source)) : null;
		*(int*)h = (int)copy;
		if (*(int*)src != 0 && copy == null)
		{
			AtlThrow(-2147024882);
		}
		return h;
	}

	/// <summary>
	/// Returns a fresh copy owned by the caller, or null when the string is null.
	/// </summary>
	internal unsafe static char* ComBstrCopy(CComBSTR* h)
	{
		uint source = (uint)(*(int*)h);
		if (source == 0)
		{
			return null;
		}
		return SysAllocStringByteLen((sbyte*)source, SysStringByteLen((char*)source));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ComBstrIsNull(CComBSTR* h)
	{
		return *(int*)h == 0;
	}

	/// <summary>
	/// The type field is cleared first so VariantCopy sees an empty destination rather than
	/// whatever the memory held. On failure the variant gets type 10 and the HRESULT at +8 before
	/// AtlThrow, which leaves it in a defined state.
	/// </summary>
	[SpecialName]
	internal unsafe static CComVariant* ComVariantCopyConstruct(CComVariant* h, CComVariant* varSrc)
	{
		*(short*)h = 0;
		int hr = VariantCopy((tagVARIANT*)h, (tagVARIANT*)varSrc);
		if (hr < 0)
		{
			*(short*)h = 10;
			*(int*)((byte*)h + 8) = hr;
			AtlThrow(hr);
		}
		return h;
	}

	/// <summary>
	/// Returns VariantCopy's HRESULT and never throws, unlike ComVariantInternalCopy.
	/// </summary>
	internal unsafe static int ComVariantCopy(CComVariant* h, tagVARIANT* pSrc)
	{
		return VariantCopy((tagVARIANT*)h, pSrc);
	}

	internal unsafe static void ComVariantInternalCopy(CComVariant* h, tagVARIANT* pSrc)
	{
		int hr = VariantCopy((tagVARIANT*)h, pSrc);
		if (hr < 0)
		{
			*(short*)h = 10;
			*(int*)((byte*)h + 8) = hr;
			AtlThrow(hr);
		}
	}

	/// <summary>
	/// Ownership-transfer copy: s is the new object and h the source. The source is zeroed, so only
	/// one object ends up holding the handle.
	/// </summary>
	[SpecialName]
	internal unsafe static CHandle* HandleCopyConstruct(CHandle* s, CHandle* h)
	{
		void* result = (void*)(*(int*)h);
		*(int*)h = 0;
		*(int*)s = (int)result;
		return s;
	}

	/// <summary>
	/// Overwrites without closing any handle already held.
	/// </summary>
	internal unsafe static void HandleAttach(CHandle* s, void* h)
	{
		*(int*)s = (int)h;
	}

	/// <summary>
	/// Returns the handle to the caller and leaves this object empty.
	/// </summary>
	internal unsafe static void* HandleDetach(CHandle* h)
	{
		void* result = (void*)(*(int*)h);
		*(int*)h = 0;
		return result;
	}

	internal unsafe static CAtlReleaseManagedClassFactories* ReleaseManagedClassFactoriesConstruct(CAtlReleaseManagedClassFactories* h)
	{
		return h;
	}

	/// <summary>
	/// Adds ReleaseManagedClassFactories to the managed exit list through _atexit_m.
	/// </summary>
	internal unsafe static void RegisterReleaseManagedClassFactories()
	{
		_atexit_m((delegate*<void>)(&ReleaseManagedClassFactories));
	}

	/// <summary>
	/// Moves the key: the source's three fields are zeroed, and the new object receives the key
	/// with its other two fields zeroed.
	/// </summary>
	[SpecialName]
	internal unsafe static CRegKey* RegKeyCopyConstruct(CRegKey* h, CRegKey* key)
	{
		int hKey = *(int*)key;
		*(int*)key = 0;
		*(int*)((byte*)key + 4) = 0;
		*(int*)((byte*)key + 8) = 0;
		*(int*)h = hKey;
		*(int*)((byte*)h + 4) = 0;
		*(int*)((byte*)h + 8) = 0;
		return h;
	}

	/// <summary>
	/// Returns the key and clears all three fields; the key stays open and now belongs to the
	/// caller.
	/// </summary>
	internal unsafe static HKEY__* RegKeyDetach(CRegKey* h)
	{
		HKEY__* hKey = (HKEY__*)(*(int*)h);
		*(int*)h = 0;
		*(int*)((byte*)h + 4) = 0;
		*(int*)((byte*)h + 8) = 0;
		return hKey;
	}

	/// <summary>
	/// Overwrites without closing any key already held, and zeroes the two other fields.
	/// </summary>
	internal unsafe static void RegKeyAttach(CRegKey* h, HKEY__* hKey)
	{
		*(int*)h = (int)hKey;
		*(int*)((byte*)h + 4) = 0;
		*(int*)((byte*)h + 8) = 0;
	}

	[SpecialName]
	internal unsafe static _Exception_ptr* ExceptionPtrAssign(_Exception_ptr* h, _Exception_ptr* _Rhs)
	{
		__ExceptionPtrCopy(h, _Rhs);
		return h;
	}

	/// <summary>
	/// Counts are chars, converted to bytes for memmove, so the ranges may overlap.
	/// </summary>
	internal unsafe static char* CharTraitsMove(char* _First1, char* _First2, uint _Count)
	{
		return (char*)memmove(_First1, _First2, _Count * 2);
	}

	internal unsafe static void CharTraitsAssign(char* _Left, char* _Right)
	{
		*(ushort*)_Left = *(ushort*)_Right;
	}

	/// <summary>
	/// Both fields are cleared first so IteratorBaseAssign starts from an unattached iterator.
	/// </summary>
	[SpecialName]
	internal unsafe static _Iterator_base12* IteratorBaseCopyConstruct(_Iterator_base12* h, _Iterator_base12* _Right)
	{
		*(int*)h = 0;
		*(int*)((byte*)h + 4) = 0;
		IteratorBaseAssign(h, _Right);
		return h;
	}

	internal unsafe static void DestroyTrivial(_Iterator_base12* h)
	{
	}

	[SpecialName]
	internal unsafe static fe* Assign(fe* h, fe* s)
	{
		return h;
	}

	/// <summary>
	/// These library exception types are torn down through the std::exception destructor.
	/// </summary>
	internal unsafe static void RuntimeErrorDestroy(runtime_error* h)
	{
		ExceptionDestroy((exception*)h);
	}

	/// <summary>
	/// Copies the facet pointer and adds a reference, so both locales keep the facet alive.
	/// </summary>
	[SpecialName]
	internal unsafe static locale* LocaleCopyConstruct(locale* h, locale* _Right)
	{
		int facet = *(int*)_Right;
		*(int*)h = facet;
		FacetIncref((locale.facet*)facet);
		return h;
	}

	internal unsafe static void SystemErrorDestroy(system_error* h)
	{
		ExceptionDestroy((exception*)h);
	}

	internal unsafe static void FailureDestroy(failure* h)
	{
		ExceptionDestroy((exception*)h);
	}

	/// <summary>
	/// Starts as an empty string in its inline buffer (capacity 7, size 0, terminator), then
	/// assigns all of _Right: offset 0 with count uint.MaxValue means to the end.
	/// </summary>
	[SpecialName]
	internal unsafe static WString* WStringCopyConstruct(WString* h, WString* _Right)
	{
		*(int*)((byte*)h + 20) = 7;
		*(int*)((byte*)h + 16) = 0;
		*(short*)h = 0;
		WStringAssign(h, _Right, 0u, uint.MaxValue);
		return h;
	}

	/// <summary>
	/// A capacity at +20 of 8 or more means the text sits in a heap block pointed to by the first
	/// field, and that block is freed; below 8 the text is inline. Either way the string is reset
	/// to empty inline.
	/// </summary>
	internal unsafe static void WStringTidy(WString* h)
	{
		if (8u <= (uint)(*(int*)((byte*)h + 20)))
		{
			delete((void*)(*(int*)h));
		}
		*(int*)((byte*)h + 20) = 7;
		*(int*)((byte*)h + 16) = 0;
		*(short*)h = 0;
	}

	/// <summary>
	/// Size in chars at +16, terminator not counted.
	/// </summary>
	internal unsafe static uint WStringSize(WString* h)
	{
		return (uint)(*(int*)((byte*)h + 16));
	}

	[SpecialName]
	internal unsafe static hm* Assign(hm* h, hm* s)
	{
		return h;
	}

	internal unsafe static WStringVal* StringValConstruct(WStringVal* h, WCharAllocator* _Al)
	{
		return h;
	}

	internal unsafe static void DestroyTrivial(WStringVal* h)
	{
	}

	[SpecialName]
	internal unsafe static WCharAllocator* AllocatorAssign(WCharAllocator* h, WCharAllocator* s)
	{
		return h;
	}

	/// <summary>
	/// Records the new size and writes a terminator right after it, in the heap block when capacity
	/// is 8 or more and in the inline buffer otherwise. Example: size 3 puts 0 at index 3.
	/// </summary>
	internal unsafe static void WStringEos(WString* h, uint _Newsize)
	{
		*(int*)((byte*)h + 16) = (int)_Newsize;
		char* buffer;
		if (8u <= (uint)(*(int*)((byte*)h + 20)))
		{
			buffer = (char*)(*(int*)h);
		}
		else
		{
			buffer = (char*)h;
		}
		*(short*)(buffer + _Newsize) = 0;
	}

	internal unsafe static void AllocatorDeallocate(WCharAllocator* h, char* _Ptr, uint count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// One less than AllocatorMaxSize's 2147483647 (4294967295 / 2 for two-byte chars), which
	/// leaves room for the terminator.
	/// </summary>
	internal unsafe static uint WStringMaxSize(WString* h)
	{
		return 2147483646u;
	}

	internal unsafe static char* AllocatorAllocate(WCharAllocator* h, uint _Count)
	{
		return AllocateChars(_Count, 0);
	}

	internal unsafe static uint AllocatorMaxSize(WCharAllocator* h)
	{
		return 2147483647u;
	}

	/// <summary>
	/// __native_dllmain_reason is uint.MaxValue outside DllMain; otherwise it holds the current
	/// reason, with 1 tested as process attach and 0 as process detach.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInDllMain()
	{
		return __native_dllmain_reason != uint.MaxValue;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInProcessAttach()
	{
		return __native_dllmain_reason == 1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInProcessDetach()
	{
		return __native_dllmain_reason == 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInVcclrit()
	{
		return __native_vcclrit_reason != uint.MaxValue;
	}

	/// <summary>
	/// Allowed outside DllMain or during a vcclrit callback; inside DllMain it is refused only for
	/// reasons 1 and 0.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSafeForManagedCode()
	{
		if (__native_dllmain_reason == uint.MaxValue)
		{
			return true;
		}
		if (__native_vcclrit_reason != uint.MaxValue)
		{
			return true;
		}
		return __native_dllmain_reason != 1 && __native_dllmain_reason != 0;
	}

	/// <summary>
	/// Both exceptions are attached, so the first cause is kept when cleanup fails as well.
	/// </summary>
	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	internal static void RegisterModuleUninitializer(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Builds a System.Guid from the native layout: a 4-byte first field, two 2-byte fields, then 8
	/// single bytes at offsets 8 to 15.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static Guid FromGUID(_GUID* guid)
	{
		return new Guid((uint)(*(int*)guid), *(ushort*)((byte*)guid + 4), *(ushort*)((byte*)guid + 6), *((byte*)guid + 8), *((byte*)guid + 9), *((byte*)guid + 10), *((byte*)guid + 11), *((byte*)guid + 12), *((byte*)guid + 13), *((byte*)guid + 14), *((byte*)guid + 15));
	}

	[SecuritySafeCritical]
	internal unsafe static int DefaultDomainCallback(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True when per-process setup exists and the default domain has not done it yet. Also true
	/// when native setup exists, the default domain has not done it, and native startup is still
	/// uninitialized.
	/// </summary>
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsInitialization()
	{
		return (HasPerProcess() && !defaultDomainInitializedPerProcess) || (HasNative() && !defaultDomainInitializedNative && __native_startup_state == __enative_startup_state.__uninitialized);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsUninitialization()
	{
		return defaultDomainNeedsUninitialization;
	}

	/// <summary>
	/// Each Reset method returns one lifetime flag to its starting value.
	/// </summary>
	internal static void ResetInitialized()
	{
		initialized = 0;
	}

	internal static void ResetUninitialized()
	{
		uninitialized = 0;
	}

	internal static void ResetIsDefaultDomain()
	{
		isDefaultDomain = false;
	}

	internal static void ResetInitializedVtables()
	{
		initializedVtables = Progress.State.Uninitialized;
	}

	internal static void ResetInitializedNative()
	{
		initializedNative = Progress.State.Uninitialized;
	}

	internal static void ResetInitializedPerProcess()
	{
		initializedPerProcess = Progress.State.Uninitialized;
	}

	internal static void ResetInitializedPerAppDomain()
	{
		initializedPerAppDomain = Progress.State.Uninitialized;
	}

	/// <summary>
	/// The stage message goes into the GcRoot before the work, so a failure is reported with this
	/// text by Initialize's catch.
	/// </summary>
	[SecurityCritical]
	internal unsafe static void InitializeDefaultAppDomain(LanguageSupport* h)
	{
		GcRootAssign((GcRoot*)h, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		InitializeDefaultAppDomainCore();
	}

	/// <summary>
	/// Stores the stage message, then registers DomainUnload to run at module unload.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void InitializeUninitializer(LanguageSupport* h)
	{
		GcRootAssign((GcRoot*)h, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(DomainUnload);
	}

	[SecurityCritical]
	internal static void UninitializeAppDomain()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs the process exit callbacks and clears the per-process flag. _cexit and the reset of
	/// native startup happen only when defaultDomainStartedNative shows native startup was begun
	/// here. Returns 0.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int UninitializeDefaultDomain(void* cookie)
	{
		_exit_callback();
		defaultDomainInitializedPerProcess = false;
		if (defaultDomainStartedNative)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			defaultDomainStartedNative = false;
		}
		defaultDomainInitializedNative = false;
		return 0;
	}

	/// <summary>
	/// Runs once per domain: only after initialization completed, and the Exchange lets only the
	/// first caller through. The decrement shows whether this is the last domain; this domain's
	/// callbacks run first, then process-wide teardown if it was the last.
	/// </summary>
	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal static void DomainUnload(object source, EventArgs arguments)
	{
		if (initialized != 0 && Interlocked.Exchange(ref uninitialized, 1) == 0)
		{
			bool lastReference = Interlocked.Decrement(ref domainCount) == 0;
			UninitializeAppDomain();
			if (lastReference)
			{
				UninitializeProcess();
			}
		}
	}

	/// <summary>
	/// Undoes Initialize's domainCount increment after a failure. Any exception during this is
	/// wrapped together with the original by ThrowNestedModuleLoadException.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal unsafe static void Cleanup(LanguageSupport* h, Exception innerException)
	{
		try
		{
			bool lastReference = Interlocked.Decrement(ref domainCount) == 0;
			UninitializeAppDomain();
			if (lastReference)
			{
				UninitializeProcess();
			}
		}
		catch (Exception ex)
		{
			ThrowNestedModuleLoadException(innerException, ex);
		}
	}

	/// <summary>
	/// LanguageSupport starts with a GcRoot that holds the current failure message.
	/// </summary>
	[SecurityCritical]
	internal unsafe static LanguageSupport* LanguageSupportConstruct(LanguageSupport* h)
	{
		GcRootConstruct((GcRoot*)h);
		return h;
	}

	[SecurityCritical]
	internal unsafe static void LanguageSupportDestroy(LanguageSupport* h)
	{
		GcRootDestroy((GcRoot*)h);
	}

	/// <summary>
	/// Order matters. The message is set first, and domainCount is incremented inside an empty
	/// try/finally so the increment and the incremented flag cannot be split by an asynchronous
	/// abort. Then the stages run. On failure, Cleanup runs only if the increment happened, and the
	/// thrown ModuleLoadException carries whatever message the last stage stored.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	internal unsafe static void Initialize(LanguageSupport* h)
	{
		bool incremented = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			GcRootAssign((GcRoot*)h, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref domainCount);
				incremented = true;
			}
			InitializeStages(h);
		}
		catch (Exception ex)
		{
			if (incremented)
			{
				Cleanup(h, ex);
			}
			ThrowModuleLoadException(GcRootGet((GcRoot*)h), ex);
		}
	}

	/// <summary>
	/// Allocates a GCHandle with no target and stores it as a 32-bit value in the first field;
	/// GcRootDestroy frees it.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static GcRoot* GcRootConstruct(GcRoot* h)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(int*)h = (int)handle.ToPointer();
		return h;
	}

	/// <summary>
	/// Frees the handle and zeroes the field; the root needs GcRootConstruct again before any
	/// further use.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void GcRootDestroy(GcRoot* h)
	{
		IntPtr handle = new IntPtr(*(int*)h);
		GCHandle gcHandle = (GCHandle)handle;
		gcHandle.Free();
		*(int*)h = 0;
	}

	/// <summary>
	/// Replaces the handle's target, so the previous string is no longer held through it.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static GcRoot* GcRootAssign(GcRoot* h, string t)
	{
		IntPtr handle = new IntPtr(*(int*)h);
		GCHandle gcHandle = (GCHandle)handle;
		gcHandle.Target = t;
		return h;
	}

	[SecuritySafeCritical]
	internal unsafe static string GcRootGet(GcRoot* h)
	{
		IntPtr handle = new IntPtr(*(int*)h);
		GCHandle gcHandle = (GCHandle)handle;
		return (string)gcHandle.Target;
	}

	/// <summary>
	/// Returns the boxed GCHandle, or null when no lock exists.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ValueType GetLockHandle()
	{
		if (lockHandle != null)
		{
			IntPtr value = new IntPtr(lockHandle);
			return (ValueType)GCHandle.FromIntPtr(value);
		}
		return null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void SetLockObject(object value)
	{
		// The old handle is cleared before SetLockHandle stores the new object's handle.
		lockHandle = null;
		SetLockHandle(value);
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsLockInitialized()
	{
		return GetLockObject() != null;
	}

	/// <summary>
	/// Creates the lock object on first use and resets the count at that moment; each call then
	/// adds one. Two calls give count 2 and a single object.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void AddLockRef()
	{
		if (!IsLockInitialized())
		{
			SetLockObject(new object());
			lockCount = 0;
		}
		lockCount++;
	}

	/// <summary>
	/// Releases the object when the count reaches 0, so each RemoveLockRef must match an earlier
	/// AddLockRef.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void RemoveLockRef()
	{
		lockCount--;
		if (lockCount == 0)
		{
			ReleaseLockObject();
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EnterLock()
	{
		Monitor.Enter(GetLockObject());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ExitLock()
	{
		Monitor.Exit(GetLockObject());
	}

	/// <summary>
	/// Enters only when the lock exists and returns false otherwise, which _atexit_helper treats as
	/// failure.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterLock()
	{
		bool result = false;
		if (IsLockInitialized())
		{
			EnterLock();
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitLock()
	{
		bool result = false;
		if (IsLockInitialized())
		{
			ExitLock();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// True if the lock exists after the reference has been added.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AcquireLockRef()
	{
		AddLockRef();
		return IsLockInitialized();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ReleaseLockRef()
	{
		RemoveLockRef();
	}

	/// <summary>
	/// Appends func to an exit list kept as encoded begin and end pointers plus a capacity in
	/// 4-byte slots. Returns 0 on success, and -1 for a null func, a missing lock or an allocation
	/// failure. The list is decoded, grown and written under the lock, and the new pointers are
	/// encoded back only after the entry is stored.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e)
	{
		delegate*<void>* end = null;
		delegate*<void>* begin = null;
		delegate*<void> result = null;
		if (func == null)
		{
			return -1;
		}
		if (TryEnterLock())
		{
			try
			{
				try
				{
					begin = (delegate*<void>*)DecodePointer(*__ponexitbegin_e);
					end = (delegate*<void>*)DecodePointer(*__ponexitend_e);
					// used is the list size in bytes; shifting it right by 2 gives the number of
					// entries.
					int used = (int)((byte*)end - (byte*)begin);
					// Grows only when full: with capacity 32 and 31 entries, 31 < 31 is false and
					// the last slot is used; with 32 entries, 31 < 32 triggers growth.
					if (*__pexit_list_size - 1 < (uint)used >> 2)
					{
						try
						{
							// Normal growth adds min(current bytes, 2048): 32 slots (128 bytes)
							// become 256 bytes and 64 slots, and from 512 slots on, 512 slots are
							// added each time. end is rebuilt at the same byte offset in the new
							// block.
							uint bytes = *__pexit_list_size * 4;
							uint increment = (bytes >= 2048) ? 2048u : bytes;
							IntPtr block = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((int)(bytes + increment)));
							end = (delegate*<void>*)((byte*)block.ToPointer() + used);
							begin = (delegate*<void>*)block.ToPointer();
							uint size = *__pexit_list_size;
							uint growth = (size <= 512) ? size : 512u;
							*__pexit_list_size = size + growth;
						}
						catch (OutOfMemoryException)
						{
							// If that reallocation runs out of memory, a smaller one adding 16
							// bytes (4 slots) is tried; a second failure is caught below and the
							// call returns -1.
							IntPtr block = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((int)(*__pexit_list_size * 4 + 16)));
							end = (delegate*<void>*)((byte*)block.ToPointer() + used);
							begin = (delegate*<void>*)block.ToPointer();
							*__pexit_list_size = *__pexit_list_size + 4;
						}
					}
					*end = func;
					end++;
					result = func;
					*__ponexitbegin_e = (delegate*<void>*)EncodePointer(begin);
					*__ponexitend_e = (delegate*<void>*)EncodePointer(end);
				}
				catch (OutOfMemoryException)
				{
				}
			}
			finally
			{
				TryExitLock();
			}
			// result is set only after the entry has been written and the pointers stored.
			if (result != null)
			{
				return 0;
			}
		}
		return -1;
	}

	/// <summary>
	/// Allocates a 128-byte block for 32 slots, stores its encoded address as both begin and end
	/// (an empty list), and returns 1 only when the lock reference was acquired.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		int result = 0;
		if (AcquireLockRef())
		{
			IntPtr block = Marshal.AllocHGlobal(128);
			__onexitbegin_m = (delegate*<void>*)EncodePointer(block.ToPointer());
			__onexitend_m = __onexitbegin_m;
			__exit_list_size = 32u;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Same setup for the per-appdomain list, but it returns 1 even when the lock was not acquired
	/// and nothing was allocated.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		if (AcquireLockRef())
		{
			IntPtr block = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(block.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// The pointer's value is used as a metadata token, resolved to a method in this module, and
	/// that method's native entry address is returned as a function pointer.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
	{
		ModuleHandle moduleHandle = GetThisModuleHandle();
		RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
		IntPtr functionPointer = methodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
