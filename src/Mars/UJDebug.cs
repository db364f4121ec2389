/*
 * Implements a static, process-wide logger for Unity. Each message passes a severity check against
 * a settable threshold and, if it carries a category, a check against a 64-slot category bitmask.
 * It then goes to a Unity Debug delegate and, when asked and when a send callback is set, to that
 * callback along with a trimmed stack trace. The static constructor fills the category name table
 * from UJLogType, and RegistLogMask can name free slots later. A slot's bit can only be switched
 * on after the slot has a name. The *_MSG overloads format the text and forward to UnityLogger
 * with a fixed level, delegate and stack skip of 4.
 */
using System.Text;
using System.Collections;
using UnityEngine; // Debug
using System; // Convert

namespace Mars
{
#region Functions
  public class UJDebug
  {
    /// <summary>
    /// A lower number means more severe. UnityLogger lets a message through when its level is at or
    /// below the current threshold. With the default threshold of Level_Notice (3), Exception
    /// through Notice are emitted and Info and Debug are dropped. Setting the threshold to
    /// Level_Off (-1) suppresses every defined level, including CRITICAL_MSG.
    /// </summary>
    public const int Level_Off       = -1;
    public const int Level_Exception = 0;
    public const int Level_Error     = 1;
    public const int Level_Warning   = 2;
    public const int Level_Notice    = 3;
    public const int Level_Info      = 4;
    public const int Level_Debug     = 5;

    private static int s_min_log_Level = Level_Notice;      // 最小輸出 log 的層級(<= 值的 log 才會印出或送到 server)
    private static CBSendLogToServer s_cbSend = null;      // client 印出的錯誤或警告資訊,送到 server
    public delegate void CBUnityLogger ( string message );

    #region UnityLogger
    // Default UnityLogger
    private static CBUnityLogger s_errorLogger = UnityEngine.Debug.LogError ;
    /// <summary>
    /// Each level is bound to one of these delegates. Notices use LogWarning, so they appear as
    /// warnings in the Unity console, while info and debug both use Log.
    /// </summary>
    private static CBUnityLogger s_warningLogger = UnityEngine.Debug.LogWarning;
    private static CBUnityLogger s_noticeLogger = UnityEngine.Debug.LogWarning;
    private static CBUnityLogger s_debugLogger = UnityEngine.Debug.Log;
    private static CBUnityLogger s_infoLogger = UnityEngine.Debug.Log;
    #endregion

#region LogMask
    //bitarray : 最大支持 64bit = 2^6 % 16
#region Definition
    private const int CMaxLogMask = 16 * 4; //16進位的長度總和
    /// <summary>
    /// Every bit starts false, so no category is enabled at startup. Any message sent with a
    /// category mask is dropped until AddLogType or SetLogType turns its bit on.
    /// </summary>
    private static System.Collections.BitArray s_actLogMask = new System.Collections.BitArray (CMaxLogMask, false);
    
    /// <summary>
    /// Holds one name per bit slot. An empty string marks a free slot, and SetLogType,
    /// LogTypeEnabled and GetNowOpenLogType all treat such a slot as nonexistent.
    /// </summary>
    private static string[] s_maskNames ;
#region Initialization
    /// <summary>
    /// Runs before the first use of any static member, so the name table is ready before any filter
    /// check. UJLogType values whose integer falls in 0..63 claim the slot of that number. A value
    /// that lands on an already named slot is reported with LogError and the first name is kept.
    /// </summary>
    static UJDebug ()
    {
      s_maskNames = new string[CMaxLogMask];
      // Starts every slot as empty rather than null. The later checks only test for IsNullOrEmpty,
      // so an untouched slot counts as free.
      for ( int index = 0 ; index < CMaxLogMask ; ++index )
        s_maskNames[index] = string.Empty;
      foreach ( UJLogType value in System.Enum.GetValues ( typeof ( UJLogType ) ) )
      {
        int intval = ( int ) value;
        // Only slots 0 to 63 exist. An enum member with value 64 or -1, for example, gets no slot
        // and can never be enabled.
        if ( intval >= 0 && intval < CMaxLogMask )
        {
          if ( string.IsNullOrEmpty ( s_maskNames[intval] ) )
            s_maskNames[intval] = value.ToString ();
          else
            Debug.LogError ( string.Format ( "UJLogType.{0} 重複註冊", value ) );
        }
        else
        {
          Debug.LogError ( string.Format ( "UJLogType.{0} 超出範圍", value ) );
        }
      }
    }
#endregion
#endregion
    #region Setting
    /// <summary>
    /// The value is not validated. SetLogLevel(Level_Debug) lets every level through, and any value
    /// below 0 silences everything, because the most severe defined level is 0.
    /// </summary>
    public static void SetLogLevel ( int nLevel )
    {
      s_min_log_Level = nLevel;
    }

    /// <summary>
    /// Passing null turns off server sending, since UnityLogger checks for null before invoking.
    /// </summary>
    public static void SetSendCB ( CBSendLogToServer func )
    {
      s_cbSend = func;
    }

    //取得當前開啟的類型
    public static string GetNowOpenLogType ()
    {
      // Walks all 64 slots and keeps only those that are both named and enabled, joining their
      // names with ", ". For example, if slots 1 and 3 are named A and C and both are on, the
      // result is "A, C". The result is an empty string when nothing is enabled.
      StringBuilder sb = new StringBuilder ();
      bool first = true;
      for ( int i = 0 ; i != s_actLogMask.Length ; ++i )
      {
        if ( string.IsNullOrEmpty ( s_maskNames[i] ) || !s_actLogMask[i] )
          continue;

        // The first match is appended without a separator, so the result has no leading comma.
        if ( !first )
          sb.AppendFormat ( ", {0}", s_maskNames[i] );
        else
        {
          first = false;
          sb.Append ( s_maskNames[i] );
        }
      }

      return sb.ToString ();
    }

    //替換非公用名稱
    public static bool RegistLogMask ( int nBitMask , string maskName )
    {
      // Names can only be written into empty slots. A slot named from UJLogType or by an earlier
      // call cannot be renamed, and there is no way to clear a name. The method returns false for
      // an out-of-range index, an empty name, or a slot that is already taken. After it succeeds,
      // SetLogType can enable that slot.
      if ( nBitMask < 0 || nBitMask >= CMaxLogMask || string.IsNullOrEmpty ( maskName ) )
        return false; //錯誤的參數

      if ( string.IsNullOrEmpty ( s_maskNames[nBitMask] ) )
      {
        s_maskNames[nBitMask] = maskName;
        return true;
      }
      return false; //該遮罩已存在
    }
#region new
    public static void AddLogType ( UJLogType type )
    {
      // The enum is cast to its integer slot. A value outside 0..63, or one whose slot has no
      // name, is silently ignored by SetLogType.
      SetLogType ( ( int ) type , true );
    }

    public static void RemoveLogType ( UJLogType type )
    {
      SetLogType ( ( int ) type , false );
    }
#endregion
    /// <summary>
    /// Bad indexes and unnamed slots are ignored without any error. This keeps the rule that a bit
    /// can only be set for a slot that has a name.
    /// </summary>
    public static void SetLogType ( int nBitMask , bool status )
    {
      if ( nBitMask < 0 || nBitMask >= CMaxLogMask )
      {
        return;
      }
      if ( string.IsNullOrEmpty ( s_maskNames[nBitMask] ) )
      {
        return; //無遮罩資料
      }
      s_actLogMask.Set ( nBitMask , status );
    }

    //絕對不讓外部使用
    private static bool LogTypeEnabled ( int nBitMask )
    {
      // Repeats the range and name checks, so an unknown or unnamed mask always reads as disabled
      // rather than throwing on the array index.
      if ( nBitMask < 0 || nBitMask >= CMaxLogMask || string.IsNullOrEmpty ( s_maskNames[nBitMask] ) )
        return false;
      return s_actLogMask[nBitMask];
    }
    #endregion
#endregion

    #region StackTrace Functions
    /// <summary>
    /// Skips the first nIgnoreStack lines of Environment.StackTrace, which puts one frame per line,
    /// by advancing past that many newline characters. For example, with 4 and "a\nb\nc\nd\ne" the
    /// result is "e". If the trace runs out of newlines first, the text after the last newline
    /// found is returned. With no newline at all, or with nIgnoreStack of 0 or less, the whole
    /// trace is returned.
    /// </summary>
    public static String GetStackTrace ( int nIgnoreStack )
    {
      // format: https://msdn.microsoft.com/zh-tw/library/system.environment.stacktrace(v=vs.110).aspx
      String stackTrace = Environment.StackTrace;
      int startIndex = 0;
      for ( int i = 0 ; i < nIgnoreStack ; ++i )
      {
        int nextStart = stackTrace.IndexOf ( '\n' , startIndex );
        if ( nextStart < 0 )
        {
          break;
        }
        startIndex = nextStart + 1;
      }
      // A startIndex of 0 means nothing was skipped, so the original string is returned without
      // calling Substring.
      return ( ( startIndex == 0 ) ? stackTrace : stackTrace.Substring ( startIndex ) );
    }
    #endregion

    /// <summary>
    /// Applies its filters in order: level first, then the category. The category check runs only
    /// when nBitMask is 0 or more, so -1 means no category and bypasses the mask. For example,
    /// under the default threshold a Warning (2) with mask 5 whose bit is off is dropped completely
    /// and is not sent to the server either. The method is public, so callers can pass their own
    /// delegate and stack skip.
    /// </summary>
    public static void UnityLogger ( int nLogType , CBUnityLogger logger , bool toServer , int nBitMask , string message , int nIgnoreStack = 4 )
    {
      if ( nLogType <= s_min_log_Level )
      {
        if ( nBitMask >= 0 && !LogTypeEnabled ( nBitMask ) )
        {
          return;
        }

        // Local output happens before the send, so the server callback never sees a message that
        // was not also printed locally.
        logger.Invoke ( message );

        // Both the per-call flag and a registered callback are required. The stack trace is only
        // built inside this branch, so messages that are not sent do not pay for
        // Environment.StackTrace.
        if ( toServer && s_cbSend != null )
        {
          // Every *_MSG wrapper passes 4. Adding or removing a call layer between the caller and
          // GetStackTrace shifts which lines of the trace are cut.
          s_cbSend.Invoke ( nLogType , message , GetStackTrace ( nIgnoreStack ) );
        }
      }
    }

#region EasyFunction
    /// <summary>
    /// Convert.ToString turns a null object into an empty string, so a null message still logs an
    /// empty line.
    /// </summary>
    public static void DEBUG_MSG ( object message )
    {
      UnityLogger ( UJDebug.Level_Debug , s_debugLogger , false , -1 , Convert.ToString ( message ) , 4 );
    }

    /// <summary>
    /// Debug level (5) is above the default threshold, so this produces nothing unless SetLogLevel
    /// raised the threshold to Level_Debug.
    /// </summary>
    public static void DEBUG_MSG ( String message )
    {
      UnityLogger ( UJDebug.Level_Debug , s_debugLogger , false , -1 , message , 4 );
    }

    public static void DEBUG_MSG ( String format , object arg0 )
    {
      // Formatting happens before UnityLogger checks the level, so the string is built even when
      // the message is then filtered out. A malformed format string throws FormatException here.
      String message = String.Format ( format , arg0 );
      UnityLogger ( UJDebug.Level_Debug , s_debugLogger , false , -1 , message , 4 );
    }

    public static void DEBUG_MSG ( String format , params object[] args )
    {
      // The params form covers any argument count. A single argument binds to the arg0 overload
      // above instead.
      String message = String.Format ( format , args );
      UnityLogger ( UJDebug.Level_Debug , s_debugLogger , false , -1 , message , 4 );
    }

    /// <summary>
    /// Passing a category makes the message subject to the bitmask, on top of the level check.
    /// </summary>
    public static void DEBUG_MSG ( UJLogType mask , object message )
    {
      UnityLogger ( UJDebug.Level_Debug , s_debugLogger , false , ( int ) mask , Convert.ToString ( message ) , 4 );
    }

    public static void DEBUG_MSG ( UJLogType mask , String message )
    {
      UnityLogger ( UJDebug.Level_Debug , s_debugLogger , false , ( int ) mask , message , 4 );
    }

    public static void DEBUG_MSG ( UJLogType mask , String format , object arg0 )
    {
      String message = String.Format ( format , arg0 );
      UnityLogger ( UJDebug.Level_Debug , s_debugLogger , false , ( int ) mask , message , 4 );
    }

    public static void DEBUG_MSG ( UJLogType mask , String format , params object[] args )
    {
      String message = String.Format ( format , args );
      UnityLogger ( UJDebug.Level_Debug , s_debugLogger , false , ( int ) mask , message , 4 );
    }

    /// <summary>
    /// The toServer overloads never carry a category, so they pass -1 and only the level decides.
    /// </summary>
    public static void DEBUG_MSG ( bool toServer , object message )
    {
      UnityLogger ( UJDebug.Level_Debug , s_debugLogger , toServer , -1 , Convert.ToString ( message ) , 4 );
    }

    public static void DEBUG_MSG ( bool toServer , String message )
    {
      UnityLogger ( UJDebug.Level_Debug , s_debugLogger , toServer , -1 , message , 4 );
    }

    public static void DEBUG_MSG ( bool toServer , String format , object arg0 )
    {
      String message = String.Format ( format , arg0 );
      UnityLogger ( UJDebug.Level_Debug , s_debugLogger , toServer , -1 , message , 4 );
    }

    public static void DEBUG_MSG ( bool toServer , String format , params object[] args )
    {
      String message = String.Format ( format , args );
      UnityLogger ( UJDebug.Level_Debug , s_debugLogger , toServer , -1 , message , 4 );
    }

    /// <summary>
    /// Info (4) is also above the default threshold of Notice, so it is dropped unless the
    /// threshold is raised.
    /// </summary>
    public static void INFO_MSG ( object message )
    {
      UnityLogger ( UJDebug.Level_Info , s_infoLogger , false , -1 , Convert.ToString ( message ) , 4 );
    }

    public static void INFO_MSG ( String message )
    {
      UnityLogger ( UJDebug.Level_Info , s_infoLogger , false , -1 , message , 4 );
    }

    public static void INFO_MSG ( String format , object arg0 )
    {
      String message = String.Format ( format , arg0 );
      UnityLogger ( UJDebug.Level_Info , s_infoLogger , false , -1 , message , 4 );
    }

    public static void INFO_MSG ( String format , params object[] args )
    {
      String message = String.Format ( format , args );
      UnityLogger ( UJDebug.Level_Info , s_infoLogger , false , -1 , message , 4 );
    }

    public static void INFO_MSG ( UJLogType mask , object message )
    {
      UnityLogger ( UJDebug.Level_Info , s_infoLogger , false , ( int ) mask , Convert.ToString ( message ) , 4 );
    }

    public static void INFO_MSG ( UJLogType mask , String message )
    {
      UnityLogger ( UJDebug.Level_Info , s_infoLogger , false , ( int ) mask , message , 4 );
    }

    public static void INFO_MSG ( UJLogType mask , String format , object arg0 )
    {
      String message = String.Format ( format , arg0 );
      UnityLogger ( UJDebug.Level_Info , s_infoLogger , false , ( int ) mask , message , 4 );
    }

    public static void INFO_MSG ( UJLogType mask , String format , params object[] args )
    {
      String message = String.Format ( format , args );
      UnityLogger ( UJDebug.Level_Info , s_infoLogger , false , ( int ) mask , message , 4 );
    }

    public static void INFO_MSG ( bool toServer , object message )
    {
      UnityLogger ( UJDebug.Level_Info , s_infoLogger , toServer , -1 , Convert.ToString ( message ) , 4 );
    }

    public static void INFO_MSG ( bool toServer , String message )
    {
      UnityLogger ( UJDebug.Level_Info , s_infoLogger , toServer , -1 , message , 4 );
    }

    public static void INFO_MSG ( bool toServer , String format , object arg0 )
    {
      String message = String.Format ( format , arg0 );
      UnityLogger ( UJDebug.Level_Info , s_infoLogger , toServer , -1 , message , 4 );
    }

    public static void INFO_MSG ( bool toServer , String format , params object[] args )
    {
      String message = String.Format ( format , args );
      UnityLogger ( UJDebug.Level_Info , s_infoLogger , toServer , -1 , message , 4 );
    }

    /// <summary>
    /// Notice is exactly the default threshold, so these print by default. They go through
    /// LogWarning and show as warnings.
    /// </summary>
    public static void NOTICE_MSG ( object message )
    {
      UnityLogger ( UJDebug.Level_Notice , s_noticeLogger , false , -1 , Convert.ToString ( message ) , 4 );
    }

    public static void NOTICE_MSG ( String message )
    {
      UnityLogger ( UJDebug.Level_Notice , s_noticeLogger , false , -1 , message , 4 );
    }

    public static void NOTICE_MSG ( String format , object arg0 )
    {
      String message = String.Format ( format , arg0 );
      UnityLogger ( UJDebug.Level_Notice , s_noticeLogger , false , -1 , message , 4 );
    }

    public static void NOTICE_MSG ( String format , params object[] args )
    {
      String message = String.Format ( format , args );
      UnityLogger ( UJDebug.Level_Notice , s_noticeLogger , false , -1 , message , 4 );
    }

    /// <summary>
    /// With a category, the notice prints only if that UJLogType bit has been enabled with
    /// AddLogType or SetLogType.
    /// </summary>
    public static void NOTICE_MSG ( UJLogType mask , object message )
    {
      UnityLogger ( UJDebug.Level_Notice , s_noticeLogger , false , ( int ) mask , Convert.ToString ( message ) , 4 );
    }

    public static void NOTICE_MSG ( UJLogType mask , string message )
    {
      UnityLogger ( UJDebug.Level_Notice , s_noticeLogger , false , ( int ) mask , message , 4 );
    }

    public static void NOTICE_MSG ( UJLogType mask , String format , object arg0 )
    {
      String message = String.Format ( format , arg0 );
      UnityLogger ( UJDebug.Level_Notice , s_noticeLogger , false , ( int ) mask , message , 4 );
    }

    public static void NOTICE_MSG ( UJLogType mask , String format , params object[] args )
    {
      String message = String.Format ( format , args );
      UnityLogger ( UJDebug.Level_Notice , s_noticeLogger , false , ( int ) mask , message , 4 );
    }

    public static void NOTICE_MSG ( bool toServer , object message )
    {
      UnityLogger ( UJDebug.Level_Notice , s_noticeLogger , toServer , -1 , Convert.ToString ( message ) , 4 );
    }

    public static void NOTICE_MSG ( bool toServer , String message )
    {
      UnityLogger ( UJDebug.Level_Notice , s_noticeLogger , toServer , -1 , message , 4 );
    }

    public static void NOTICE_MSG ( bool toServer , String format , object arg0 )
    {
      String message = String.Format ( format , arg0 );
      UnityLogger ( UJDebug.Level_Notice , s_noticeLogger , toServer , -1 , message , 4 );
    }

    public static void NOTICE_MSG ( bool toServer , String format , params object[] args )
    {
      String message = String.Format ( format , args );
      UnityLogger ( UJDebug.Level_Notice , s_noticeLogger , toServer , -1 , message , 4 );
    }

    /// <summary>
    /// Warning (2) passes the default threshold and goes to LogWarning. It is only sent to the
    /// server through the toServer overloads.
    /// </summary>
    public static void WARNING_MSG ( object message )
    {
      UnityLogger ( UJDebug.Level_Warning , s_warningLogger , false , -1 , Convert.ToString ( message ) , 4 );
    }

    public static void WARNING_MSG ( String message )
    {
      UnityLogger ( UJDebug.Level_Warning , s_warningLogger , false , -1 , message , 4 );
    }

    public static void WARNING_MSG ( String format , object arg0 )
    {
      String message = String.Format ( format , arg0 );
      UnityLogger ( UJDebug.Level_Warning , s_warningLogger , false , -1 , message , 4 );
    }

    public static void WARNING_MSG ( String format , params object[] args )
    {
      String message = String.Format ( format , args );
      UnityLogger ( UJDebug.Level_Warning , s_warningLogger , false , -1 , message , 4 );
    }

    public static void WARNING_MSG ( UJLogType mask , object message )
    {
      UnityLogger ( UJDebug.Level_Warning , s_warningLogger , false , ( int ) mask , Convert.ToString ( message ) , 4 );
    }

    public static void WARNING_MSG ( UJLogType mask , String message )
    {
      UnityLogger ( UJDebug.Level_Warning , s_warningLogger , false , ( int ) mask , message , 4 );
    }

    public static void WARNING_MSG ( UJLogType mask , String format , object arg0 )
    {
      String message = String.Format ( format , arg0 );
      UnityLogger ( UJDebug.Level_Warning , s_warningLogger , false , ( int ) mask , message , 4 );
    }

    public static void WARNING_MSG ( UJLogType mask , String format , params object[] args )
    {
      String message = String.Format ( format , args );
      UnityLogger ( UJDebug.Level_Warning , s_warningLogger , false , ( int ) mask , message , 4 );
    }

    public static void WARNING_MSG ( bool toServer , object message )
    {
      UnityLogger ( UJDebug.Level_Warning , s_warningLogger , toServer , -1 , Convert.ToString ( message ) , 4 );
    }

    public static void WARNING_MSG ( bool toServer , String message )
    {
      UnityLogger ( UJDebug.Level_Warning , s_warningLogger , toServer , -1 , message , 4 );
    }

    public static void WARNING_MSG ( bool toServer , String format , object arg0 )
    {
      String message = String.Format ( format , arg0 );
      UnityLogger ( UJDebug.Level_Warning , s_warningLogger , toServer , -1 , message , 4 );
    }

    public static void WARNING_MSG ( bool toServer , String format , params object[] args )
    {
      String message = String.Format ( format , args );
      UnityLogger ( UJDebug.Level_Warning , s_warningLogger , toServer , -1 , message , 4 );
    }

    /// <summary>
    /// Error (1) goes to LogError. As with the other levels, the plain overloads print locally
    /// only.
    /// </summary>
    public static void ERROR_MSG ( object message )
    {
      UnityLogger ( UJDebug.Level_Error , s_errorLogger , false , -1 , Convert.ToString ( message ) , 4 );
    }

    public static void ERROR_MSG ( String message )
    {
      UnityLogger ( UJDebug.Level_Error , s_errorLogger , false , -1 , message , 4 );
    }

    public static void ERROR_MSG ( String format , object arg0 )
    {
      String message = String.Format ( format , arg0 );
      UnityLogger ( UJDebug.Level_Error , s_errorLogger , false , -1 , message , 4 );
    }

    public static void ERROR_MSG ( String format , params object[] args )
    {
      String message = String.Format ( format , args );
      UnityLogger ( UJDebug.Level_Error , s_errorLogger , false , -1 , message , 4 );
    }

    /// <summary>
    /// An error with a category is still dropped when that category is off, even though errors pass
    /// the level check under any threshold of 1 or more.
    /// </summary>
    public static void ERROR_MSG ( UJLogType mask , object message )
    {
      UnityLogger ( UJDebug.Level_Error , s_errorLogger , false , ( int ) mask , Convert.ToString ( message ) , 4 );
    }

    public static void ERROR_MSG ( UJLogType mask , String message )
    {
      UnityLogger ( UJDebug.Level_Error , s_errorLogger , false , ( int ) mask , message , 4 );
    }

    public static void ERROR_MSG ( UJLogType mask , String format , object arg0 )
    {
      String message = String.Format ( format , arg0 );
      UnityLogger ( UJDebug.Level_Error , s_errorLogger , false , ( int ) mask , message , 4 );
    }

    public static void ERROR_MSG ( UJLogType mask , String format , params object[] args )
    {
      String message = String.Format ( format , args );
      UnityLogger ( UJDebug.Level_Error , s_errorLogger , false , ( int ) mask , message , 4 );
    }

    public static void ERROR_MSG ( bool toServer , object message )
    {
      UnityLogger ( UJDebug.Level_Error , s_errorLogger , toServer , -1 , Convert.ToString ( message ) , 4 );
    }

    public static void ERROR_MSG ( bool toServer , String message )
    {
      UnityLogger ( UJDebug.Level_Error , s_errorLogger , toServer , -1 , message , 4 );
    }

    public static void ERROR_MSG ( bool toServer , String format , object arg0 )
    {
      String message = String.Format ( format , arg0 );
      UnityLogger ( UJDebug.Level_Error , s_errorLogger , toServer , -1 , message , 4 );
    }

    public static void ERROR_MSG ( bool toServer , String format , params object[] args )
    {
      String message = String.Format ( format , args );
      UnityLogger ( UJDebug.Level_Error , s_errorLogger , toServer , -1 , message , 4 );
    }

    /// <summary>
    /// Uses Level_Exception (0) with no category, so it passes every threshold except one below 0.
    /// It is sent only if SetSendCB has registered a callback.
    /// </summary>
    public static void CRITICAL_MSG ( object message )
    {
      // force send to server
      UnityLogger ( UJDebug.Level_Exception , s_errorLogger , true , -1 , Convert.ToString ( message ) , 4 );

    }

    public static void CRITICAL_MSG ( String message )
    {
      // force send to server
      UnityLogger ( UJDebug.Level_Exception , s_errorLogger , true , -1 , message , 4 );
    }

    public static void CRITICAL_MSG ( String format , object arg0 )
    {
      // force send to server
      String message = String.Format ( format , arg0 );
      // Formatting errors throw here before anything is logged or sent.
      UnityLogger ( UJDebug.Level_Exception , s_errorLogger , true , -1 , message , 4 );
    }

    public static void CRITICAL_MSG ( String format , params object[] args )
    {
      // force send to server
      String message = String.Format ( format , args );
      // Same path as the other critical overloads: printed through LogError, then passed to the
      // callback with the trace after skipping 4 lines.
      UnityLogger ( UJDebug.Level_Exception , s_errorLogger , true , -1 , message , 4 );
    }
    #endregion
  }
#endregion
}
