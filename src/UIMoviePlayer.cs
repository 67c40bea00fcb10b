using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the ending movies. Nothing decodes video here: a movie is a name with a length in seconds,
/// which the scene sets in movies.
/// </summary>
public class UIMoviePlayer : MonoBehaviour
{
    [Serializable]
    public class Movie
    {
        public string name;
        public float length;
    }

    public Movie[] movies = new Movie[0];

    private float mLength;
    private float mElapsed;
    private bool mPlaying;
    private bool mEnd;

    /// <summary>Stops any movie and gets the player ready, a frame later.</summary>
    public IEnumerator Init()
    {
        mPlaying = false;
        mEnd = false;
        yield return null;
    }

    /// <summary>Starts the named movie; an unknown name ends at once with a warning.</summary>
    public void PlayMove(string movieName, float volume)
    {
        Movie movie = Array.Find(movies, m => m != null && m.name == movieName);
        mElapsed = 0f;
        if (movie == null)
        {
            Debug.LogWarning("movie " + movieName + " not found");
            mPlaying = false;
            mEnd = true;
            return;
        }
        Debug.Log("movie " + movieName + " start");
        mLength = movie.length;
        mPlaying = true;
        mEnd = false;
    }

    public bool PlayingMovie()
    {
        return mPlaying;
    }

    public bool IsEnd()
    {
        return mEnd;
    }

    void Update()
    {
        if (mPlaying)
        {
            mElapsed += Time.deltaTime;
            if (mElapsed >= mLength)
            {
                mPlaying = false;
                mEnd = true;
            }
        }
    }
}
