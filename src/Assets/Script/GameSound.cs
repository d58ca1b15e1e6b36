/*
 * Plays collision and pocket sound effects on the AudioSource of this object, and only while
 * GameStatus.getSound() returns 1. StartBgm chooses a resource path and a volume for the SoundType
 * and passes them to playBmg. playBmg loads the clip from Resources when the clip it is given is
 * null, then sets the volume and clip and starts playback.
 */
using UnityEngine;
using System.Net.Sockets;

public class GameSound : MonoBehaviour
{


    AudioClip into_hole;

    AudioClip trigger_ball;

    AudioClip trigger_cue;

    AudioClip trigger_edge;

    private float soundVolume = 1;// 音量
    public void StartBgm(SoundType type)
    {
		if(GameStatus.getSound() == 1){
			switch (type) {
		    case SoundType.Into_Hole:
				soundVolume = 1;
				playBmg("Sound/into_hole",into_hole,soundVolume);
			    break;
		    case SoundType.Trigger_Ball:
				// Ball-on-ball volume follows the parent ball's line speed divided by 1.5, so a
				// speed of 1.5 gives volume 1 and a speed of 0.75 gives 0.5.
				soundVolume = Formula.lineSpeed(transform.parent.GetComponent<Ball>().ballModel.lineDirection)/1.5f;
				playBmg("Sound/trigger_ball",trigger_ball,soundVolume);
				break;
		    case SoundType.Trigger_Cue:
				soundVolume = 1;
				playBmg("Sound/trigger_cue",trigger_cue,soundVolume);
				break;
		    case SoundType.Trigger_Edge:
				soundVolume = 1;
				playBmg("Sound/trigger_edge",trigger_edge,soundVolume);
				break;
		    default:
			    break;
		    }
		}
    }

    public void playBmg(string path,AudioClip audioClip,float volume){
		if(audioClip==null){
			audioClip = Resources.Load(path) as AudioClip;
		}
		GetComponent<AudioSource>().volume = volume;
		GetComponent<AudioSource>().clip = audioClip;
		GetComponent<AudioSource>().Play();
    }

    public void stopBgm()
    {
        if (GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Stop();
        }
    }



}
