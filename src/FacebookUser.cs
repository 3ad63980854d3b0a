/*
 * Builds a user profile from a JSON object response by copying id, name, first_name, gender and
 * email into read-only properties. The profile picture is attached separately through SetPicture
 * as a centred Sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.MiniJSON;
public class FacebookUser
{
    private string _userID; 
	private string _name; 
	private string _firstName; 
	private string _gender;
	private string _email;
    private Sprite _profilePicture;

    public FacebookUser(string JsonResponse)
    {
        var dict = Json.Deserialize(JsonResponse) as Dictionary<string, object>;

        object rawObject = null;

        // Each field is read the same way: a missing key yields null, and a value that is present
        // is cast to string.
        if (!dict.TryGetValue("id", out rawObject))
            rawObject = null;
        _userID = (rawObject == null) ? null : (string)rawObject;

        if (!dict.TryGetValue("name", out rawObject))
            rawObject = null;
        _name = (rawObject == null) ? null : (string)rawObject;

        if (!dict.TryGetValue("first_name", out rawObject))
            rawObject = null;
        _firstName = (rawObject == null) ? null : (string)rawObject;

        if (!dict.TryGetValue("gender", out rawObject))
            rawObject = null;
        _gender = (rawObject == null) ? null : (string)rawObject;

        if (!dict.TryGetValue("email", out rawObject))
            rawObject = null;
        _email = (rawObject == null) ? null : (string)rawObject;
    }



	public string Id {
		get { return _userID; }
	}

	public string Name {
		get { return _name; }
	}

	public string FirstName {
		get { return _firstName; }
	}

	public string Gender {
		get { return _gender; }
	}

	public string Email {
		get { return _email; }
	}

	public Sprite ProfilePicture {
		get { return _profilePicture; }
    }

    /// <summary>
    /// The sprite spans the full texture, so its rect matches the texture's width and height, with
    /// its pivot at the centre.
    /// </summary>
    public void SetPicture(Texture2D picture)
    {
        _profilePicture = Sprite.Create (
            picture, 
            new Rect(0, 0, picture.width, picture.height), 
            new Vector2(0.5f, 0.5f)
        );
    }
    public override string ToString()
    {
        // FirstName is left out of this text.
        return string.Format("[FacebookUser:UserID={0}\nName={1}\nGender={2}\nEmail={3}\n", _userID, _name, _gender, _email);
    }
}
