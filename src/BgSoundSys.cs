/*
 * Plays in-game sound effects through four scene AudioSources that are found by name, driven each
 * frame by static flags set elsewhere. A crash plays the game-over clip once per crash. Otherwise,
 * and only in the main play mode, audio_mode picks a one-shot effect. Clips load on first use and
 * are cached.
 */
using UnityEngine;

public class BgSoundSys : MonoBehaviour {

	AudioClip  gold;
	AudioClip  letter;
	AudioClip  overCar;
	AudioClip  item;
	AudioClip  gameOver;
	
	AudioSource  goldSource;
	AudioSource  letterSource;
	AudioSource  overCarSource;
	AudioSource  gameOverSource;
	
	public static int audio_mode = 0;
	
	public static bool motoMusicStatus;

	public static int motoStatus = 0;             // 0:空  1:金币  2:普通喜报  3:雷锋喜报  4:撞别的汽车 
	
	private bool isGameOver = false;
	
	void Start()
	{
		goldSource = GameObject.Find("goldSource").GetComponent(typeof(AudioSource))as AudioSource;
		letterSource = GameObject.Find("letterSource").GetComponent(typeof(AudioSource))as AudioSource;
		overCarSource = GameObject.Find("overCarSource").GetComponent(typeof(AudioSource))as AudioSource;
		gameOverSource = GameObject.Find("GameOver").GetComponent(typeof(AudioSource))as AudioSource;
	}
	
	void Update () 
	{
		// While sound is off, all sources are disabled every frame and nothing else runs, so a
		// pending audio_mode request waits.
		if(Config.isPlaySound == false)
		{
			overCarSource.enabled = false;
			goldSource.enabled = false;
			letterSource.enabled = false;
			gameOverSource.enabled = false;
			return;
		}
		else
		{
			overCarSource.enabled = true;
			goldSource.enabled = true;
			letterSource.enabled = true;
			gameOverSource.enabled = true;
		}
		
		if(Config.isCrash) {
		  if(gameOverSource.audio.isPlaying == false && !isGameOver)
		  {
			  if(gameOver == null)
			  {
				gameOver = Resource.LoadResource("Sound/gameover") as AudioClip;
			  }
			  gameOverSource.clip = gameOver;
			  gameOverSource.loop = false;
			  gameOverSource.Play();
			  // Stops the clip replaying while isCrash stays true; the flag clears once the crash
			  // ends.
			  isGameOver = true;
		  } 
		}
		else
		{
			isGameOver = false;
			
			if(Config.CurrentMode != GameMode.MainPlayMode)
			{
				// audio_mode is left untouched here, so a request made outside main play is kept
				// until that mode is entered.
				return;
			}
			
			switch(audio_mode)
			{
				case 1:
			       // audio_mode is not cleared after Play. The next frame finds the source playing
			       // and resets it, so each request plays once, and a request made while the
			       // source is already playing is dropped.
			       if(goldSource.audio.isPlaying==true) { audio_mode = 0; return; }
				   if(gold == null)  { gold     = Resource.LoadResource("Sound/gold")as AudioClip; }
				   goldSource.audio.clip	= gold;
				   goldSource.Play();
				   break;
			    case 2:
				   if(letterSource.audio.isPlaying==true) { audio_mode=0; return; }
				   if(letter == null){ letter   = Resource.LoadResource("Sound/letter")as AudioClip; }
				   letterSource.audio.clip 	= letter;
				   letterSource.Play();
				   break;
				case 3:
				   if(letterSource.audio.isPlaying==true) { audio_mode=0; return; }
				   // Shares letterSource with case 2, so either sound is dropped while the other
				   // plays.
				   if(item == null)  { item = Resource.LoadResource("Sound/item")as AudioClip; }
				   letterSource.audio.clip 	= item;
				   letterSource.Play();
				   break;
				case 4:
				   if(overCarSource.audio.isPlaying==true) { audio_mode=0; return; }
				   if(overCar == null){ overCar   = Resource.LoadResource("Sound/addScore")as AudioClip; }
				   
				   overCarSource.audio.clip 	= overCar;
				   overCarSource.Play();
				   break;
			}	
		}
	}
}
