/*
 * Holds one friend's name, id and photo URL as read-only values. It turns a downloaded texture
 * into the friend's Sprite; ProfilePicture stays null until SetPicture is called.
 */
using UnityEngine;
public class FacebookFriendData
{
    private string _name; 
	private string _id; 
	private string _url; 
    private Sprite _profilePicture;



	public FacebookFriendData(string name, string id, string photoUrl)
	{ 
		_name = name; 
		_id = id; 
		_url = photoUrl; 
	}

	public string Name {
		get { return _name; }
	}

	public string Id {
		get { return _id; }
	}

	public string URL {
		get { return _url; }
	}

	public Sprite ProfilePicture {
		get { return _profilePicture; }
	}

    public void SetPicture(Texture2D picture)
    {
        // The sprite covers the whole texture with its pivot at the centre, so a 128x128 texture
        // gives a 128x128 rect.
        _profilePicture = Sprite.Create (
            picture, 
            new Rect(0, 0, picture.width, picture.height), 
            new Vector2(0.5f, 0.5f)
        );
    }

    public override string ToString()
    {
        return string.Format("FacebookFriend: Id = {0}\nName={1}\n", _id, _name);
    }
}
