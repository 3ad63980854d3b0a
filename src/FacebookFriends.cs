/*
 * Parses a JSON response into a list of friend records by walking the friends object, then its
 * data list, then each entry. For each entry it reads the id, the name and the nested picture URL.
 * When the top-level object, friends or data does not cast to the expected type, the list is left
 * empty.
 */
using System.Collections.Generic;
using Facebook.MiniJSON;
using System.Collections;
public class FacebookFriends
{
    List<FacebookFriendData> _friendList = new List<FacebookFriendData>();
    public FacebookFriends(string JsonResponse)
    {
        var dict = Json.Deserialize(JsonResponse) as Dictionary<string, object>;


        if (dict != null)
        {
            var friends = dict["friends"] as Dictionary<string, object>;

            if (friends != null)
            {
                var friendList = friends["data"] as List<object>;

                if (friendList != null)
                {
                    //
                    // Copy into a "real" list
                    //
                    var actualFriendData = new List<Dictionary<string, object>>();
                    foreach (var item in friendList)
                    {
                        // An entry that is not a JSON object is added as null, because the as cast
                        // yields null instead of throwing.
                        actualFriendData.Add(item as Dictionary<string, object>);
                    }

                    //
                    // Go through each friend and create actual data entries.
                    //
                    foreach (Dictionary<string, object> obj in actualFriendData)
                    {
                        string id = string.Empty;
                        string name = string.Empty;

                        object rawObject = null;

                        // A missing key leaves the value null rather than an empty string, so a
                        // friend can be stored with a null id or name.
                        if (!obj.TryGetValue("id", out rawObject))
                            rawObject = null;
                        id = (rawObject == null) ? null : (string)rawObject;

                        if (!obj.TryGetValue("name", out rawObject))
                            rawObject = null;
                        name = (rawObject == null) ? null : (string)rawObject;

                        if (!obj.TryGetValue("picture", out rawObject))
                            rawObject = null;
                        var picture = (rawObject == null) ? null : rawObject as Dictionary<string, object>;

                        // The photo URL sits two levels deep, under picture, then data, then url;
                        // when url is not a string the as cast gives a null URL.
                        var pictureData = picture["data"] as IDictionary;
                        var photoUrl = pictureData["url"] as string;

                        _friendList.Add(new FacebookFriendData(name, id, photoUrl));
                    }
                }
            }
        }
   }


    public List<FacebookFriendData> FriendList {
        get { return _friendList; }
    }
}
