// Stands in for the game's own web service (cloud save records, redeem codes, tester comments and names) on loopback.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

/// <summary>
/// A small HTTP service on 127.0.0.1 answering the requests APIManager sends (GET, query parameters,
/// JSON replies). Player records are plain files named &lt;social id&gt;.json in the records folder;
/// their content is the payload EncryptedPlayerPrefs.Restore takes. Redeem codes are read from the
/// codes file (a code, then its awards, per line). Level comments and tester names are kept in memory.
/// </summary>
public class ApiServer
{
	readonly string recordsFolder;
	readonly string codesFile;
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<int, List<(string tester, string text)>> comments = new Dictionary<int, List<(string, string)>>();
	readonly Dictionary<string, string> testerNames = new Dictionary<string, string>();

	public int Port { get; }

	/// <summary>The address to set as APIManager.baseURL.</summary>
	public string BaseAddress { get { return "http://127.0.0.1:" + Port + "/"; } }

	/// <summary>Port 0 picks a free port.</summary>
	public ApiServer(int port, string recordsFolder, string codesFile)
	{
		Port = port != 0 ? port : FreePort();
		this.recordsFolder = recordsFolder;
		this.codesFile = codesFile;
		listener.Prefixes.Add(BaseAddress);
	}

	/// <summary>The codes file copied beside this assembly.</summary>
	public static string DefaultCodesFile { get { return Path.Combine(AppContext.BaseDirectory, "codes.txt"); } }

	/// <summary>The sample records folder copied beside this assembly (a record for the editor's social id "0000").</summary>
	public static string SampleRecordsFolder { get { return Path.Combine(AppContext.BaseDirectory, "records"); } }

	public ApiServer Start()
	{
		Directory.CreateDirectory(recordsFolder);
		listener.Start();
		Task.Run(Serve);
		return this;
	}

	public void Stop()
	{
		listener.Close();
	}

	static int FreePort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = await listener.GetContextAsync();
			}
			catch (Exception)
			{
				return;
			}
			object reply;
			int status = 200;
			try
			{
				reply = Answer(context.Request.Url.AbsolutePath.Trim('/'), context.Request.QueryString);
			}
			catch (Exception e)
			{
				status = 500;
				reply = new { error = e.Message };
			}
			if (reply == null)
			{
				status = 404;
				reply = new { error = "unknown request" };
			}
			byte[] body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply));
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	object Answer(string request, System.Collections.Specialized.NameValueCollection query)
	{
		lock (comments)
		{
			switch (request)
			{
				case "hasrecord":
				{
					string path = RecordPath(query["id"]);
					bool has = path != null && File.Exists(path);
					return new { hasrecord = has, lastmodified = has ? File.GetLastWriteTimeUtc(path).ToString("u") : "" };
				}
				case "restore":
				{
					string path = RecordPath(query["id"]);
					bool has = path != null && File.Exists(path);
					return new { success = has, result = has ? File.ReadAllText(path) : null };
				}
				case "redeem":
				{
					List<string> awards = Awards(query["code"]);
					return new { success = awards != null, result = awards ?? new List<string>() };
				}
				case "addcomment":
					Comments(int.Parse(query["level"])).Add((query["tester"], query["text"] ?? ""));
					return CommentsReply(query);
				case "comments":
					return CommentsReply(query);
				case "setname":
					testerNames[query["tester"]] = query["name"] ?? "";
					return new { success = true };
			}
			return null;
		}
	}

	/// <summary>A record file for the social id, or null for an id that is no plain file name.</summary>
	string RecordPath(string id)
	{
		if (string.IsNullOrEmpty(id) || id != Path.GetFileName(id) || id.StartsWith("."))
			return null;
		return Path.Combine(recordsFolder, id + ".json");
	}

	/// <summary>The awards of a code from the codes file (case and outer spaces ignored), else null.</summary>
	List<string> Awards(string code)
	{
		code = (code ?? "").Trim();
		foreach (string line in File.ReadAllLines(codesFile))
		{
			string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length > 1 && !parts[0].StartsWith("#") && string.Equals(parts[0], code, StringComparison.OrdinalIgnoreCase))
				return parts.Skip(1).ToList();
		}
		return null;
	}

	List<(string tester, string text)> Comments(int level)
	{
		if (!comments.TryGetValue(level, out var list))
			comments[level] = list = new List<(string, string)>();
		return list;
	}

	/// <summary>A level's comments as the asking tester sees them: "you" on their own, others by their current name.</summary>
	object CommentsReply(System.Collections.Specialized.NameValueCollection query)
	{
		int level = int.Parse(query["level"]);
		string asker = query["tester"];
		return new
		{
			level,
			comments = Comments(level).Select(c => new
			{
				you = c.tester == asker,
				text = c.text,
				name = testerNames.TryGetValue(c.tester ?? "", out var name) && name != "" ? name : "Tester"
			}).ToList()
		};
	}
}
