// Stands in for the game's online gateway: a loopback HTTP server (127.0.0.1 only) that keeps in memory what the web clients send (profile entities, notifications, sessions) and answers which applications a profile owns.
namespace Playground {
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

/// <summary>Started on demand by GetGatewayResourcesUrl. Its data is readable from tests once a client call has returned.</summary>
public static class Gateway {
  public class Request { public string Method, Path, Query, Body; public Dictionary<string, string> Headers; public int Status; }
  public class Notification { public string Id, ProfileId, SenderProfileId, Type; public JsonObject Body; }

  internal static readonly object Gate = new object();
  static HttpListener listener;
  static Dictionary<string, List<string>> owned;
  static readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();

  /// <summary>Port in use (env PLAYGROUND_GATEWAY_PORT, else a free one picked at Start); 0 while stopped.</summary>
  public static int Port { get; private set; }
  public static string BaseUrl => "http://127.0.0.1:" + Port;
  /// <summary>Profile entities by entityId: the posted fields plus entityId, profileId and revision.</summary>
  public static readonly Dictionary<string, JsonObject> Entities = new Dictionary<string, JsonObject>();
  public static readonly List<Notification> Notifications = new List<Notification>();
  /// <summary>Every request received, in order.</summary>
  public static readonly List<Request> Requests = new List<Request>();
  /// <summary>Bodies PUT or POSTed to any other path, by path.</summary>
  public static readonly Dictionary<string, string> Documents = new Dictionary<string, string>();
  /// <summary>Application ids a profile owns, by profile id or name; loaded from owned-applications.json beside the binary (or env PLAYGROUND_OWNED_APPLICATIONS).</summary>
  public static Dictionary<string, List<string>> OwnedApplications { get { lock (Gate) return owned ??= LoadOwned(); } }

  static readonly Dictionary<string, string> templates = new Dictionary<string, string> {
    ["profiles/applications"] = "/v{version}/profiles/applications",
    ["authentication/sessions"] = "/v{version}/profiles/sessions",
    ["profiles/entities"] = "/v{version}/profiles/{profileId}/entities",
    ["profiles/entity"] = "/v{version}/profiles/entities/{entityId}",
    ["profiles/notifications"] = "/v{version}/profiles/{profileId}/notifications",
  };
  internal static string PathOf(string name, uint version) {
    return (templates.TryGetValue(name ?? "", out var t) ? t : "/v{version}/" + name).Replace("{version}", version.ToString());
  }
  internal static string AvatarUrl(string profileId) { OnDemand(); return BaseUrl + "/v1/profiles/" + profileId + "/avatar"; }

  static bool stopped;
  /// <summary>The SDK's on-demand start: does nothing after Stop, so the URLs then point at port 0, where nothing answers.</summary>
  internal static void OnDemand() { lock (Gate) if (!stopped) Start(); }

  public static void Start() {
    lock (Gate) {
      stopped = false;
      if (listener != null) return;
      int.TryParse(Environment.GetEnvironmentVariable("PLAYGROUND_GATEWAY_PORT"), out int port);
      if (port == 0) { var t = new TcpListener(IPAddress.Loopback, 0); t.Start(); port = ((IPEndPoint)t.LocalEndpoint).Port; t.Stop(); }
      var l = new HttpListener();
      l.Prefixes.Add("http://127.0.0.1:" + port + "/");
      l.Start();
      listener = l; Port = port;
      new Thread(() => Serve(l)) { IsBackground = true, Name = "gateway" }.Start();
    }
  }

  /// <summary>Stops the server; it stays unreachable until Start is called again.</summary>
  public static void Stop() { lock (Gate) { stopped = true; listener?.Close(); listener = null; Port = 0; } }

  /// <summary>Forgets sessions and everything received; the server keeps running.</summary>
  public static void Reset() { lock (Gate) { sessions.Clear(); Entities.Clear(); Notifications.Clear(); Requests.Clear(); Documents.Clear(); owned = null; } }

  public static bool HasSession(string sessionId) { lock (Gate) return sessionId != null && sessions.ContainsKey(sessionId); }
  internal static void Open(Session s) { lock (Gate) sessions[s.Id] = s; }
  internal static void Close(string sessionId) { lock (Gate) sessions.Remove(sessionId); }

  static Dictionary<string, List<string>> LoadOwned() {
    var d = new Dictionary<string, List<string>>();
    var path = Environment.GetEnvironmentVariable("PLAYGROUND_OWNED_APPLICATIONS");
    if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "owned-applications.json");
    if (File.Exists(path))
      foreach (var kv in JsonNode.Parse(File.ReadAllText(path)).AsObject())
        if (kv.Value is JsonArray apps) d[kv.Key] = apps.Select(a => a.GetValue<string>()).ToList();
    return d;
  }

  static void Serve(HttpListener l) {
    while (true) {
      HttpListenerContext c;
      try { c = l.GetContext(); } catch { return; }
      try { Handle(c); } catch { try { c.Response.Abort(); } catch { } }
    }
  }

  static void Handle(HttpListenerContext c) {
    var q = c.Request;
    var r = new Request { Method = q.HttpMethod, Path = q.Url.AbsolutePath, Query = q.Url.Query,
      Body = new StreamReader(q.InputStream, Encoding.UTF8).ReadToEnd(),
      Headers = q.Headers.AllKeys.ToDictionary(k => k, k => q.Headers[k], StringComparer.OrdinalIgnoreCase) };
    string reply;
    lock (Gate) {
      try { (r.Status, reply) = Route(r); } catch (Exception e) when (e is System.Text.Json.JsonException || e is InvalidOperationException) { (r.Status, reply) = (400, Error("bad request body")); }
      Requests.Add(r);
    }
    var bytes = Encoding.UTF8.GetBytes(reply);
    c.Response.StatusCode = r.Status;
    c.Response.ContentType = "application/json";
    c.Response.ContentLength64 = bytes.Length;
    c.Response.OutputStream.Write(bytes, 0, bytes.Length);
    c.Response.Close();
  }

  static readonly System.Text.Json.JsonSerializerOptions Json = new System.Text.Json.JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
  static string Error(string message) { return new JsonObject { ["message"] = message }.ToJsonString(Json); }

  /// <summary>The session named by the request's headers: one header carries its id, Authorization carries "t=ticket".</summary>
  static Session Caller(Dictionary<string, string> h) {
    h.TryGetValue("Authorization", out var auth);
    int i = auth?.IndexOf("t=", StringComparison.OrdinalIgnoreCase) ?? -1;
    if (i < 0) return null;
    var ticket = auth.Substring(i + 2).Trim();
    foreach (var v in h.Values)
      if (v != null && sessions.TryGetValue(v, out var s) && s.Ticket == ticket && !s.Expired) return s;
    return null;
  }

  static (int, string) Route(Request r) {
    var s = Caller(r.Headers);
    if (s == null) return (401, Error("no valid session"));
    var seg = r.Path.Trim('/').Split('/');
    bool profiles = seg.Length >= 3 && seg[1] == "profiles";
    if (profiles && seg.Length == 3 && seg[2] == "applications" && r.Method == "GET") {
      var apps = OwnedApplications.TryGetValue(s.ProfileId, out var l) || OwnedApplications.TryGetValue(s.Name, out l) ? l : new List<string>();
      return (200, new JsonObject { ["applications"] = new JsonArray(apps.Select(a => (JsonNode)new JsonObject { ["applicationId"] = a, ["profileId"] = s.ProfileId }).ToArray()) }.ToJsonString(Json));
    }
    if (profiles && seg.Length == 3 && seg[2] == "sessions" && r.Method == "DELETE") { sessions.Remove(s.Id); return (200, "{}"); }
    if (profiles && seg.Length == 4 && seg[2] == "entities") return Entity(r, s, seg[3]);
    if (profiles && seg.Length == 4 && seg[3] == "entities") {
      if (seg[2] != s.ProfileId) return (403, Error("not your profile"));
      if (r.Method == "GET") {
        var filter = HttpUtility.ParseQueryString(r.Query ?? "");
        var found = Entities.Values.Where(e => e["profileId"]?.ToString() == s.ProfileId && filter.AllKeys.All(k => k == null || e[k]?.ToString() == filter[k]));
        return (200, new JsonObject { ["entities"] = new JsonArray(found.Select(e => e.DeepClone()).ToArray()) }.ToJsonString(Json));
      }
      if (r.Method == "POST") {
        var e = JsonNode.Parse(r.Body).AsObject();
        var id = System.Guid.NewGuid().ToString();
        e["entityId"] = id; e["profileId"] = s.ProfileId; e["revision"] = 1;
        Entities[id] = e;
        return (201, e.ToJsonString(Json));
      }
    }
    if (profiles && seg.Length == 4 && seg[3] == "notifications" && r.Method == "POST") {
      var body = JsonNode.Parse(r.Body).AsObject();
      var n = new Notification { Id = System.Guid.NewGuid().ToString(), ProfileId = seg[2], SenderProfileId = s.ProfileId, Type = body["notificationType"]?.ToString(), Body = body };
      Notifications.Add(n);
      return (201, new JsonObject { ["notificationId"] = n.Id }.ToJsonString(Json));
    }
    switch (r.Method) {
      case "GET": return Documents.TryGetValue(r.Path, out var doc) ? (200, doc) : (404, Error("not found"));
      case "PUT": case "POST": Documents[r.Path] = r.Body; return (200, r.Body == "" ? "{}" : r.Body);
      case "DELETE": return Documents.Remove(r.Path) ? (200, "{}") : (404, Error("not found"));
    }
    return (405, Error("method not allowed"));
  }

  static (int, string) Entity(Request r, Session s, string id) {
    if (!Entities.TryGetValue(id, out var e)) return (404, Error("no such entity"));
    if (e["profileId"]?.ToString() != s.ProfileId) return (403, Error("not your entity"));
    switch (r.Method) {
      case "GET": return (200, e.ToJsonString(Json));
      case "DELETE": Entities.Remove(id); return (200, "{}");
      case "PUT":
        var body = JsonNode.Parse(r.Body).AsObject();
        int revision = e["revision"].GetValue<int>();
        if (body["revision"] != null && body["revision"].GetValue<double>() != revision) return (409, Error("revision mismatch"));
        body["entityId"] = id; body["profileId"] = s.ProfileId; body["revision"] = revision + 1;
        Entities[id] = body;
        return (200, body.ToJsonString(Json));
    }
    return (405, Error("method not allowed"));
  }
}

}
