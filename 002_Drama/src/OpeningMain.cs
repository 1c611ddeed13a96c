using System.Collections;
using UnityEngine;

/// <summary>
/// The "opening" scene of the intro: plays the opening movie full screen (a tap skips it).
/// TutorialOpening ends the phase once IsPlaying turns false.
/// </summary>
public class OpeningMain : SceneObject
{
	public const string MOVIE_PATH = "opening.mp4";

	private bool m_is_playing = true;

	public bool IsPlaying { get { return m_is_playing; } }

	public override bool IsSceneLoadCompleted()
	{
		return true;
	}

	private IEnumerator Start()
	{
		// The movie takes the screen once the scene change has finished (faded in).
		while (!SceneManager.IsDone)
		{
			yield return null;
		}

		// The full screen player holds the game until the movie ends or is tapped away.
		Handheld.PlayFullScreenMovie(MOVIE_PATH, Color.black, FullScreenMovieControlMode.CancelOnInput);
		yield return null;

		m_is_playing = false;
	}
}
