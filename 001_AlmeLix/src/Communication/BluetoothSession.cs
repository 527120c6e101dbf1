using System;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;
using System.Threading;

using AlmeLix.Core;
using AlmeLix.Utilities;
using System.Text;

namespace AlmeLix.Communication
{
    /// <summary>
    /// Manages Bluetooth Connections
    /// </summary>
    public class BluetoothSession : AlmeLixSession
    {
        #region Constants
        private const string UNKNOWN_DEVICE_NAME = "Bluetooth Device";
        #endregion        
               
        #region Message Declarations        
        
        // Message Constants - Defined in:
        // Toshiba
        //  TOS.BT.SDK.300.(09).0415_SP1\SDK\Inc\TOSBTAPI_Protocol.h
        // Widcomm
        //  BtSdk_CE600_4.0.4.10\Oem\TI_Mistral60\CE_50_60\Include\widcomm_api.h
        // Variations on a theme by Microsoft
        //  Microsoft WCE 6
        //      Microsoft-WCE-600-(FY07_QFE4-ARM)_public\private\priv_sdk\inc\bthapi.h              
        
        private class Native
        {
            public const uint WM_POWERBROADCAST       =       0x0218;
            public const uint PBT_APMQUERYSUSPEND     =       0x0000; // Request permission to suspend
            public const uint PBT_APMQUERYSTANDBY     =       0x0001; // Request permission to stanby
            public const uint PBT_APMQUERYSUSPENDFAILED = 0x0002;     // Deny permission to standby  
            public const uint PBT_APMQUERYSTANDBYFAILED = 0x0003;     // Deny permission to suspend
            public const uint PBT_APMSUSPEND         =    0x0004;     // System is suspending operation
            public const uint PBT_APMSTANDBY            =       0x0005;     // System is going to stanby
            public const uint PBT_APMRESUMECRITICAL     =       0x0006;     // Critical system resume event occured
            public const uint PBT_APMRESUMESUSPEND      =       0x0007;     // System resumed from suspend
            public const uint PBT_APMRESUMESTANDBY =      0x0008;     // System resumed from standby
            public const uint PBTF_APMRESUMEFROMFAILURE =0x00000001;     // Resuming because previous attempt failed
            public const uint PBT_APMBATTERYLOW =         0x0009;     // Battery level low
            public const uint PBT_APMPOWERSTATUSCHANGE  =       0x000A;     // Change in AC/DC power
            public const uint PBT_APMOEMEVENT           =       0x000B;     // OEM reserved event
            public const uint PBT_APMRESUMEAUTOMATIC =    0x0012;     // Finishin resume because CPU needed processing
                                                              
            // Bluetooth                                      
            public const int TOSBTAPI_NM_CONNECTCOMM_ERROR    =  8389120;
            /// <summary>
            /// The connect failed handler matches this value, and TOSBTAPI_NM_CONNECTCOMM_ERROR
            /// above, against the wParam code and logs each one by name.
            /// </summary>
            public const int PORT_EV_CONNECT_ERR              =  32768;
            
            public const int INVALID_BT_HANDLE              = -16;
            public const int BLUETOOTH_ADDRESS_SIZE =  6;

            //ERROR CODES            
            public const int RC_SUCCESS                        =  0;       // API Call succeeded
            public const int RC_FAILED                        = -1;        // OS call failed
            public const int RC_UNDERFLOW                    = -2;        // Tried to pass a number too small for an int
            public const int RC_OVERFLOW                    = -3;        // Tried to pass a number too Big for an int        
            public const int RC_LOCK_ERROR                  = -14;      // Critical section error during lock
            public const int RC_UNLOCK_ERROR                  = -15;      // Critical section error during unlock
            public const int RC_ALREADY_BONDED                  = -4;        // Bond failed because it is already bonded
            public const int RC_HAS_BOND                      = -5;        // Action requested cannot be performed because a bond exists to a device
            public const int RC_NOT_BONDED                    = -6;       // Action requested cannot be performed because device is not bonded
            public const int RC_BOND_NOT_SUPPORTED                = -23;      // Action requested cannot be performed because device does not support BT bonding        
            public const int RC_ALREADY_SEARCHING           = -7;       // A search was requested while one was in progress
            public const int RC_SEARCH_CANCELLED                  = -8;       // The wparam for a search complete message is search cancelled (success)
            public const int RC_SEARCH_FAILED                  = -9;       // The wparam for a search complete message is search failed       
            public const int RC_ALREADY_CONNECTED             = -10;      // An open has been requested when the session is already connected
            public const int RC_NOT_CONNECTED                 = -11;      // An action has been requested which requires a connection
            public const int RC_BAD_ADDRESS                   = -12;      // An open was requested with a null device address
            public const int RC_PARTIAL_SEND              = -13;          // Not all bytes could be sent -- buffer limit
            public const int RC_CANT_CONNECT_DURING_SEARCH   = -17;      // Some BT stacks don't allow a search and a connection to occur simultaneously
            public const int RC_STACK_DOWN                       = -18;  // Caller tried to do an operation when the stack is down
            public const int RC_CONNECTION_IN_PROGRESS      =   -19; // Caller tried to do an operation when a connection is already inprogress
            public const int RC_CREATE_THREAD_FAILED        =   -20; // AlmeLixSession was unable to create its private thread
            public const int RC_NO_SUPPORTED_BTSTACK_FOUND  =   -21; // AlmeLixSession was unable to find a supported bt stack
            public const int RC_REGISTERWNDCLASS_FAILED     =   -22; // AlmeLixSession was unable to register a window class
            public const int RC_NULL_POINTER                = -100; // Invalid Pointer - no wrapper available.

            //stacks
            public const int NO_STACK               =       0; // Stack type -- no stack was found // 0
            public const int STACK_WIDCOMM          =       64; // Stack type -- Widcomm Stack // 0x40
            public const int STACK_MICROSOFT        =       65; // Stack type -- Microsoft/Fleming Stack // 0x41
            public const int STACK_TOSHIBA          =       66; // Stack type -- Toshiba Stack // 0x42

            // constants that are sent as user defined events

            private static string MSG_USER_BT_CONNECTED         = "Bluetooth Connection Established";
            private static string MSG_USER_BT_CONNECT_FAILED    = "Bluetooth Connection Failed";
            private static string MSG_USER_BT_DISCONNECTED      = "Bluetooth Connection Dropped";
            private static string MSG_USER_SEARCH_COMPLETED     = "Bluetooth Search Completed";
            private static string MSG_USER_DEVICE_DISCOVERED    = "Bluetooth Device Discovered";
            private static string MSG_USER_STACK_UP             = "Bluetooth Stack Up";
            private static string MSG_USER_STACK_DOWN           = "Bluetooth Stack Down";
            private static string MSG_USER_DATA_RECEIVED        = "Bluetooth Data Received";

            /// <summary>
            /// Each code is registered by its string, so any component that registers the same
            /// string receives the same message number. The native library posts these numbers to
            /// the session window.
            /// </summary>
            public static readonly uint W_USER_BT_CONNECTED         = RegisterWindowMessage(MSG_USER_BT_CONNECTED);
            public static readonly uint W_USER_BT_CONNECT_FAILED    = RegisterWindowMessage(MSG_USER_BT_CONNECT_FAILED);
            public static readonly uint W_USER_BT_DISCONNECTED      = RegisterWindowMessage(MSG_USER_BT_DISCONNECTED);
            public static readonly uint W_USER_SEARCH_COMPLETED     = RegisterWindowMessage(MSG_USER_SEARCH_COMPLETED);
            public static readonly uint W_USER_DEVICE_DISCOVERED    = RegisterWindowMessage(MSG_USER_DEVICE_DISCOVERED);
            public static readonly uint W_USER_STACK_UP             = RegisterWindowMessage(MSG_USER_STACK_UP);
            public static readonly uint W_USER_STACK_DOWN           = RegisterWindowMessage(MSG_USER_STACK_DOWN);
            public static readonly uint W_USER_DATA_RECEIVED        = RegisterWindowMessage(MSG_USER_DATA_RECEIVED);

            [DllImport("CoreDll.Dll")]
            public static extern UInt32 RegisterWindowMessage(string lpString);

            /// <summary>
            /// The wrapper picks a binding class from the pointer size at call time. Both classes
            /// import the same library name.
            /// </summary>
            private static bool Is64Bit { get { return IntPtr.Size == 8; } }

            public static int CTXBT_GetStackName(int handle, System.Text.StringBuilder sb, int maxLen)
            {
                if(Is64Bit)
                    return Native64.CTXBT_GetStackName( handle, sb, maxLen);
                else
                    return Native32.CTXBT_GetStackName( handle, sb, maxLen);
            }

            public static int CTXBT_InitializeLibrary()
            {
                if(Is64Bit)                    
                    return Native64.CTXBT_InitializeLibrary();
                else
                    return Native32.CTXBT_InitializeLibrary();

            }

            public static int CTXBT_EnableLogging(int logLevel, string file, int maxFileSize)
            {
                // An empty path is rejected here with -1, matching the native failure value for a
                // bad path length, so the native call is never made.
                if (file == null || file.Length == 0)
                    return -1;
                // The builder starts with 255 characters of capacity, but the length passed to the
                // native call is the path's own length, not the capacity.
                System.Text.StringBuilder path = new System.Text.StringBuilder(255);
                path.Append(file);

                if( Is64Bit )
                    return Native64.CTXBT_EnableLogging(logLevel, path, file.Length, maxFileSize);
                else
                    return Native32.CTXBT_EnableLogging(logLevel, path, file.Length, maxFileSize);
            }

            public static int CTXBT_DisableLogging()
            {
                if(Is64Bit)
                    return Native64.CTXBT_DisableLogging();
                else
                    return Native32.CTXBT_DisableLogging();
            }
            
            public static int CTXBT_RunningAsService()
            {
                if(Is64Bit)
                    return Native64.CTXBT_RunningAsService();
                else
                    return Native32.CTXBT_RunningAsService();
            }

            public static int CTXBT_StackType_Get()
            {
                if( Is64Bit )
                    return Native64.CTXBT_StackType_Get();
                else
                    return Native32.CTXBT_StackType_Get();
            }

            public static int CTXBT_RequestHandle(IntPtr hwnd)
            {
                if( Is64Bit )
                    return Native64.CTXBT_RequestHandle( hwnd );
                else
                    return Native32.CTXBT_RequestHandle( hwnd );
            }

            public static int CTXBT_CleanupLibrary()
            {
                if( Is64Bit )
                    return Native64.CTXBT_CleanupLibrary();
                else
                    return Native32.CTXBT_CleanupLibrary();
            }

            public static int CTXBT_ShutDown_Get()
            {
                if( Is64Bit )
                    return Native64.CTXBT_ShutDown_Get();
                else
                    return Native32.CTXBT_ShutDown_Get();
            }

            public static int CTXBT_ShuttingDown_Get()
            {
                if(Is64Bit)
                    return Native64.CTXBT_ShuttingDown_Get();
                else
                    return Native32.CTXBT_ShuttingDown_Get();
            }

            public static int CTXBT_HandleCount()
            {
                if( Is64Bit )
                    return Native64.CTXBT_HandleCount();
                else
                    return Native32.CTXBT_HandleCount();
            }

            public static void CTXBT_ResetSettings(int handle)
            {
                if( Is64Bit )
                    Native64.CTXBT_ResetSettings( handle );
                else
                    Native32.CTXBT_ResetSettings( handle );
            }

            public static int CTXBT_IsStackUp(int index)
            {
                if( Is64Bit )
                    return Native64.CTXBT_IsStackUp( index );
                else
                    return Native32.CTXBT_IsStackUp( index );
            }

            public static int CTXBT_GetStackVersion(int handle, StringBuilder sb, int maxlen)
            {
                if( Is64Bit )
                    return Native64.CTXBT_GetStackVersion(handle, sb, maxlen);
                else
                    return Native32.CTXBT_GetStackVersion(handle, sb, maxlen);
            }

            public static int CTXBT_GetSdkVersion(StringBuilder sb, int maxlen)
            {
                if( Is64Bit )
                    return Native64.CTXBT_GetSdkVersion(sb, maxlen);
                else
                    return Native32.CTXBT_GetSdkVersion(sb, maxlen);
            }
            
            public static int CTXBT_ReleaseHandle(int handle)
            {
                if( Is64Bit )
                    return Native64.CTXBT_ReleaseHandle( handle );
                else
                    return Native32.CTXBT_ReleaseHandle( handle );
            }

            public static int CTXBT_StartSearch(int handle)
            {
                if( Is64Bit )
                    return Native64.CTXBT_StartSearch( handle );
                else
                    return Native32.CTXBT_StartSearch( handle );
            }

            public static int CTXBT_StopSearch(int handle)
            {
                if( Is64Bit )
                    return Native64.CTXBT_StopSearch( handle );
                else
                    return Native32.CTXBT_StopSearch( handle );
            }

            public static int CTXBT_Bond(int handle, StringBuilder pin, int len)
            {
                if( Is64Bit )
                    return Native64.CTXBT_Bond( handle, pin, len );
                else
                    return Native32.CTXBT_Bond( handle, pin, len );
            }

            public static int CTXBT_Unbond(int handle)
            {
                if( Is64Bit )
                    return Native64.CTXBT_Unbond( handle );
                else
                    return Native32.CTXBT_Unbond( handle );
            }

            public static int CTXBT_CheckBond(int handle)
            {
                if( Is64Bit )
                    return Native64.CTXBT_CheckBond( handle );
                else
                    return Native32.CTXBT_CheckBond( handle );
            }

            public static int CTXBT_SetRemoteDevice(int handle, byte[] address, int addressSize)
            {
                if( Is64Bit )
                    return Native64.CTXBT_SetRemoteDevice( handle, address, addressSize );
                else
                    return Native32.CTXBT_SetRemoteDevice( handle, address, addressSize );
            }

            public static int CTXBT_GetRemoteDevice(int handle, byte[] address, int maxLen)
            {
                if( Is64Bit )
                    return Native64.CTXBT_GetRemoteDevice( handle, address, maxLen );
                else
                    return Native32.CTXBT_GetRemoteDevice( handle, address, maxLen );
            }

            public static int CTXBT_GetDeviceInfo(int handle, uint index, StringBuilder name, int maxlen, byte[] address, int addrLen)
            {
                if( Is64Bit )
                    return Native64.CTXBT_GetDeviceInfo(handle, index, name, maxlen, address, addrLen);
                else
                    return Native32.CTXBT_GetDeviceInfo(handle, index, name, maxlen, address, addrLen);
            }
                
            public static int CTXBT_GetDeviceCount(int handle)
            {
                if( Is64Bit )
                    return Native64.CTXBT_GetDeviceCount( handle );
                else
                    return Native32.CTXBT_GetDeviceCount( handle );
            }

            public static int CTXBT_BeginConnection(int handle)
            {
                if( Is64Bit )
                    return Native64.CTXBT_BeginConnection( handle );
                else
                    return Native32.CTXBT_BeginConnection( handle );
            }

            public static int CTXBT_BeginDisconnection(int handle)
            {
                if( Is64Bit )
                    return Native64.CTXBT_BeginDisconnection( handle );
                else
                    return Native32.CTXBT_BeginDisconnection( handle );
            }

            public static int CTXBT_Send(int handle, byte[] src, int maxlen)
            {                
                if( Is64Bit )
                    return Native64.CTXBT_Send(handle, src, maxlen);
                else
                    return Native32.CTXBT_Send(handle, src, maxlen);
            }

            public static int CTXBT_Read(int handle, byte[] dest, int maxlen)
            {
                if( Is64Bit )
                    return Native64.CTXBT_Read(handle, dest, maxlen);
                else
                    return Native32.CTXBT_Read(handle, dest, maxlen);
            }

            public static int CTXBT_FlushBuffer(int handle)
            {
                if( Is64Bit )
                    return Native64.CTXBT_FlushBuffer(handle);
                else
                    return Native32.CTXBT_FlushBuffer(handle);
            }
    
            public static int CTXBT_BytesAvailable(int handle)
            {           
                if(Is64Bit)
                    return Native64.CTXBT_BytesAvailable(handle);
                else
                    return Native32.CTXBT_BytesAvailable(handle);
            }

            public static int CTXBT_ClearBTAddress(int handle)
            {
                if(Is64Bit)
                    return Native64.CTXBT_ClearBTAddress(handle);
                else
                    return Native32.CTXBT_ClearBTAddress(handle);
            }

            public static int CTXBT_IsDeviceEmpty(int handle)
            {
                if( Is64Bit )
                    return Native64.CTXBT_IsDeviceEmpty(handle);
                else
                    return Native32.CTXBT_IsDeviceEmpty(handle);
            }

            public static int CTXBT_IsConnected(int handle)
            {
                if( Is64Bit )
                    return Native64.CTXBT_IsConnected(handle);
                else
                    return Native32.CTXBT_IsConnected(handle);
            }

            public static void CTXBT_SetPostMessageCallback(BluetoothSession.BluetoothMessageHandler.PostMessageCallback cb)            
            {
                if( Is64Bit )
                    Native64.CTXBT_SetPostMessageCallback( cb );
                else
                    Native32.CTXBT_SetPostMessageCallback( cb );
            }
        }

        /// <summary>
        /// Widcomm and Microsoft stacks
        /// const CTXBT_GetStackVersion_MAX_STRING = 278
        /// Toshiba stack
        /// define TOSBTAPI_LOCALVER_MAX_HCI_VER_LEN 55
        /// define TOSBTAPI_LOCALVER_MAX_HCI_SUBVER_LEN 5
        /// define TOSBTAPI_LOCALVER_MAX_HCI_MFR_LEN 55
        /// define TOSBTAPI_LOCALVER_MAX_LMP_VER_LEN 55
        /// define TOSBTAPI_LOCALVER_MAX_LMP_SBVER_LEN 5
        /// define TOSBTAPI_LOCALVER_MAX_VENDOR_NAME_LEN 55
        /// define TOSBTAPI_LOCALVER_MAX_USER_VER_LEN 21
        /// define TOSBTAPI_LOCALVER_MAX_USER_SUBVER_LEN 51
        /// = 312
        /// </summary>
        private class Native32
        {
            public const string AlmeLixBluetoothDll = "AlmeLix.Bt.CE.dll";

            #region Toshiba Stack Specific
            [DllImport("CoreDll.Dll")]
            public static extern UInt32 RegisterWindowMessage(string lpString);
            #endregion

            [DllImport("AlmeLix.Bt.CE.dll", CharSet=CharSet.Unicode)]
            public static extern int CTXBT_GetStackName(int handle, StringBuilder sb, int maxLen);
            
            //Initialize
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_InitializeLibrary();

            /// <summary>
            /// Turn Low-Level Logging On
            /// Returns: -1 invalid file path length, 0 on success, any other error is logged by the native code.
            /// 
            /// Notes on Logging: Do not user a network path (UNC path). In thi case a file move will fail silently .
            /// Do not try to read the log file until after CTXBT_DisableLogging has been called
            /// and has returned successfully. This is due to a file move operation in CTXBT_DisableLogging.
            /// </summary>
            /// <param name="logLevel">Logging Level</param>
            /// <param name="file">Log file.</param>
            /// <param name="fileLen">Length of the log file path.</param>
            /// <param name="maxFileSize">Maximum size of the log file.</param>
            /// <returns>-1 for failure, 0 for success</returns>
            [DllImport("AlmeLix.Bt.CE.dll", CharSet=CharSet.Unicode)]
            public static extern int CTXBT_EnableLogging(int logLevel, StringBuilder file, int fileLen, int maxFileSize);

            /// <summary>
            /// Turn Low-Level Logging Off (must be called before trying to read the log file)
            /// </summary>
            /// <returns>CTXBT_RC_SUCCESS is success, !=0 means failure</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_DisableLogging();

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_RunningAsService();
            
            /// <summary>
            /// STACK_WIDCOMM		64
            /// STACK_MICROSOFT		65
            /// STACK_TOSHIBA   	66
            /// </summary>
            /// <returns>Not zero if success, 0 for failure</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_StackType_Get();

            /// <summary>
            /// Request a handle for use with subsequent API calls
            /// Every call to this api must be matched with a call to CTXBT_ReleaseHandle
            /// </summary>
            /// <param name="hwnd">Handle to a window which the API will send message back to for events</param>
            /// <returns>-16 for failure. Any other value is a valid handle.</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_RequestHandle(IntPtr hwnd);

            /// <summary>
            /// Must be called once for every call to CTXBT_InitializeLibrary. Otherwise
            /// the .NET CF will refuse to timely terminate.
            /// </summary>
            /// <returns>0 if success, -1 if already destroyed</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_CleanupLibrary();

            /// <summary>
            /// Returns, 0 the library has not been cleaned up (not set!)
            /// </summary>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_ShutDown_Get();

            /// <summary>
            /// Returns, 1 if the library is busy and trying to shut down.
            /// </summary>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_ShuttingDown_Get();

            /// <summary>
            /// Returns, the number of handles outstanding. 0 is the default and is the value when Destroy occurs.
            /// </summary>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_HandleCount();

            /// <summary>
            /// Resets a given session's state to its initial state. This only resets in memory settings,
            /// not any registry settings. No messages are generated.
            /// </summary>
            /// <param name="handle"></param>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern void CTXBT_ResetSettings(int handle);
            
            /// <summary>
            /// Returns whether or not the local stack is up.
            /// </summary>
            /// <param name="index">Handle used for all API calls</param>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_IsStackUp(int index);

            [DllImport("AlmeLix.Bt.CE.dll", CharSet=CharSet.Unicode)]
            public static extern int CTXBT_GetStackVersion(int handle, StringBuilder sb, int maxlen);

            [DllImport("AlmeLix.Bt.CE.dll", CharSet=CharSet.Unicode)]
            public static extern int CTXBT_GetSdkVersion(StringBuilder sb, int maxlen);				
            
            /// <summary>
            /// Release's a handle returned from CTXBT_RequestHandle
            /// </summary>
            /// <param name="handle"></param>
            /// <returns>0 if success, -1 if not</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_ReleaseHandle(int handle);

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_StartSearch(int handle);

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_StopSearch(int handle);

            [DllImport("AlmeLix.Bt.CE.dll", CharSet=CharSet.Unicode)]
            public static extern int CTXBT_Bond(int handle, StringBuilder pin, int len);

            /// <summary>
            /// Unbonds the current Bluetooth device paired with the stack.						
            /// </summary>
            /// <param name="handle"></param>
            /// <returns>CTXBT_RC_SUCCESS (0) or -1 if failure</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_Unbond(int handle);

            /// <summary>
            /// Checks the bond state of the remote device.
            /// </summary>
            /// <param name="handle"></param>
            /// <returns>
            /// CTXBT_RC_HAS_BOND (-5) - a bond exists to a device (BOND_EXISTS)
            /// CTXBT_RC_NOT_BONDED (-6) - Action requested cannot be performed because device is not bonded
            /// CTXBT_RC_BOND_NOT_SUPPORTED (-23) -- Action requested cannot be performed because device does not support BT bonding        
            /// </returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_CheckBond(int handle);

            /// <summary>
            /// Sets the remote device address.
            /// </summary>
            /// <param name="handle"></param>
            /// <param name="address"></param>
            /// <param name="addressSize"></param>
            /// <returns>CTXBT_RC_SUCCESS (0) or -1 if failure</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_SetRemoteDevice(int handle, byte[] address, int addressSize);

            /// <summary>
            /// Gets the remote device address.
            /// </summary>
            /// <param name="handle"></param>
            /// <param name="address"></param>
            /// <param name="maxLen">should be at least TOSBTAPI_MAX_BD_ADDR_LEN 6 bytes</param>
            /// <returns>CTXBT_RC_SUCCESS (0) or -1 if failed</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_GetRemoteDevice(int handle, byte[] address, int maxLen);

            /// <summary>
            /// Gets the name and address of a discovered device.
            /// </summary>
            /// <param name="handle"></param>
            /// <param name="index"></param>
            /// <param name="name"> TOSBTAPI_MAX_LEN_BD_DEVNAME = 64; Widcomm also uses 64, where Microsoft uses BTH_MAX_NAME_SIZE (248)</param>
            /// <param name="maxlen">Maximum Length of the buffer passed in</param>
            /// <param name="address">TOSBTAPI_MAX_BD_ADDR_LEN = 6 -- Bluetooth device address, stored in a 48 bit (BD_ADDR_LEN == 6 * 8 (bits/byte))</param>
            /// <param name="addrLen">Maximum Length of the address buffer passed in</param>
            [DllImport("AlmeLix.Bt.CE.dll", CharSet=CharSet.Unicode)]
            public static extern int CTXBT_GetDeviceInfo(int handle, uint index, StringBuilder name, int maxlen, byte[] address, int addrLen);
            
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_GetDeviceCount(int handle);

            /// <summary>
            /// Begin a connection
            /// </summary>
            /// <param name="handle"></param>
            /// <returns>CTXBT_RC_SUCCESS (0) or -1 if failure</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_BeginConnection(int handle);

            /// <summary>
            /// Begin a disconnect
            /// </summary>
            /// <param name="handle"></param>
            /// <returns>0 (success) or -1 if failure</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_BeginDisconnection(int handle);

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_Send(int handle, byte[] src, int maxlen);

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_Read(int handle, byte[] dest, int maxlen);

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_FlushBuffer(int handle);

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_BytesAvailable(int handle);

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_ClearBTAddress(int handle);	

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_IsDeviceEmpty(int handle);

            /// <summary>
            /// Returns the connection state of the session.
            /// </summary>
            /// <param name="handle"></param>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_IsConnected(int handle);					

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern void CTXBT_SetPostMessageCallback(BluetoothSession.BluetoothMessageHandler.PostMessageCallback cb);					
        }

        private class Native64
        {
            public const string AlmeLixBluetoothDll = "AlmeLix.Bt.CE.dll";

            #region Toshiba Stack Specific
            [DllImport("CoreDll.Dll")]
            public static extern UInt32 RegisterWindowMessage(string lpString);
            #endregion

            [DllImport("AlmeLix.Bt.CE.dll", CharSet=CharSet.Unicode)]
            public static extern int CTXBT_GetStackName(int handle, StringBuilder sb, int maxLen);
            
            //Initialize
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_InitializeLibrary();

            /// <summary>
            /// Turn Low-Level Logging On
            /// Returns: -1 invalid file path length, 0 on success, any other error is logged by the native code.
            /// 
            /// Notes on Logging: Do not user a network path (UNC path). In thi case a file move will fail silently .
            /// Do not try to read the log file until after CTXBT_DisableLogging has been called
            /// and has returned successfully. This is due to a file move operation in CTXBT_DisableLogging.
            /// </summary>
            /// <param name="logLevel">Logging Level</param>
            /// <param name="file">Log file.</param>
            /// <param name="fileLen">Length of the log file path.</param>
            /// <param name="maxFileSize">Maximum size of the log file.</param>
            /// <returns>-1 for failure, 0 for success</returns>
            [DllImport("AlmeLix.Bt.CE.dll", CharSet=CharSet.Unicode)]
            public static extern int CTXBT_EnableLogging(int logLevel, StringBuilder file, int fileLen, int maxFileSize);

            /// <summary>
            /// Turn Low-Level Logging Off (must be called before trying to read the log file)
            /// </summary>
            /// <returns>CTXBT_RC_SUCCESS is success, !=0 means failure</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_DisableLogging();

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_RunningAsService();
            
            /// <summary>
            /// STACK_WIDCOMM		64
            /// STACK_MICROSOFT		65
            /// STACK_TOSHIBA   	66
            /// </summary>
            /// <returns>Not zero if success, 0 for failure</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_StackType_Get();

            /// <summary>
            /// Request a handle for use with subsequent API calls
            /// Every call to this api must be matched with a call to CTXBT_ReleaseHandle
            /// </summary>
            /// <param name="hwnd">Handle to a window which the API will send message back to for events</param>
            /// <returns>-16 for failure. Any other value is a valid handle.</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_RequestHandle(IntPtr hwnd);

            /// <summary>
            /// Must be called once for every call to CTXBT_InitializeLibrary. Otherwise
            /// the .NET CF will refuse to timely terminate.
            /// </summary>
            /// <returns>0 if success, -1 if already destroyed</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_CleanupLibrary();

            /// <summary>
            /// Returns, 0 the library has not been cleaned up (not set!)
            /// </summary>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_ShutDown_Get();

            /// <summary>
            /// Returns, 1 if the library is busy and trying to shut down.
            /// </summary>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_ShuttingDown_Get();

            /// <summary>
            /// Returns, the number of handles outstanding. 0 is the default and is the value when Destroy occurs.
            /// </summary>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_HandleCount();

            /// <summary>
            /// Resets a given session's state to its initial state. This only resets in memory settings,
            /// not any registry settings. No messages are generated.
            /// </summary>
            /// <param name="handle"></param>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern void CTXBT_ResetSettings(int handle);
            
            /// <summary>
            /// Returns whether or not the local stack is up.
            /// </summary>
            /// <param name="index">Handle used for all API calls</param>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_IsStackUp(int index);

            [DllImport("AlmeLix.Bt.CE.dll", CharSet=CharSet.Unicode)]
            public static extern int CTXBT_GetStackVersion(int handle, StringBuilder sb, int maxlen);

            [DllImport("AlmeLix.Bt.CE.dll", CharSet=CharSet.Unicode)]
            public static extern int CTXBT_GetSdkVersion(StringBuilder sb, int maxlen);				
            
            /// <summary>
            /// Release's a handle returned from CTXBT_RequestHandle
            /// </summary>
            /// <param name="handle"></param>
            /// <returns>0 if success, -1 if not</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_ReleaseHandle(int handle);

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_StartSearch(int handle);

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_StopSearch(int handle);

            [DllImport("AlmeLix.Bt.CE.dll", CharSet=CharSet.Unicode)]
            public static extern int CTXBT_Bond(int handle, StringBuilder pin, int len);

            /// <summary>
            /// Unbonds the current Bluetooth device paired with the stack.						
            /// </summary>
            /// <param name="handle"></param>
            /// <returns>CTXBT_RC_SUCCESS (0) or -1 if failure</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_Unbond(int handle);

            /// <summary>
            /// Checks the bond state of the remote device.
            /// </summary>
            /// <param name="handle"></param>
            /// <returns>
            /// CTXBT_RC_HAS_BOND (-5) - a bond exists to a device (BOND_EXISTS)
            /// CTXBT_RC_NOT_BONDED (-6) - Action requested cannot be performed because device is not bonded
            /// CTXBT_RC_BOND_NOT_SUPPORTED (-23) -- Action requested cannot be performed because device does not support BT bonding        
            /// </returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_CheckBond(int handle);

            /// <summary>
            /// Sets the remote device address.
            /// </summary>
            /// <param name="handle"></param>
            /// <param name="address"></param>
            /// <param name="addressSize"></param>
            /// <returns>CTXBT_RC_SUCCESS (0) or -1 if failure</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_SetRemoteDevice(int handle, byte[] address, int addressSize);

            /// <summary>
            /// Gets the remote device address.
            /// </summary>
            /// <param name="handle"></param>
            /// <param name="address"></param>
            /// <param name="maxLen">should be at least TOSBTAPI_MAX_BD_ADDR_LEN 6 bytes</param>
            /// <returns>CTXBT_RC_SUCCESS (0) or -1 if failed</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_GetRemoteDevice(int handle, byte[] address, int maxLen);

            /// <summary>
            /// Gets the name and address of a discovered device.
            /// </summary>
            /// <param name="handle"></param>
            /// <param name="index"></param>
            /// <param name="name"> TOSBTAPI_MAX_LEN_BD_DEVNAME = 64; Widcomm also uses 64, where Microsoft uses BTH_MAX_NAME_SIZE (248)</param>
            /// <param name="maxlen">Maximum Length of the buffer passed in</param>
            /// <param name="address">TOSBTAPI_MAX_BD_ADDR_LEN = 6 -- Bluetooth device address, stored in a 48 bit (BD_ADDR_LEN == 6 * 8 (bits/byte))</param>
            /// <param name="addrLen">Maximum Length of the address buffer passed in</param>
            [DllImport("AlmeLix.Bt.CE.dll", CharSet=CharSet.Unicode)]
            public static extern int CTXBT_GetDeviceInfo(int handle, uint index, StringBuilder name, int maxlen, byte[] address, int addrLen);
            
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_GetDeviceCount(int handle);

            /// <summary>
            /// Begin a connection
            /// </summary>
            /// <param name="handle"></param>
            /// <returns>CTXBT_RC_SUCCESS (0) or -1 if failure</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_BeginConnection(int handle);

            /// <summary>
            /// Begin a disconnect
            /// </summary>
            /// <param name="handle"></param>
            /// <returns>0 (success) or -1 if failure</returns>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_BeginDisconnection(int handle);

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_Send(int handle, byte[] src, int maxlen);

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_Read(int handle, byte[] dest, int maxlen);

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_FlushBuffer(int handle);

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_BytesAvailable(int handle);

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_ClearBTAddress(int handle);	

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_IsDeviceEmpty(int handle);

            /// <summary>
            /// Returns the connection state of the session.
            /// </summary>
            /// <param name="handle"></param>
            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern int CTXBT_IsConnected(int handle);					

            [DllImport("AlmeLix.Bt.CE.dll")]
            public static extern void CTXBT_SetPostMessageCallback(BluetoothSession.BluetoothMessageHandler.PostMessageCallback cb);					
        }

        #endregion

        #region Construction/Destruction
        public BluetoothSession() : base()
        {
            if (!Initialize())
            {
                // Nothing stays behind a session that could not be made.
                Dispose();
                throw new System.Exception("Bluetooth library initialization failed.");
            }
        }

        private bool Initialize()
        {
            _messageHandler = new BluetoothMessageHandler();
            _messageHandler.MessageReceived += new MessageEventHandler(_messageHandler_MessageReceived);

            _log = Logging.Instance;
            _log.Info("Initializing Bluetooth Driver: BluetoothSession");

            //Startup
            int result = Native.CTXBT_InitializeLibrary();
            if (result == 0)
            {
                // The handle is bound to the hidden message window, so every later native event
                // arrives through that window or through the post callback.
                _driverHandle = Native.CTXBT_RequestHandle(WindowHandle);
                // -16 is the library's failure value for a handle request. Construction fails here
                // rather than leaving a session whose calls all pass an invalid handle; Dispose
                // cleans up the library unless another session still uses it.
                if (_driverHandle == Native.INVALID_BT_HANDLE)
                {
                    Dispose();
                    throw new System.Exception("No available handle.");
                }
                return true;
            }

            // A failed library initialization fails the construction too.
            return false;
        }

        /// <summary>
        /// Gets the window handle.
        /// </summary>
        /// <value>The window handle.</value>
        public IntPtr WindowHandle
        {
            get
            {
                return _messageHandler.WindowHandle;
            }
        }
        #endregion

        #region Messaging
        private void _messageHandler_MessageReceived(int msg, IntPtr wParam, IntPtr lParam)
        {
            DispatchMessage(msg, wParam, lParam);
        }

        /// <summary>
        /// Dispatches the message.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        /// <param name="wParam">The w param.</param>
        /// <param name="lParam">The l param.</param>
        public void DispatchMessage(int msg, IntPtr wParam, System.IntPtr lParam)
        {
            
            // wParam is pointer sized. On a 64-bit pointer, a value beyond the int
            // range raises OverflowException, and that value is read as 0 here.
            int wp = 0;
            try
            {
                wp = wParam.ToInt32();
            }
            catch(System.OverflowException)
            {}            

            // holding on to the message types in case we want to dispatch 
            // more specific events or parse the messages, but this is mostly
            // for debugging at this point.
            if (msg == Native.WM_POWERBROADCAST)
            {
                // The power message codes are only matched and then dropped. This branch raises no
                // event.
                switch ((int)wParam)
                {
                    //API Power management notifications
                    case (int)Native.PBT_APMSUSPEND :
                    case (int)Native.PBT_APMSTANDBY :
                    case (int)Native.PBT_APMRESUMESUSPEND :
                    case (int)Native.PBT_APMRESUMESTANDBY:                    
                    case (int)Native.PBT_APMRESUMEAUTOMATIC:
                    case (int)Native.PBT_APMQUERYSUSPEND:
                    case (int)Native.PBT_APMQUERYSTANDBY:
                    case (int)Native.PBT_APMBATTERYLOW:
                    case (int)Native.PBT_APMOEMEVENT :
                    case (int)Native.PBT_APMPOWERSTATUSCHANGE:                    
                    case (int)Native.PBT_APMQUERYSUSPENDFAILED:
                    case (int)Native.PBT_APMQUERYSTANDBYFAILED:
                    case (int)Native.PBT_APMRESUMECRITICAL :
                        // dispatch power management event
                        break;                                        
                }                
            }
            else if (msg == Native.W_USER_SEARCH_COMPLETED)
            {
                // The search flag is cleared before any result is checked, so a completion code
                // that matches no known outcome still ends the search with no event raised.
                _isSearching = false;

                int result = wp;
                if (result == Native.RC_SUCCESS)
                    OnSearchComplete();
                else if (result == Native.RC_SEARCH_CANCELLED)
                    OnSearchCancelled();
                else if (result == Native.RC_SEARCH_FAILED)
                    OnSearchFailed();
            }
            else if (msg == Native.W_USER_DEVICE_DISCOVERED)
            {
                // wParam carries the index of the discovered device in the library's list. The
                // index is read back through CTXBT_GetDeviceInfo.
                int devIndex = (int)wParam;
                StringBuilder sb = new StringBuilder(256);
                byte[] btAddress = new byte[Native.BLUETOOTH_ADDRESS_SIZE];
                int result = Native.CTXBT_GetDeviceInfo(_driverHandle, (uint)devIndex, sb, sb.Capacity, btAddress, btAddress.Length);

                if (result == Native.RC_SUCCESS)
                {
                    // The Device built here is not stored and raises no event. Callers obtain
                    // discovered devices through GetDevices.
                    Core.Device bt = new Device(sb.ToString(), btAddress);
                }
            }
            else if (msg == Native.W_USER_BT_CONNECTED)
            {
                // Both pending flags are cleared on every connect result so that the guards in
                // Open and Close stop refusing requests. If they stayed set, Close would be
                // blocked after a successful open.
                IsOpening = false;
                IsClosing = false;
                OnOpened();
            }
            else if (msg == Native.W_USER_BT_CONNECT_FAILED)
            {
                IsOpening = false;
                IsClosing = false;

                // wParam holds a stack specific error code. Only two known codes are logged, and
                // any other code still reaches OnOpenFailed.
                switch (wp)
                {
                    case Native.TOSBTAPI_NM_CONNECTCOMM_ERROR:
                        Logging.Instance.Error("Open Failed: TOSBTAPI_NM_CONNECTCOMM_ERROR");
                        break;
                    case Native.PORT_EV_CONNECT_ERR:                      
                        Logging.Instance.Error("Open Failed: PORT_EV_CONNECT_ERR");
                        break;
                }
                
                OnOpenFailed();
            }
            else if (msg == Native.W_USER_BT_DISCONNECTED)
            {
                IsOpening = false;
                IsClosing = false;
                OnClosed();
            }
            else if (msg == Native.W_USER_STACK_UP)
            {
            }
            else if (msg == Native.W_USER_STACK_DOWN)
            {   
                // A stack going down cancels any pending open or close. The connect or disconnect
                // result for that attempt may never arrive, so the flags are cleared here.
                IsOpening = false;
                IsClosing = false;
            }
            else if (msg == Native.W_USER_DATA_RECEIVED)
            {

            } 
        }
        
        public delegate void MessageEventHandler(int msg, IntPtr wParam, IntPtr lParam);

        private class CTXBT_Message
        {
            private int _msg;
            private IntPtr _wParam;
            private IntPtr _lParam;

            public int Msg
            {
                get { return _msg; }
                set { _msg = value; }
            }

            public IntPtr WParam
            {
                get { return _wParam; }
                set { _wParam = value; }
            }

            public IntPtr LParam
            {
                get { return _lParam; }
                set { _lParam = value; }
            }
        }

        private class BluetoothMessageHandler : MessageWindow
        {                        
            private MessageEventHandler _messageReceived;
            public event MessageEventHandler MessageReceived
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add { _messageReceived = (MessageEventHandler)System.Delegate.Combine(_messageReceived, value); }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove { _messageReceived = (MessageEventHandler)System.Delegate.Remove(_messageReceived, value); }
            }
            
            public IntPtr WindowHandle
            {
                get
                {
                    return Hwnd;
                }
            }

            public delegate void PostMessageCallback(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);
            /// <summary>
            /// Messages posted by the native callback take the same dispatch path as messages
            /// received by the window.
            /// </summary>
            private void PostMessageCallbackProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam)
            {
                DispatchMessage(msg, wParam, lParam);
            }
            /// <summary>
            /// Held in a field so the delegate handed to native code stays reachable; if only a
            /// local referred to it, the garbage collector could reclaim it while the library still
            /// calls through it.
            /// </summary>
            PostMessageCallback _PostMessageCallback = null;

            public BluetoothMessageHandler() : base()
            {                
                try
                {
                    // The callback is registered before any handle is requested, so native events
                    // raised during the first request already have a path back into managed code.
                    _PostMessageCallback = new PostMessageCallback(PostMessageCallbackProc);
                    Native.CTXBT_SetPostMessageCallback( _PostMessageCallback );
                }
                catch(System.NotSupportedException ex)
                {
                    Logging.Instance.Error("Error initializing message callback: {0}", ex);                    
                }
            }

            /// <summary>
            /// This Message Port is needed to communicate with the Bluetooth Stack.
            /// Anything emitted by the bluetooth stack that we're really trying to 
            /// handle is going to get dispatched here.
            /// </summary>
            /// <param name="m">The m.</param>
            protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message m)
            {                
                // Every window message is forwarded first and then passed to the base handler, so
                // registered Bluetooth messages and power broadcasts both reach the session.
                DispatchMessage( m.Msg, m.WParam, m.LParam );
                base.WndProc( ref m );
            }

            private void DispatchMessage(int msg, IntPtr wParam, IntPtr lParam)
            {
                // The handler is read and called without a lock, while add and remove run
                // synchronized. Removing a handler during dispatch does not stop the call that is
                // already under way.
                if(_messageReceived != null)
                {
                    _messageReceived(msg, wParam, lParam);
                }
            }
        }        

        #endregion

        #region Clean up and Shut down
        public void Clean()
        {
            Dispose();            
        }

        public override void Dispose()
        {
            if (!_isDisposed)
            {
                // Auto connect stops first, so it never opens the released handle, which a later
                // session may be given.
                StopAutoConnect();
                // The handle is released before the handle count is read, so this session no
                // longer counts itself as a user of the library.
                Native.CTXBT_ReleaseHandle(_driverHandle);

                int handles = Native.CTXBT_HandleCount();
                int shutDown = Native.CTXBT_ShutDown_Get();
                int shuttingDown = Native.CTXBT_ShuttingDown_Get();

                Logging.Instance.Trace("BluetoothSession.Dispose: count {0}, shutDown {1}, shuttingDown {2}`", handles, shutDown, shuttingDown);
                // The library is cleaned up only when no handles remain and it has not already
                // been shut down, or when it reports a shutdown in progress. Another live session
                // keeps the library loaded. For example, a count of 1 and a shutDown of 0 skip the
                // cleanup.
                if ((handles == 0 && shutDown == 0) || shuttingDown != 0)
                {
                    int result = Native.CTXBT_CleanupLibrary();
                    Logging.Instance.Debug("Cleaning up Bluetooth library ({0})", result);
                }
                else
                {
                    Logging.Instance.Debug("Skipping Bluetooth library cleanup. Bluetooth library still in use");
                }

                _messageHandler.Dispose();
                // This flag is set whether cleanup ran or was skipped, so a second Dispose never
                // releases the handle twice. base.Dispose still runs on every call.
                _isDisposed = true;
            }

            base.Dispose();
        }
        #endregion

        #region Public Overrides        
                
        private void StartAutoConnect()
        {
            // Only one auto connect thread is started. The stop flag is reset in any case, so a
            // thread that was told to stop but is still running goes on.
            _stopAutoConnect = false;
            if (_autoConnectThread == null)
            {
                _autoConnectThread = new System.Threading.Thread(AutoConnectProc);
                _autoConnectThread.Name = "BluetoothDriver.Autoconnect";
                _autoConnectThread.IsBackground = true;
                _autoConnectThread.Start();
            }
        }

        private void StopAutoConnect()
        {
            // This only raises a flag. The thread sees it within about 100 ms and then clears its
            // own reference.
            _stopAutoConnect = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [auto connect].
        /// </summary>
        /// <value><c>true</c> if [auto connect]; otherwise, <c>false</c>.</value>
        public override bool AutoConnect
        {
            get
            {
                return base.AutoConnect;
            }
            set
            {
                base.AutoConnect = value;
                if (value)
                    StartAutoConnect();
                else
                    StopAutoConnect();
            }
        }

        private void AutoConnectProc()
        {                        
            // The loop checks for a stop request and the AutoConnect setting on every pass.
            // Turning AutoConnect off also stops the thread.
            while (_stopAutoConnect == false)
            {
                if (AutoConnect)
                {
                    // An open is attempted only when no link exists and none is pending. The
                    // connect result clears IsOpening, which allows the next retry.
                    if (!IsOpen && !IsOpening)
                    {
                        //Look for a open connection                                        
                        Open();
                    }                    
                }

                AlmeLixCoreApi.Sleep(100);
            }

            // The thread clears its own reference on exit, so a later StartAutoConnect can create
            // a new thread.
            _autoConnectThread = null;
        }
        
        /// <summary>
        /// Indicates whether or not the session is responsible for opening a connection, or waits for requests from the
        /// device to connect. This corresponds to the device serving as master or slave accordingly.
        /// </summary>
        public override bool SupportsAutoConnection
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Opens the connection if it is not already open.
        /// </summary>
        /// <returns></returns>
        public override bool Open()
        {            
            if( !IsStackUp )
            {
                _log.Warn("Stack down detected in open");
                return false;
            }
            // Open is refused while a close is pending. Close refuses while an open is pending, so
            // the two never overlap.
            if( IsClosing )
            {
                _log.Warn("Cannot open session while a close is in progress");
                return false;
            }

            // The opening notification is raised before the native call, so it fires even when the
            // connection request then fails.
            OnOpening();

            _log.Debug("BluetoothSession: begining open...");
            // IsOpening stays true until the native layer posts a connected, connect failed,
            // disconnected or stack down message. It is set before the call, because that message
            // may come from the library's own thread before the call returns.
            IsOpening = true;
            int result = Native.CTXBT_BeginConnection(_driverHandle);
            if (result == Native.RC_SUCCESS)
            {
                _log.Debug("BluetoothSession: opening...");
                return true;
            }
            else
            {
                _log.Warn("BluetoothSession: open failed: {0}", result);
                // When CTXBT_BeginConnection fails, IsOpening is cleared at once, because no
                // result message will follow.
                IsOpening = false;
                return false;
            }
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        /// <returns></returns>
        public override bool Close()
        {
            if (!IsStackUp)
            {
                _log.Warn("Stack down detected in begin close");
                return false;
            }
            if (IsOpening)
            {
                _log.Warn("Cannot perform a close while an open is in progress");
                return false;
            }

            OnClosing();

            _log.Debug("BluetoothSession - begining close...");
            // IsClosing is cleared only by a later connection message or by a stack down message,
            // which may come before the call returns.
            IsClosing = true;
            int result = Native.CTXBT_BeginDisconnection(_driverHandle);
            if (result == Native.RC_SUCCESS)
            {
                _log.Debug("BluetoothSession - closing...");
                return true;
            }
            else
            {
                _log.Warn("CTX_BeginDisconnection failed: {0}", result);
                // No message follows a failed disconnect request. OnClosing has already been
                // raised.
                IsClosing = false;
                return false;
            }
        }
        #endregion

        #region Search
        /// <summary>
        /// Starts the device search.
        /// </summary>
        /// <returns></returns>
        public override bool StartDeviceSearch()
        {
            if (!IsStackUp)
            {
                _log.Warn("Stack down detected in start search");
                return false;
            }
            
            if (0 == Native.CTXBT_StartSearch(_driverHandle))
            {
                _isSearching = true;
                return true;
            }
            else
            {
                _isSearching = false;
                return false;
            }            
        }

        /// <summary>
        /// Stops the device search.
        /// </summary>
        /// <returns></returns>
        public override bool StopDeviceSearch()
        {    
            if (!IsStackUp)
            {
                _log.Warn("Stack down detected in stop search");
                return false;
            }
            
            int result = Native.CTXBT_StopSearch(_driverHandle);
            if ( 0 != result)
                return false;
            
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is searching.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is searching; otherwise, <c>false</c>.
        /// </value>
        public override bool IsSearching
        {
            get
            {
                return _isSearching;
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether this instance is opening.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is opening; otherwise, <c>false</c>.
        /// </value>
        public bool IsOpening
        {
            get 
            {
                return _isOpening;
            }
            set
            {
                _isOpening = value;
                _log.Debug("BluetoothSession.IsOpening set to {0}", value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is closing.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is closing; otherwise, <c>false</c>.
        /// </value>
        public bool IsClosing
        {
            get 
            {
                return _isClosing;
            }
            set
            {
                _isClosing = value;
                _log.Debug("BluetoothSession.IsClosing set to {0}", value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is connected.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </value>
        public override bool IsOpen
        {
            get
            {                                
                if (!IsStackUp)
                {
                    _log.Warn("Stack down detected in IsOpen");
                    return false;
                }

                // The library reports a live link by returning RC_ALREADY_CONNECTED (-10), not
                // RC_SUCCESS.
                return Native.CTXBT_IsConnected(_driverHandle) == Native.RC_ALREADY_CONNECTED;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is bonded.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is bonded; otherwise, <c>false</c>.
        /// </value>
        public bool IsBonded
        {
            get
            {
                if (!IsStackUp)
                {
                    _log.Warn("Stack down detected in IsBonded");
                    return false;
                }

                int status = Native.CTXBT_CheckBond(_driverHandle);
                _log.Trace("CTXBT_CheckBond: {0}", status.ToString());
                // A device that does not support bonding counts as bonded, so callers do not try
                // to pair it.
                if (status == Native.RC_HAS_BOND ||
                    status == Native.RC_BOND_NOT_SUPPORTED)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the stack is up.
        /// </summary>
        /// <value><c>true</c> if this instance is stack up; otherwise, <c>false</c>.</value>
        public bool IsStackUp
        {
            get
            {
                // The stack check goes to native code on each read. Almost every public operation
                // calls it first.
                return Native.CTXBT_IsStackUp(_driverHandle) == Native.RC_SUCCESS;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the devices.
        /// </summary>
        /// <returns></returns>
        public override Device[] GetDevices()
        {
            if (!IsStackUp)
            {
                _log.Warn("Stack down detected in GetDevices");
                // Returns null, not an empty array, when the stack is down. Callers must check for
                // both.
                return null;
            }

            int count = GetDeviceCount();
            // Slots for devices whose details cannot be read stay null, so the array can hold
            // gaps.
            Device[] devices = new Device[count];

            for (uint i = 0; i < count; i++)
            {
                // Sized at 64 characters, the name limit on two of the stacks. A longer name could
                // be cut off by a stack that allows up to 248.
                StringBuilder deviceName = new StringBuilder(64);
                byte[] address = new byte[Native.BLUETOOTH_ADDRESS_SIZE];

                if (0 == Native.CTXBT_GetDeviceInfo(_driverHandle, i, deviceName, deviceName.Capacity, address, address.Length))
                {
                    string name = deviceName.ToString();
                    // A device that reports no name is shown as UNKNOWN_DEVICE_NAME.
                    if (name == null || name.Length == 0 )
                        name = UNKNOWN_DEVICE_NAME;
                    devices[i] = new Device(name, address);
                }
            }

            return devices;
        }

        /// <summary>
        /// Gets the device count.
        /// </summary>
        /// <returns></returns>
        public int GetDeviceCount()
        {
            if (!IsStackUp)
            {
                _log.Warn("Stack down detected in GetDeviceCount");
                return 0;
            }

            int result = Native.CTXBT_GetDeviceCount(_driverHandle);
            if (result < 0)
            {                
                // A negative count from the library is thrown as an exception, not returned as
                // zero.
                throw new System.Exception("Error Detected in GetDeviceCount()");
            }
            return result;
        }

        /// <summary>
        /// Sets the remote device to use when connecting.
        /// </summary>        
        /// <param name="device">The device.</param>
        public override bool SetDevice(Device device)
        {
            if (device == null)
                return false;

            if (!IsStackUp)
            {
                _log.Warn("Stack down detected in SetDevice");
                return false;
            }

            // The base class records the device before the native call, so it keeps the device
            // even if the native address cannot be set.
            base.SetDevice(device);

            byte[] address = device.Address;
            // The address length is taken from the array itself. The library expects 6 bytes.
            return Native.RC_SUCCESS == Native.CTXBT_SetRemoteDevice(_driverHandle, address, address.Length);
        }

        /// <summary>
        /// Bonds the specified pin code.
        /// </summary>
        /// <param name="pinCode">The pin code.</param>
        /// <returns></returns>
        public bool Bond(string pinCode)
        {
            if (!IsStackUp)
            {
                _log.Warn("Stack down detected in Bond");
                return false;
            }

            StringBuilder sb = new StringBuilder();
            // A null PIN is sent as an empty string with length 0.
            if (pinCode != null)
                sb.Append(pinCode);

            int result = Native.CTXBT_Bond(_driverHandle, sb, sb.Length);
            
            _log.Trace("CTXBT_Bond: {0}", result.ToString());

            // A device that is already bonded is counted as a successful bond.
            if (result == Native.RC_SUCCESS || result == Native.RC_ALREADY_BONDED)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Unbonds the connected device.
        /// </summary>
        public bool UnBond()
        {
            if (!IsStackUp)
            {
                _log.Warn("Stack down detected in UnBond");
                return false;
            }

            int result = Native.CTXBT_Unbond(_driverHandle);
            
            _log.Trace("CTXBT_Unbond: {0}", result.ToString());

            if (result == Native.RC_SUCCESS)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the stack information.
        /// </summary>
        /// <value>The stack information.</value>
        public string StackInformation
        {
            get
            {
                // widcomm and fleming            
                // const int max = 278;
                // toshiba              
                // TOSBTAPI_LOCALVER_MAX_HCI_VER_LEN 55
                // TOSBTAPI_LOCALVER_MAX_HCI_SUBVER_LEN 5
                // TOSBTAPI_LOCALVER_MAX_HCI_MFR_LEN 55
                // TOSBTAPI_LOCALVER_MAX_LMP_VER_LEN 55
                // TOSBTAPI_LOCALVER_MAX_LMP_SBVER_LEN 5
                // TOSBTAPI_LOCALVER_MAX_VENDOR_NAME_LEN 55
                // TOSBTAPI_LOCALVER_MAX_USER_VER_LEN 21
                // TOSBTAPI_LOCALVER_MAX_USER_SUBVER_LEN 51
                // = 312
                StringBuilder sb = new StringBuilder(278);
                // The buffer uses the 278 character limit given for two of the stacks. The comment
                // above notes that the third stack's fields add up to 312.
                if (0 == Native.CTXBT_GetStackVersion(_driverHandle, sb, sb.Capacity))
                {
                    return sb.ToString();
                }

                return "Unknown";
            }            
        }

        public string BtSdkVersion
        {
            get
            {
                StringBuilder sb = new StringBuilder(64);
                if (0 == Native.CTXBT_GetSdkVersion(sb, sb.Capacity))
                {
                    return sb.ToString();
                }

                return "Unknown";
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Actual reader process.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="count">The count.</param>
        /// <returns></returns>
        protected override int Read(byte[] buffer, int count)
        {
            if (!IsStackUp)
            {
                _log.Warn("Stack down detected in Read");
                return 0;
            }

            int result = Native.CTXBT_Read(_driverHandle, buffer, count);

            // Lock and unlock errors and the null pointer code are all reported as zero bytes
            // read. Any other negative code is returned to the caller as it is.
            if( result == Native.RC_LOCK_ERROR )
            {
                _log.Warn("BytesAvailable lock error.");
                return 0;
            }
            
            if( result == Native.RC_UNLOCK_ERROR )
            {
                _log.Warn("BytesAvailable unlock error.");                
                return 0;
            }

            if( result == Native.RC_NULL_POINTER )
            {
                _log.Warn("Invalid Pointer - no wrapper available.");                
                return 0;
            }

            return result;
        }

        /// <summary>
        /// Actual Writer Process.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns></returns>
        public override int Write(byte[] bytes)
        {
            if (!IsStackUp)
            {
                _log.Warn("Stack down detected in Write");
                return 0;
            }
            
            // Passing a null array throws on bytes.Length before the native call. A negative
            // native result is reported as zero bytes sent.
            int result = Native.CTXBT_Send(_driverHandle, bytes, bytes.Length);
            if (result < 0)
            {
                return 0;
            }
            else
                return result;
        }

        /// <summary>
        /// Flush this instance.
        /// </summary>
        /// <returns></returns>
        protected override void Flush()
        {
            if (!IsStackUp)
            {
                _log.Warn("Stack down detected in Flush");
                return;
            }
            
            int result = Native.CTXBT_FlushBuffer(_driverHandle);

            // Flush only logs lock and unlock failures. Other codes are ignored.
            if( result == Native.RC_LOCK_ERROR )
            {
                _log.Warn("BytesAvailable lock error.");
            }
            
            if( result == Native.RC_UNLOCK_ERROR )
            {
                _log.Warn("BytesAvailable unlock error.");                
            }
        }

        /// <summary>
        /// Gets the number of bytes available.
        /// </summary>        
        protected override int BytesAvailable
        {
            get
            {
                if (!IsStackUp)
                {
                    return 0;
                }

                int result = Native.CTXBT_BytesAvailable(_driverHandle);
                // Any negative native code reads as zero available bytes.
                if (result < 0)
                {
                    _log.Warn("Error trying to read BytesAvailable.");
                    return 0; 
                }

                return result;
            }
        }        

        #endregion
        

        #region Private Fields
        private bool _isDisposed = false;

        private int _driverHandle = Native.INVALID_BT_HANDLE;
        private bool _isSearching = false;
        private bool _isOpening = false;
        private bool _isClosing = false;

        /// <summary>
        /// This static flag is shared by all sessions and records only the last successful enable
        /// or disable call.
        /// </summary>
        private static bool _loggingEnabled = false;

        private Logging _log;        
        private BluetoothMessageHandler _messageHandler;
        #endregion

        #region Private Methods        

        #region low level logging api -- not yet supported by all stacks -- toshiba only?

        /// <summary>
        /// Gets a value indicating whether [logging enabled].
        /// </summary>
        /// <value><c>true</c> if [logging enabled]; otherwise, <c>false</c>.</value>
        public static bool LoggingEnabled
        {
            get
            {
                return _loggingEnabled;
            }
        }

        /// <summary>
        /// Enables the logging.
        /// WARNING: dubious support. toshiba only. Unknown effects on other implementations.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="file">The file.</param>
        /// <param name="maxFileSize">Maximum size of the file.</param>
        /// <returns></returns>
        public static bool EnableLogging(LogLevel level, string file, int maxFileSize)
        {
            Logging.Instance.Debug("Low Level Logging Enabled. {0} {1}", level, file);
            // The managed LogLevel is passed to the native library by its integer value, so the
            // two enumerations must keep the same numbering.
            int toshibaLogLevel = (int) level;
            int result = Native.CTXBT_EnableLogging(toshibaLogLevel, file, maxFileSize);
            bool ret = result == Native.RC_SUCCESS;
            if (ret)
                _loggingEnabled = true;
            return ret;
        }

        /// <summary>
        /// Disables the logging.
        /// WARNING: dubious support. toshiba only. Unknown effects on other implementations.
        /// </summary>
        /// <returns></returns>
        public static bool DisableLogging()
        {
            Logging.Instance.Debug("Low Level Logging Disabled");
            int result = Native.CTXBT_DisableLogging();
            bool ret = result == Native.RC_SUCCESS;
            if (ret)
                _loggingEnabled = false;
            return ret;
        }
        #endregion
        #endregion

        private System.Threading.Thread _autoConnectThread = null;
        private bool _stopAutoConnect = false;
        
    }
}
