// Stand-in for Facebook's Graph service: the local user, a few friends and the app requests between them, answered as JSON.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using Newtonsoft.Json;

public class FBGraph
{
	public class User
	{
		public string id, first_name, last_name;

		public User(string id, string firstName, string lastName)
		{
			this.id = id;
			first_name = firstName;
			last_name = lastName;
		}

		public string name { get { return first_name + " " + last_name; } }
	}

	public class Request
	{
		public string id, message, data, created_time;
		public User from, to;
	}

	public const string AppId = "100000000000001";
	public const string AppName = "Gummy Lab";

	public bool LoggedIn;
	public int AppActivations;
	// Where the graph says profile pictures are: a blank picture shipped beside the stand-in.
	public string PictureUrl = new Uri(System.IO.Path.Combine(AppContext.BaseDirectory, "Facebook", "blank-picture.png")).AbsoluteUri;
	public User Me = new User("100000000000101", "Sam", "Player");
	public List<User> Friends = new List<User>
	{
		new User("100000000000102", "Alex", "Gummy"),
		new User("100000000000103", "Robin", "Jelly"),
		new User("100000000000104", "Kim", "Sugar"),
	};
	// App requests, sent and received; two friends have already written to the user.
	public List<Request> Requests = new List<Request>();
	int nextRequestId = 1;

	public FBGraph()
	{
		Add(Friends[0], Me, "Could you send me a life?", "requestLife");
		Add(Friends[1], Me, "Here is a life for you!", "sentLife");
	}

	Request Add(User from, User to, string message, string data)
	{
		Request r = new Request { from = from, to = to, message = message, data = data };
		r.id = nextRequestId++ + "_" + to.id;
		r.created_time = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss+0000");
		Requests.Add(r);
		return r;
	}

	public FBResult LoginResult()
	{
		return Ok(new { is_logged_in = true, user_id = Me.id, access_token = "local-token-" + Me.id });
	}

	public FBResult SendRequests(string message, OGActionType actionType, string[] to, string data)
	{
		if (!LoggedIn)
			return Fail("the user is not logged in");
		// With no recipients the request goes to every friend at once, while the SDK would let the
		// player pick them in a dialog.
		IEnumerable<User> targets = to == null ? Friends : Friends.Where(f => to.Contains(f.id));
		List<Request> sent = targets.Select(f => Add(Me, f, message, data)).ToList();
		UnityEngine.Debug.Log("Facebook: app request to " + string.Join(", ", sent.Select(r => r.to.name)) + ": " + message);
		if (sent.Count == 0)
			return Fail("no recipient among the user's friends");
		return Ok(new { request = sent[0].id.Split('_')[0], to = sent.Select(r => r.to.id).ToArray() });
	}

	// Answers "[/vX.Y]/<id>[/friends|/apprequests|/picture][?...]" for GET and "/<request id>" for DELETE.
	public FBResult Query(string query, HttpMethod method)
	{
		if (!LoggedIn)
			return Fail("An active access token must be used to query information about the current user.");
		string path = query ?? string.Empty;
		int scheme = path.IndexOf("://", StringComparison.Ordinal);
		if (scheme >= 0)
		{
			int slash = path.IndexOf('/', scheme + 3);
			path = slash >= 0 ? path.Substring(slash) : string.Empty;
		}
		string args = string.Empty;
		int q = path.IndexOf('?');
		if (q >= 0)
		{
			args = path.Substring(q + 1);
			path = path.Substring(0, q);
		}
		List<string> parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
		if (parts.Count > 0 && parts[0].Length > 1 && parts[0][0] == 'v' && char.IsDigit(parts[0][1]))
			parts.RemoveAt(0);
		if (parts.Count == 0)
			return Fail("Unsupported request: " + query);
		User user = parts[0] == "me" ? Me : Friends.Concat(new[] { Me }).FirstOrDefault(u => u.id == parts[0]);
		Request request = Requests.FirstOrDefault(r => r.id == parts[0]);

		if (method == HttpMethod.DELETE && request != null && parts.Count == 1)
		{
			Requests.Remove(request);
			return Ok(new { success = true });
		}
		if (method != HttpMethod.GET || (user == null && request == null))
			return Fail("Unsupported " + method + " request: " + query);
		if (request != null)
			return Ok(Json(request));
		string edge = parts.Count > 1 ? parts[1] : string.Empty;
		switch (edge)
		{
			case "":
				// Always returns these four fields and adds the friend list when the query string
				// mentions friends anywhere; the Graph returns only the fields named in its fields
				// parameter.
				Dictionary<string, object> profile = new Dictionary<string, object>
				{
					{ "id", user.id }, { "name", user.name }, { "first_name", user.first_name }, { "last_name", user.last_name },
				};
				if (user == Me && args.Contains("friends"))
					profile["friends"] = FriendList();
				return Ok(profile);
			case "friends":
				return Ok(user == Me ? FriendList() : new { data = new object[0] });
			case "apprequests":
				return Ok(new { data = Requests.Where(r => r.to == user).Select(Json).ToArray() });
			case "picture":
				// Always answers with the picture's JSON, which the Graph gives only when
				// redirect=false is asked; otherwise the Graph redirects to the image itself.
				return Ok(new { data = Picture(Number(args, "width"), Number(args, "height")) });
		}
		return Fail("Unsupported request: " + query);
	}

	object FriendList()
	{
		return new { data = Friends.Select(f => new { first_name = f.first_name, id = f.id, picture = new { data = Picture(128, 128) } }).ToArray() };
	}

	object Picture(int width, int height)
	{
		return new { url = PictureUrl, width = width, height = height, is_silhouette = false };
	}

	static int Number(string args, string name)
	{
		foreach (string pair in args.Split('&'))
		{
			string[] kv = pair.Split('=');
			int n;
			if (kv.Length == 2 && kv[0] == name && int.TryParse(kv[1], out n))
				return n;
		}
		return 50;
	}

	static object Json(Request r)
	{
		return new
		{
			id = r.id,
			application = new { name = AppName, id = AppId },
			created_time = r.created_time,
			data = r.data,
			from = new { id = r.from.id, name = r.from.name },
			to = new { id = r.to.id, name = r.to.name },
			message = r.message,
		};
	}

	static FBResult Ok(object body)
	{
		return new FBResult(JsonConvert.SerializeObject(body));
	}

	static FBResult Fail(string error)
	{
		return new FBResult(string.Empty, error);
	}
}
