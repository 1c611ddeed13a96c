/*
 * Signs in to Google Play Games and reports achievements. Sign-in state is kept in a static flag
 * and mirrored to PlayerPrefs. Achievements reported while signed out are queued in a
 * semicolon-separated PlayerPrefs string, and the next successful sign-in reports them at full
 * progress. IsSignIn treats an empty user name as signed out.
 */
using System;
using UnityEngine;
using GooglePlayGames;

public class GooglePlayGameServiceUtil : MonoBehaviour
{
  static bool m_signin = false; 

  public static void SignIn(Action callback = null)
  {
    if (!m_signin)
    {
      GooglePlayGames.PlayGamesPlatform.Activate();
      Social.localUser.Authenticate((bool success) =>
      {
        if (success)
        {
          m_signin = true;

          string achiv = PlayerPrefs.GetString("GPGS_Achievement", string.Empty);
          // The trailing ';' leaves an empty last element after Split, and the check skips it.
          var list = achiv.Split(';');
          foreach (var element in list) 
          {
            if (!string.IsNullOrEmpty(element))
            {
              SetAchiveMent(element);
            }
          }
          PlayerPrefs.SetInt("GPGS_SingnedIn", 1);

          if (callback != null)
          {
            callback();            
          }
        }
        else
        {
          PlayerPrefs.SetInt("GPGS_SingnedIn", 0);
          m_signin = false; 
        }
      });
    }
  }
  
  public static void SignOut()
  {
    if (m_signin)
    {
      (Social.Active as GooglePlayGames.PlayGamesPlatform).SignOut();
      PlayerPrefs.SetInt("GPGS_SingnedIn", 0);
      m_signin = false;
    }
  }

  public static void SetAchiveMent(string id)
  {
    if (m_signin)
    {      
      Social.ReportProgress(id, 100.0f, null);
    }
    else
    {
      string achiv = PlayerPrefs.GetString("GPGS_Achievement", string.Empty);
      var list = achiv.Split(';');

      foreach (var element in list) 
      {
        if (element == id)
        {
          return;
        }
      }

      // An id is appended only if it is not queued yet. For example, "a;" plus "b" becomes "a;b;".
      achiv =  achiv + id + ";";
      PlayerPrefs.SetString("GPGS_Achievement", achiv);
    }
  }

  public static void ShowAchievements()
  {
    if (m_signin)
    {      
      Social.ShowAchievementsUI();
    }
  }

  public static bool IsSignIn()
  {
    if (m_signin && string.IsNullOrEmpty(Social.localUser.userName))
    {
      PlayerPrefs.SetInt("GPGS_SingnedIn", 0);
      m_signin = false;
    }
    
    return m_signin;
  }
  
}
