/*
 * Turns an exception and the caller ID of the code that caught it into a localized error text with
 * an eight-digit hex code, then shows that text in a dialog. Request builds the text with
 * GetMessage and passes it to OpenMessageWindow, unless the static Disabled flag is set. The code
 * is an integer sum of three fields: the CALLER_ID in the top byte, the exception category in bits
 * 16 to 23, and exception detail in the low 16 bits. Version-mismatch exceptions get their own
 * dialog with a download button. The WEBACCESS_NORMAL caller gets a plain OK dialog, and every
 * other caller goes through ErrorDialogManager.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// ネットワーク系エラー用ダイアログメッセージ
/// 簡易リクエスト扱いで作成するようになっているが特性を考えると一旦グローバル扱いで使う御約束
/// </summary>
public class NetworkExceptionDialog
{
  /// <summary>
  /// These values fill only bits 24 to 31 of the code. GetMessage starts the code from this value.
  /// </summary>
  public enum CALLER_ID
  {
    WEBACCESS_NORMAL             = (0x1 << 28),
    WEBACCESS_RETRY              = ((0x1 << 24)|(0x1 << 28)),
    WEBACCESS_MAINTENANCE        = ((0x7 << 24)|(0x1 << 28)),
    WEBACCESS_FATAL              = ((0x8 << 24)|(0x1 << 28)),
    WEBACCESS_DATAUPDATE         = ((0x9 << 24)|(0x1 << 28)),
    WEBERRHANDLER_BASEDATA       = (0x2 << 28),
    WEBERRHANDLER_BTLFIN         = ((0x1 << 24)|(0x2 << 28)),
    WEBERRHANDLER_DLURL          = ((0x2 << 24)|(0x2 << 28)),
    WEBERRHANDLER_DLURL_FATAL    = ((0x3 << 24)|(0x2 << 28)),
    TITLE_FATAL                  = ((0x8 << 24)|(0x2 << 28)),
    DLMAIN_TEXT                  = ((0x1 << 24)|(0x4 << 28)),
    DLMAIN_CONTENTS              = ((0x2 << 24)|(0x4 << 28)),
    ABMGR_DL                     = ((0x0 << 24)|(0x5 << 28)),
    TEXASSETBANK_DL              = ((0x1 << 24)|(0x5 << 28)),
    ASSETMGR_DL                  = ((0x2 << 24)|(0x5 << 28)),
    RSAUTODOWNLOAD_DL            = ((0x3 << 24)|(0x5 << 28)),
    OPTION_BUNDLE_DL             = ((0x4 << 24)|(0x5 << 28)),
    DEBUGDLSIZE_DL               = ((0xF << 24)|(0x7 << 28)),
  };

  /// <summary>
  /// The bits 16 to 23 of each value match what GetMessage adds for the corresponding exception
  /// type.
  /// </summary>
  public enum EXCEPTION_ID
  {
    UNKNOWN                      = 0,
    SOCKET                       = (0x1 << 20)|(0x1 << 16),
    WEB                          = (0x1 << 20)|(0x2 << 16),
    TIMEOUT                      = (0x1 << 20)|(0x3 << 16),
    UNIWEB_HTTP                  = (0x1 << 20)|(0x4 << 16),
    URIFORMAT                    = (0x2 << 20)|(0x1 << 16),
    STATUS_CODE                  = ((0x8 << 20)|(0x1 << 16)),
    VERSION_MISMATCH             = ((0x8 << 20)|(0x2 << 16)),
    ABDOWNLOAD                   = ((0x8 << 20)|(0x3 << 16)),
    SERVERWEBRESPONSE            = ((0xA << 20)|(0x1 << 16)),
    JSONFORMAT                   = ((0xA << 20)|(0x2 << 16)),
  };

  /// <summary>
  /// Static state shared by all callers. While it is true, Request shows nothing and no delegate is
  /// called.
  /// </summary>
  private static bool m_Disabled = false;
  public static bool Disabled
  {
    get
    {
      return m_Disabled;
    }
    set
    {
      m_Disabled = value;
    }
  }


  /// <summary>
  /// The request.
  /// </summary>
  /// <param name='id'>
  /// Identifier.
  /// </param>
  /// <param name='exception'>
  /// Exception.
  /// </param>
  /// <param name='endDelegate'>
  /// End delegate.
  /// </param>
  /// <param name='okText'>
  /// Ok text.
  /// </param>
  public static void Request(NetworkExceptionDialog.CALLER_ID id, Exception exception, Action endDelegate, string okText = null)
  {
    // Passes null for both closeDelegate and okDelegate.
    Request(id, exception, endDelegate, null, null, okText);
  }

  /// <summary>
  /// The request.
  /// </summary>
  /// <param name='id'>
  /// Identifier.
  /// </param>
  /// <param name='exception'>
  /// Exception.
  /// </param>
  /// <param name='endDelegate'>
  /// End delegate.
  /// </param>
  /// <param name='okText'>
  /// Ok text.
  /// </param>
  public static void Request(NetworkExceptionDialog.CALLER_ID id, Exception exception, Action endDelegate, Action closeDelegate, Action okDelegate, string okText = null)
  {
    if (Disabled)
    {
      return;
    }

    string message = GetMessage(id, exception);

    // Only WEBACCESS_NORMAL gets the plain OK dialog. Every other ID uses the error dialog path.
    bool is_normal = id == CALLER_ID.WEBACCESS_NORMAL;

    OpenMessageWindow(exception, message, endDelegate, closeDelegate, okDelegate, okText, is_normal);

  }

  public static string GetMessage(NetworkExceptionDialog.CALLER_ID id, Exception exception)
  {
    int code = (int)id;

    if (exception != null)
    {
      ServerWebResponseException _exception_swr = (exception as ServerWebResponseException);
      if (_exception_swr != null)
      {
        // Server responses are shown with their own message and no hex code.
        return _exception_swr.Message;
      }

      WebException _exception_we = (exception as WebException);
      if (_exception_we != null)
      {
        // The WebExceptionStatus value is added into the low bits.
        code += (1 << 20)|(2 << 16);
        code += (int)_exception_we.Status;

        switch (_exception_we.Status)
        {
          case WebExceptionStatus.Timeout:
            return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_TIMEOUT"), code);
          case WebExceptionStatus.ProtocolError:
            // The HTTP status is appended in decimal after the hex code, for example "(…:404)".
            return string.Format("{0}\n({1:X8}:{2:D3})", Localization.Get("ERROR_NETWORK_DEFAULT"), code, (int)((HttpWebResponse)_exception_we.Response).StatusCode);
        }

        return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), code);
      }

      SocketException _exception_se = (exception as SocketException);
      if (_exception_se != null)
      {
        code += ((1 << 20)|(1 << 16));
        // Only the low 16 bits of the socket error are added.
        code += (_exception_se.ErrorCode & 0x0000FFFF);
        // 10051 and 10060 are Windows Sockets error codes for unreachable network and timed-out
        // connection, read as such on every runtime.
        switch ((int)_exception_se.SocketErrorCode)
        {
          case 10051:
            return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_NOT_CONNECTED"), code);
          case 10060:
            return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_TIMEOUT"), code);
        }

        return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), code);
      }

      HTTP.HTTPException _exception_uwh = (exception as HTTP.HTTPException);
      if (_exception_uwh != null)
      {
        code += ((1 << 20)|(4 << 16));
        return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), code);
      }

      TimeoutException _exception_te = (exception as TimeoutException);
      if (_exception_te != null)
      {
        // For example, WEBACCESS_NORMAL is 0x10000000; adding 0x00130000 gives the text
        // "(10130000)".
        code += ((1 << 20)|(3 << 16));
        return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_TIMEOUT"), code);
      }

      UriFormatException _exception_uf = (exception as UriFormatException);
      if (_exception_uf != null)
      {
        code += ((2 << 20)|(1 << 16));
        return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), code);
      }

      StatusCodeException _exception_sc = (exception as StatusCodeException);
      if (_exception_sc != null)
      {
        code += ((8 << 20)|(1 << 16));
        // The status code is written as three decimal digits and then parsed as hex, so the digits
        // appear unchanged in the output. For example, 404 becomes 0x404, and WEBACCESS_NORMAL
        // produces "(10810404)".
        code += System.Convert.ToInt32(string.Format("{0:D3}", (int)_exception_sc.statusCode), 16);
        return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), code);
      }

      AssetBundleData.VersionMismatchException _exception_vm = (exception as AssetBundleData.VersionMismatchException);
      if (_exception_vm != null)
      {
        code += ((8 << 20)|(2 << 16));
        return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_VERSION_MISMATCH_GOOGLEPLAY"), code);
      }

      AssetBundleDownloadException _exception_ab = (exception as AssetBundleDownloadException);
      if (_exception_ab != null)
      {
        code += ((8 << 20)|(3 << 16));
        // The FILEIO error code gets its own message. Any other code shows the retry message only
        // when the exception's retry flag is set.
        code += (int)_exception_ab.errorCode;
        if(_exception_ab.errorCode == AssetBundleDownloadException.ERRORCODE.FILEIO){
          return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_ASSETBUNDLE_FILEIO_ERROR"), code);
        }else{
          if(_exception_ab.retry){
            return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_RETRY"), code);
          }else{
            return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), code);
          }
        }
      }
      
      JSONFormatException _exception_jf = (exception as JSONFormatException);
      if (_exception_jf != null)
      {
        code += ((0xA << 20)|(2 << 16));
        // The JSON exception's error code fills the low bits.
        code += (int)_exception_jf.ErrorCode;
        return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_PROTOCOL"), code);
      }

      // ここは上記の例外に回収できなかったものが再帰で回ってくると思われる
      if (exception.InnerException != null)
      {
        // Because code is local, the recursion starts again from the caller ID alone, and the
        // outer exception adds nothing.
        return GetMessage(id, exception.InnerException);
      }
    }

    // This is reached for a null exception, or for an unmatched exception with no inner exception,
    // and shows only the caller ID bits.
    return string.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), code);
  }

  private static string GetDebugMessage(NetworkExceptionDialog.CALLER_ID id, Exception exception)
  {
    if (exception != null)
    {
      // Formats text such as "(ID)Type.FullName:" followed by the message, or "(no exception)".
      return "(" + id + ")" + exception.GetType().FullName + ":\n" + exception.Message;
    }
    else
    {
      return "(" + id + ")" + "(no exception)";
    }
  }

  private static void OpenMessageWindow(Exception exception, string message, Action endDelegate, Action closeDelegate, Action okDelegate, string okText, bool is_normal)
  {
    AssetBundleData.VersionMismatchException _version_mismatch_exception = (exception as AssetBundleData.VersionMismatchException);
    if (_version_mismatch_exception != null)
    {
      // The variable is declared first so that the lambda can refer to itself.
      Action downloadProc = null;

      downloadProc = () =>
      {
        // ダウンロードページにジャンプ
        ExternalBrowser.LaunchAppDownloadPage();
        // The same exception is passed again, so this call takes the version-mismatch branch once
        // more. Each press therefore opens the download page and shows the dialog again.
        OpenMessageWindow(exception, message, downloadProc, null, null, okText, false);
      };

      ErrorDialogManager.RequestSimple(message, null, null, downloadProc, Localization.Get("ERROR_BUTTON_DOWNLOAD"));
      return;
    }

    if (is_normal)
    {
      // Both button labels are the OK text. Any reply runs endDelegate.
      UIDialogData dataDev = new UIDialogData(null, message,DialogBase.Type.NoCancel, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
      DialogMessage.Open(
        dataDev,
        null,
        (WindowResponse.Reply rep) =>
      {
        if (endDelegate != null)
        {
          endDelegate();
        }
      }, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);

    }
    else
    {
      // okText is passed through, and when it is null, ErrorDialogManager chooses the button text.
      ErrorDialogManager.RequestSimple(message, null, endDelegate, okDelegate, okText);
    }
  }
}
