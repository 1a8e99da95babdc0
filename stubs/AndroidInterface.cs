// Stand-in for the Android side of the game: rewarded video ads, the game-finish hook and the contact-us flag.
using System;
using UnityEngine;

public class AndroidInterface : SingletonMonoBehaviour<AndroidInterface>
{
	// No server decides it here.
	public static bool contactUsControl = false;

	public void PlayAd(Action onWatched)
	{
		Debug.Log("rewarded video: shown and watched to the end");
		onWatched();
	}

	public void GameFinish()
	{
		Debug.Log("game finished");
	}
}
