namespace Mars
{
  // 遮罩類型: 每個值是 0 ~ 63 的 bit, 名稱由 UJDebug.RegistLogMask 在執行時註冊
  public enum UJLogType
  {
  }

  // client 的 log 送到 server 的 callback
  public delegate void CBSendLogToServer ( int nLogType , string message , string stackTrace );
}
