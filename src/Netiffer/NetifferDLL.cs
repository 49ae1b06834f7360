using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading;

namespace Netiffer
{
    // Netiffer를 사용하는 PI/IPC 영역
    [StructLayout(LayoutKind.Sequential)]
    public struct TNETINFO
    {
        /// <summary>
        /// Field order and sizes must match the native struct, since it is filled by reference
        /// through Netiffer_Items.
        /// </summary>
        public Int32 lType;			// TCP(0x0001) or UDP(0x0002)
        public Int32 lTime;			// 수집된 Timer Tick
        public Int32 lDataLen;		// 저장된 데이터길의 크기
        public Int32 SourcePort;	// Source Port [Network Byte Order]
        public Int32 DestinationPort; // Destination Port [Network Byte Order]
        public Int32 SourceIP;		// Source IP [Network Byte Order]
        public Int32 DestinationIP;	// Destination IP [Network Byte Order]
        public Int32 ProcessID;     // Process Identifier
        public Int32 lIndex;		// Index of MMF
        public TNETINFO(Int32 srcip, Int32 srcport, Int32 dstip, Int32 dstport)
        {
            SourceIP = srcip;
            SourcePort = srcport;
            DestinationIP = dstip;
            DestinationPort = dstport;
            lType = 0;
            lTime = 0;
            lDataLen = 0;
            ProcessID = 0;
            // lIndex of -1 marks the struct as holding no cached record.
            lIndex = -1;	// Invalid
        }
    }

    class NetifferDll
    {
        //
        // Private member variables
        //
        private static IntPtr hNetiffer = IntPtr.Zero;
        private static String dicom_plugin_name = "netiffer_dicom.dll";
        public static TNETINFO _netinfo = new TNETINFO(0, 0, 0, 0);
        public static bool IsStartedPlugIn = false;

        //
        // Netiffer API
        //
        public const Int32 NETIFFER_SNIFFER = 0x0000;
        public const Int32 NETIFFER_MAPSVR = 0x0001;
        public const Int32 NETIFFER_HOOKAPI = 0x0002;
        public const Int32 NETIFFER_DATFILE = 0x0003;
        public const Int32 NETIFFER_PROXY = 0x0004;

        const String NETIFFER_DLLNAME = "netiffer.dll";

        //
        // Netiffer_Items methods
        //
        const Int32 NETIFFER_GETMAXIDX = -1;
        const Int32 NETIFFER_GETMINIDX = -2;
        const Int32 SNIFFER_RESETITEMIDX = -8;
        const Int32 NETIFFER_GETTYPE = -9;

        //
        // Netiffer_PlugIn methods
        //
        const Int32 PLUGIN_LOADED = -2;
        const Int32 PLUGIN_LOAD = -3;
        const Int32 PLUGIN_UNLOAD = -4;
        const Int32 PLUGIN_SETRETRESULTS = -5;
        const Int32 PLUGIN_SETHANDLE = -6;
        const Int32 PLUGIN_SETTING = -7;
        const Int32 PLUGIN_RESERVE9 = -8;

        //---------------------------------------------------------------------
        // Function API Define (Import from netiffer.dll)
        //---------------------------------------------------------------------
        [DllImport(NETIFFER_DLLNAME, EntryPoint = "Netiffer_Create")]
        static extern IntPtr _Netiffer_Create(Int32 iType, IntPtr hWnd);

        [DllImport(NETIFFER_DLLNAME, EntryPoint = "Netiffer_Delete")]
        static extern void _Netiffer_Delete(IntPtr hNetiffer);

        [DllImport(NETIFFER_DLLNAME, EntryPoint = "Netiffer_AutoSaveData")]
        static extern void _Netiffer_AutoSaveData(IntPtr hNetiffer, bool b);

        /// <summary>
        /// One native export is imported under several signatures; the second argument chooses
        /// between a method code (negative) and a record index.
        /// </summary>
        [DllImport(NETIFFER_DLLNAME, EntryPoint = "Netiffer_Items")]
        static extern Int32 _Netiffer_ItemsMethod(IntPtr hNetiffer, Int32 iMethod, IntPtr lParams);

        [DllImport(NETIFFER_DLLNAME, EntryPoint = "Netiffer_Items")]
        static extern Int32 _Netiffer_GetItem(IntPtr hNetiffer, Int32 index, ref TNETINFO info);

        [DllImport(NETIFFER_DLLNAME, EntryPoint = "Netiffer_Items")]
        static extern IntPtr _Netiffer_ItemPointer(IntPtr hNetiffer, Int32 index, Int32 bProcessName);

        [DllImport(NETIFFER_DLLNAME, EntryPoint = "Netiffer_Items_Filter")]
        static extern Int32 _Netiffer_FilterItem(IntPtr hNetiffer, Int32 iFilterKey, Int32 index);

        [DllImport(NETIFFER_DLLNAME, EntryPoint = "Netiffer_Setting")]
        public static extern void Netiffer_Setting(
                    IntPtr hNetiffer, String srcip, Int32 srcport, String dstip, Int32 dstport, Int32 protocol, bool bDux);

        [DllImport(NETIFFER_DLLNAME, EntryPoint = "Netiffer_WithProcess")]
        public static extern void Netiffer_WithProcess(IntPtr hNetiffer, bool b);

        [DllImport(NETIFFER_DLLNAME, EntryPoint = "Netiffer_Start")]
        public static extern Int32 Netiffer_Start(IntPtr hNetiffer, String param);

        [DllImport(NETIFFER_DLLNAME, EntryPoint = "Netiffer_Stop")]
        public static extern void Netiffer_Stop(IntPtr hNetiffer);

        [DllImport(NETIFFER_DLLNAME, EntryPoint = "Netiffer_SaveAs")]
        public static extern Int32 Netiffer_SaveAs(IntPtr hNetiffer, String filename);

        [DllImport(NETIFFER_DLLNAME, EntryPoint = "Netiffer_PlugIn")]
        static extern Int32 _PlugIn_Manager0(Int32 iMethod, String param);

        [DllImport(NETIFFER_DLLNAME, EntryPoint = "Netiffer_PlugIn")]
        static extern IntPtr _PlugIn_GetLoaded(Int32 iMethod, Int32 lParams);

        [DllImport(NETIFFER_DLLNAME, EntryPoint = "Netiffer_PlugIn")]
        static extern Int32 _PlugIn_Manager1(Int32 iMethod, IntPtr lParams);

        //---------------------------------------------------------------------
        //
        //---------------------------------------------------------------------
        public static IntPtr GetNetifferHandle(int iNetifferType = -1)
        {
            // Passing -1 only returns the current handle; any other value ensures a capture object
            // of that type, recreating it when the existing one differs.
            if (iNetifferType != -1)
            {
                if (hNetiffer != IntPtr.Zero)
                {
                    Int32 typeOfNetiffer = _Netiffer_ItemsMethod(hNetiffer, NETIFFER_GETTYPE, IntPtr.Zero);
                    if (typeOfNetiffer != iNetifferType)
                        DeleteNetiffer();
                }

                if (hNetiffer == IntPtr.Zero)
                {
                    hNetiffer = _Netiffer_Create(iNetifferType, IntPtr.Zero);
                    // A new capture object invalidates the cached record so GetNetRecordInfo reads
                    // fresh data.
                    _netinfo.lIndex = -1;	// Invalid

                    // PlugIn이 있으면 Plug-In에게도 Netiffer을 알려주어야 한다.
                    if (IsStartedPlugIn == true)
                        _PlugIn_Manager1(PLUGIN_SETHANDLE, hNetiffer);
                }
            }

            return hNetiffer;
        }

        /// <summary>
        /// The plug-in is detached before the handle is destroyed so it never holds a freed handle.
        /// </summary>
        public static void DeleteNetiffer()
        {
            // PlugIn이 있으면 Plug-In에게 Netiffer을 Invalid 시킨다
            if (IsStartedPlugIn == true)
                _PlugIn_Manager1(PLUGIN_SETHANDLE, IntPtr.Zero);

            if (hNetiffer != IntPtr.Zero)
            {
                // Capture is stopped before deletion.
                Netiffer_Stop(hNetiffer);
                _Netiffer_Delete(hNetiffer);
            }

            //
            // Zero initializeNetiffer Handle
            //
            hNetiffer = IntPtr.Zero;
        }

        public static Int32 GetNetifferType()
        {
            Int32 iType = -1;

            if (hNetiffer != IntPtr.Zero)
                iType = _Netiffer_ItemsMethod(hNetiffer, NETIFFER_GETTYPE, IntPtr.Zero);

            return iType;
        }

        /// <summary>
        /// Without a capture object the record range is reported as 0.
        /// </summary>
        public static Int32 GetRecordMaxIndex()
        {
            if (hNetiffer == IntPtr.Zero)
                return 0;

            return _Netiffer_ItemsMethod(hNetiffer, NETIFFER_GETMAXIDX, IntPtr.Zero);
        }

        public static Int32 GetRecordMinIndex()
        {
            if (hNetiffer == IntPtr.Zero)
                return 0;

            return _Netiffer_ItemsMethod(hNetiffer, NETIFFER_GETMINIDX, IntPtr.Zero);
        }

        public static Int32 GetFilterRecords(Int32 iFilterKey)
        {
            if (hNetiffer == IntPtr.Zero)
                return 0;

            return _Netiffer_FilterItem(hNetiffer, iFilterKey, -1);
        }

        public static bool GetNetRecordInfo(Int32 idxRow, Int32 iFilterKey)
        {
            if (hNetiffer == IntPtr.Zero)
                return false;

            Int32 iDxRow = -1;

            // A filter key other than -1 maps the row through the filter; without one, rows are
            // offsets from the oldest stored index, e.g. row 3 with min index 120 reads record
            // 123.
            if (iFilterKey != -1)
                iDxRow = _Netiffer_FilterItem(hNetiffer, iFilterKey, idxRow);
            else
                iDxRow = idxRow + _Netiffer_ItemsMethod(hNetiffer, NETIFFER_GETMINIDX, IntPtr.Zero);

            if (iDxRow == -1)
                return false;
            // _netinfo caches the last record read; a matching lIndex skips the native call. Any
            // code that replaces the handle or clears records must reset lIndex to -1, or stale
            // data is returned.
            if (_netinfo.lIndex == iDxRow)
                return true;

            if (_Netiffer_GetItem(hNetiffer, iDxRow, ref _netinfo) != 1)
                return false;

            _netinfo.lIndex = iDxRow;
            return true;
        }

        /// <summary>
        /// Same lookup as above but fills the caller's struct and never touches the shared cache.
        /// </summary>
        public static bool GetNetRecordInfo(Int32 idxRow, Int32 iFilterKey, ref TNETINFO netinfo)
        {
            if (hNetiffer == IntPtr.Zero)
                return false;

            Int32 iDxRow = -1;

            if (iFilterKey != -1)
                iDxRow = _Netiffer_FilterItem(hNetiffer, iFilterKey, idxRow);
            else
                iDxRow = idxRow + _Netiffer_ItemsMethod(hNetiffer, NETIFFER_GETMINIDX, IntPtr.Zero);

            if (iDxRow == -1)
                return false;

            if (_Netiffer_GetItem(hNetiffer, iDxRow, ref netinfo) != 1)
                return false;

            netinfo.lIndex = iDxRow;
            return true;
        }

        /// <summary>
        /// Native call with a third argument of 0 returns a pointer to the packet bytes; dataLen
        /// must not exceed what is stored there, since Marshal.Copy reads exactly that many bytes.
        /// </summary>
        public static Byte[] GetNetRecordData(Int32 lIndex, Int32 dataLen)
        {
            if ((hNetiffer == IntPtr.Zero) || (dataLen <= 0))
                return null;

            IntPtr hMem = _Netiffer_ItemPointer(hNetiffer, lIndex, 0);
            if (hMem == IntPtr.Zero)
                return null;

            Byte[] bData = new Byte[dataLen];
            Marshal.Copy(hMem, bData, 0, dataLen);
            return bData;
        }

        public static String GetProcessName(Int32 lIndex)
        {
            if (hNetiffer == IntPtr.Zero)
                return String.Empty;

            // The same entry point with 1 returns an ANSI process name instead of packet data.
            IntPtr hMem = _Netiffer_ItemPointer(hNetiffer, lIndex, 1);
            if (hMem != IntPtr.Zero)
                return Marshal.PtrToStringAnsi(hMem);

            return String.Empty;
        }

        /// <summary>
        /// Resets the record indices in the native object and invalidates the cached _netinfo.
        /// </summary>
        public static void ClearNetRecord()
        {
            if (hNetiffer != IntPtr.Zero)
                _Netiffer_ItemsMethod(hNetiffer, SNIFFER_RESETITEMIDX, IntPtr.Zero);
            _netinfo.lIndex = -1;	// Invalid
        }

        //
        // Net Printer용 DICOM Plug-In
        //
        public static bool LoadDicomPlugIn(IntPtr hWnd)
        {
            // Only one plug-in is loaded at a time; any other loaded plug-in is unloaded so the
            // DICOM one can replace it.
            IntPtr hMem = _PlugIn_GetLoaded(PLUGIN_LOADED, 0);
            if (hMem != IntPtr.Zero)
            {
                String sLoaded = Marshal.PtrToStringAnsi(hMem);
                // Names are compared lower-cased against the fixed file name.
                if (sLoaded.ToLower() != dicom_plugin_name)
                {
                    _PlugIn_Manager0(PLUGIN_UNLOAD, String.Empty);
                    hMem = IntPtr.Zero;
                }
            }

            // Initialisation and the result window are set only on a fresh load; an already loaded
            // DICOM plug-in keeps its earlier settings.
            if (hMem == IntPtr.Zero)
            {
                // Setting이 없는 DICOM은 고정 Plug-In File 이다.
                if (_PlugIn_Manager0(PLUGIN_LOAD, dicom_plugin_name) != 0)
                    return false;

                // 세션 정보, Function 초기화
                _PlugIn_Manager0(PLUGIN_RESERVE9, String.Empty);

                // 결과가 전송될 Window Handle 지정
                _PlugIn_Manager1(PLUGIN_SETRETRESULTS, hWnd);
            }

            return true;
        }

        public static void SettingPlugIn()
        {
            _PlugIn_Manager0(PLUGIN_SETTING, String.Empty);
        }

        /// <summary>
        /// Starting without a capture object marks the plug-in started anyway; the handle is passed
        /// later in GetNetifferHandle.
        /// </summary>
        public static bool StartPlugIn(bool bStartOrStop)
        {
            if (bStartOrStop == true)
            {
                // Plug-In 연결
                if (hNetiffer != IntPtr.Zero)
                    IsStartedPlugIn = (_PlugIn_Manager1(PLUGIN_SETHANDLE, hNetiffer) == 0);
                else
                    IsStartedPlugIn = true;
            }
            else
            {
                // Plug-In 연결 취소
                _PlugIn_Manager1(PLUGIN_SETHANDLE, IntPtr.Zero);
                IsStartedPlugIn = false;
            }

            return IsStartedPlugIn;
        }
    }
}
