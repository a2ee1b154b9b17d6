using UnityEngine;

//Attach this script to a Object 2D GameObject and place it in the first scene
[System.Serializable]
public class Music : MonoBehaviour
{

//Assign this to true in the inspector for the first Object 2D
public bool first;

//Add the songs here that you want to be played randomly. Leave empty for silence
public AudioClip[] songs;

//Keeps track of what song was played last
private int old_played = -1;

//The MusicPlayer component attached to this GameObject
private AudioSource source;

//start noise 
private int rN = 1;
//end

public virtual void  Awake (){
	// When several Music objects exist, every one whose first is false is destroyed, including
	// this one if it just arrived, so only one player survives scene loads.
	GameObject[] objs = GameObject.FindGameObjectsWithTag("Music");
	
	if(objs.Length > 1) {
		for(int i = 0;i < objs.Length;i++)
			if(!objs[i].GetComponent<Music>().first)
				Destroy(objs[i]);
	}else{
		first = true;
	}

	DontDestroyOnLoad(transform.gameObject);
	
	source = ((AudioSource)this.GetComponent(typeof(AudioSource)));
}

public virtual void Update(){
	// Each time the source stops, a random clip and a new rN in 1 to 99 are picked; an empty songs
	// array leaves silence.
	if(source.isPlaying == false && songs.Length > 0) {
		var played = Random.Range(0, songs.Length);
		source.clip = songs[played];
		source.Play();
		old_played = played;
		//new rand added
		rN = Random.Range(1,100);
		//end
	}
}

//start of noise filter
public virtual void OnAudioFilterRead(float[] data, int channels) 
	{ 
		for (var n = 0; n < data.Length; n++)
		{
			var rD = n/2;
			
			if(rN % 2 == 0)
				rD =(n*2) % data.Length;
			
			// Works in place, so earlier samples read here are already filtered. Example rN = 10:
			// 0.2 of the sample at the start of its 10-sample block, 0.8 of itself, plus 0.18 of
			// data[rD].
			data[n] = data[n-(n%rN)] * 0.2f +  data[n] * 0.8f + data[rD] * (100-rN) / 500;
		}
	} 
	//end of noise filter
}
