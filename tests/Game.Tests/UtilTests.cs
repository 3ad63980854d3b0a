using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZALVOTEC.Models;
using ZALVOTEC.Utils.Debugging;
using ZALVOTEC.Utils.Web;
using Logger = ZALVOTEC.Utils.Debugging.Logger;

namespace Game.Tests
{
	public class UtilTests
	{
		[Fact]
		public void FacebookProfileAndFriendsParse()
		{
			FacebookUser user = new FacebookUser("{\"id\":\"42\",\"name\":\"Ann Lee\",\"first_name\":\"Ann\",\"email\":\"ann@example.com\"}");
			FacebookFriends friends = new FacebookFriends("{\"friends\":{\"data\":[{\"id\":\"7\",\"name\":\"Bo\",\"picture\":{\"data\":{\"url\":\"https://pics.example/7.png\"}}}]}}");
			user.SetPicture(new Texture2D(200, 100));

			// Gender is absent from the JSON and stays null.
			Assert.Equal(new[] { "42", "Ann Lee", "Ann", null, "ann@example.com" }, new[] { user.Id, user.Name, user.FirstName, user.Gender, user.Email });
			Assert.Equal(new Rect(0, 0, 200, 100), user.ProfilePicture.rect);
			FacebookFriendData friend = Assert.Single(friends.FriendList);
			Assert.Equal(new[] { "7", "Bo", "https://pics.example/7.png" }, new[] { friend.Id, friend.Name, friend.URL });
			// Text that is not JSON gives an empty list rather than an exception.
			Assert.Empty(new FacebookFriends("not json").FriendList);
		}

		[Fact]
		public void QueryStringsParseAndStringify()
		{
			// Surrounding spaces are trimmed, an empty value like b= is dropped, and c=x=y keeps
			// only x.
			Dictionary<string, string> query = Util.parseQueryString(" a=1&b=&c=x=y ");

			Assert.Equal(new Dictionary<string, string> { { "a", "1" }, { "c", "x" } }, query);
			Assert.Equal("a=1&c=x", Util.stringifyQueryDict(query));
			Assert.Equal("{ \"a\":\"1\", \"c\":\"x\" }", Util.stringifyDict(query));
		}

		[Fact]
		public void HttpResponseTextNamesEachPart()
		{
			HTTPResponse response = new HTTPResponse { requestUrl = "https://h/p", statusCode = 409, headers = new Dictionary<string, string> { { "k", "v" } }, body = "b", unityError = "e" };

			// The format is exact, including the space before headers and body.
			Assert.Equal("{\nrequestURL: https://h/p,\nstatusCode: 409,\n headers: { \"k\":\"v\" },\n body: b,\n errors:e\n}", response.ToString());
		}

		/// <summary>
		/// LoggerLevels changes the static Logger.logLevel, so it runs through Isolated.Run.
		/// </summary>
		[Fact]
		public void LoggerPrintsUpToItsLevel() { Isolated.Run(typeof(UtilTests), nameof(LoggerLevels)); }

		public static void LoggerLevels()
		{
			Logs logs = new Logs();
			Logger.logLevel = Logger.LogLevel.LOG;
			Logger.Log("origin", "shown", Logger.LogLevel.LOG);
			// VERBOSE is beyond the LOG threshold, so nothing is printed.
			Logger.Error("origin", "hidden", Logger.LogLevel.VERBOSE);
			DebugHelper.Log("warned", DebugHelper.LOG_LEVEL.WARNING);
			DebugHelper.DebugDict(new Dictionary<string, int> { { "a", 1 }, { "b", 2 } });
			Logger.logLevel = Logger.LogLevel.NONE;
			// NONE hides even errors.
			Logger.Error("origin", "silenced", Logger.LogLevel.ERRORS);

			Assert.Equal(new[] { "Log: shown\norigin", "Warning: warned", "Log: a:1\nb:2" }, logs.Lines);
		}
	}
}
