using UnityEngine;

[System.Serializable]
public class OnlineLevel {
	/// <summary>
	/// One shared level as listed by the server; the image is fetched lazily the first time the
	/// card is drawn.
	/// </summary>
	public int id;
	public string levelName;
	public string description;
	public string author;
	public string imageurl;
	public Texture2D image;
	public string url;
	public int rating;
	public int liked;
	public float bestTime;
	public int mine;
	
	private WWW www;
	private bool imageLoaded;
	
	public OnlineLevel(string _name, int _id, string _description, string _author, string _url, string _imageurl, int _rating, int _liked, float _bestTime, int _mine) {
		levelName = _name;
		id = _id;
		description = _description;
		author = _author;
		url = _url;
		imageurl = _imageurl;
		rating = _rating;
		liked = _liked;
		bestTime = _bestTime;
		mine = _mine;
		
		Debug.Log("inizio image " + imageurl + " level " + levelName);
		// Placeholder texture so the card can draw before the download finishes;
		// LoadImageIntoTexture later replaces its contents and size.
		image = new Texture2D(512,512);
	}
	
	/// <summary>
	/// Called every frame while the card is visible; the request starts once and the texture is
	/// filled only once, after it completes; the request is then disposed.
	/// </summary>
	public virtual void urlToImage () {
		if(www==null)
			www = new WWW(imageurl);
		if(!imageLoaded && www.isDone) {
			Debug.Log("image " + imageurl + " level " + levelName);
			www.LoadImageIntoTexture( image );
			www.Dispose();
			imageLoaded = true;
		}
	}
}
