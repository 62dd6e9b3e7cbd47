// Stands in for the vendor sign-in SDK that src/Playground wraps: the facade, its clients, futures and the values they hand out, over an in-memory sign-in of one local profile.
namespace Playground {
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

/// <summary>The stand-in's sign-in state. There is one SDK a process, whatever pointer a Facade is made from.</summary>
public static class SignIn {
  static string name;
  /// <summary>Name of the local profile the authentication flow signs in: set here, else env PLAYGROUND_PROFILE_NAME, else "Player".</summary>
  public static string ProfileName {
    get { var env = Environment.GetEnvironmentVariable("PLAYGROUND_PROFILE_NAME"); return name ?? (string.IsNullOrEmpty(env) ? "Player" : env); }
    set { name = value; }
  }
  public static bool IsSignedIn => session != null;
  public static string ProfileId => session?.ProfileId;
  /// <summary>Session lifetime in milliseconds of Facade.Update time.</summary>
  public static long SessionLifetimeMs = 2L * 3600 * 1000;
  internal static Session session;
  internal static long Clock;
  internal static bool flowOpen;
  internal static readonly List<EventHandlerInterface> handlers = new List<EventHandlerInterface>();
  static List<Action> due = new List<Action>();
  static readonly List<Exception> errors = new List<Exception>();

  /// <summary>Signs out, forgets handlers, pending work and the gateway's data.</summary>
  public static void Reset() {
    session = null; flowOpen = false; Clock = 0; name = null; handlers.Clear(); due.Clear(); errors.Clear();
    Gateway.Reset();
  }

  internal static void Later(Action a) { due.Add(a); }

  /// <summary>A future whose work runs on the next Facade.Update.</summary>
  internal static Job Job(Func<object> work) {
    var j = new Job();
    Later(() => { try { j.Ok(work()); } catch (Failure f) { j.Fail(f.Code, f.Message); } });
    return j;
  }

  internal static void Update(ulong ms) {
    Clock += (long)ms;
    var now = due; due = new List<Action>();
    foreach (var a in now) Try(a);
    if (errors.Count == 0) return;
    var e = errors[0]; errors.Clear();
    ExceptionDispatchInfo.Capture(e).Throw();
  }

  internal static void Raise(Action<EventHandlerInterface> e) { foreach (var h in handlers.ToArray()) Try(() => e(h)); }
  static void Try(Action a) { try { a(); } catch (Exception x) { errors.Add(x); } }

  internal static Session Open(string profile) {
    var s = new Session { Id = System.Guid.NewGuid().ToString(), Ticket = Convert.ToBase64String(RandomNumberGenerator.GetBytes(24)),
      ProfileId = new System.Guid(MD5.HashData(Encoding.UTF8.GetBytes(profile.ToLowerInvariant()))).ToString(), Name = profile, ExpiresAt = Clock + SessionLifetimeMs };
    Gateway.Open(s);
    return s;
  }

  internal static Session Need() { return session ?? throw new Failure(1, "not authenticated"); }
}

internal class Session {
  internal string Id, Ticket, ProfileId, Name;
  internal long ExpiresAt;
  internal bool Expired => SignIn.Clock >= ExpiresAt;
}

internal class Failure : Exception { internal readonly int Code; internal Failure(int code, string message) : base(message) { Code = code; } }

internal class Job {
  internal int State; // 0 processing, 1 succeeded, 2 failed
  internal object Result;
  internal ErrorDetails Error;
  internal void Ok(object r) { Result = r; State = 1; }
  internal void Fail(int code, string description) { Error = new ErrorDetails { code = code, description = description }; State = 2; }
}

public static class PlaygroundSetup {
  internal static bool needInitializeServices = true, workWithMsdk;
  internal static IntPtr servicesFacade;
  public static void SetNeedInitializeUbiservices(bool need) { needInitializeServices = need; }
  public static void SetWorkWithMsdk(bool work) { workWithMsdk = work; }
  public static void BindUbiservicesFacadeFromAddress(IntPtr address) { servicesFacade = address; }
}

public class Facade {
  public Facade(IntPtr cPtr, bool cMemoryOwn) { }
  /// <summary>Advances the SDK by deltaMs: finishes the work started since the last Update and raises its events.</summary>
  public void Update(ulong deltaMs) { SignIn.Update(deltaMs); }
  public EventsClient GetEventsClient() { return new EventsClient(); }
  public AuthenticationClient GetAuthenticationClient() { return new AuthenticationClient(); }
  public ConfigurationClient GetConfigurationClient() { return new ConfigurationClient(); }
  public ProfileClient GetProfileClient() { return new ProfileClient(); }
  public FlowsClient GetFlowsClient() { return new FlowsClient(); }
}

public class EventsClient {
  public void RegisterEventCallback(EventHandlerInterface handler) { if (handler != null && !SignIn.handlers.Contains(handler)) SignIn.handlers.Add(handler); }
  public void UnregisterEventCallback(EventHandlerInterface handler) { SignIn.handlers.Remove(handler); }
}

public class AuthenticationClient {
  public bool IsAuthenticated() { return SignIn.session != null; }
  public bool IsSessionValid() { var s = SignIn.session; return s != null && !s.Expired && Gateway.HasSession(s.Id); }
  public SessionInfo GetSessionInfo() { return new SessionInfo(SignIn.session); }
  public FutureVoid Logout() {
    return new FutureVoid(SignIn.Job(() => { Gateway.Close(SignIn.Need().Id); SignIn.session = null; return null; }));
  }
  public FutureVoid RefreshSession() {
    return new FutureVoid(SignIn.Job(() => { var s = SignIn.Need(); Gateway.Close(s.Id); SignIn.session = SignIn.Open(s.Name); return null; }));
  }
}

public class ConfigurationClient {
  public FutureVoid FetchConfig() { return new FutureVoid(SignIn.Job(() => { Gateway.OnDemand(); return null; })); }
  /// <summary>The loopback gateway's URL of a resource, with {profileId}/{entityId} placeholders where the resource has them.</summary>
  public string GetGatewayResourcesUrl(string name, uint version) { Gateway.OnDemand(); return Gateway.BaseUrl + Gateway.PathOf(name, version); }
}

public class ProfileClient {
  public FutureUplayProfile GetUserProfile(Guid profileId, uint fields) {
    return new FutureUplayProfile(SignIn.Job(() => {
      var s = SignIn.Need();
      if (profileId != null && profileId.IsValid() && profileId.GetString() != s.ProfileId) throw new Failure(2, "profile not found");
      return new UplayProfile { avatarUrl = Gateway.AvatarUrl(s.ProfileId), usProfile = new UsProfile { nameOnPlatform = s.Name, profileId = new Guid(s.ProfileId) } };
    }));
  }
  public string GetAvatarUrl() { return SignIn.session == null ? "" : Gateway.AvatarUrl(SignIn.session.ProfileId); }
}

public class FlowsClient {
  /// <summary>Opens the flow; on the next Facade.Update the local profile is signed in (unless already), then OnAuthenticationSucceeded and OnFlowClosed are raised.</summary>
  public void LaunchAuthenticationFlow() {
    if (SignIn.flowOpen) return;
    SignIn.flowOpen = true;
    SignIn.Later(() => {
      SignIn.flowOpen = false;
      if (SignIn.session == null) {
        SignIn.session = SignIn.Open(SignIn.ProfileName);
        SignIn.Raise(h => h.OnAuthenticationSucceeded(new Credentials(CredentialsType.kEmailPassword, true)));
      }
      SignIn.Raise(h => h.OnFlowClosed(Flows.kAuthenticationFlow));
    });
  }
}

public enum Flows { kAuthenticationFlow }
public enum CredentialsType { kNone, kEmailPassword, kFacebook }

public class Credentials {
  readonly CredentialsType type; readonly bool valid;
  internal Credentials(CredentialsType type, bool valid) { this.type = type; this.valid = valid; }
  public CredentialsType GetCredentialsType() { return type; }
  public bool AreValid() { return valid; }
}

public class EventHandlerInterface {
  public virtual void OnAuthenticationSucceeded(Credentials credentials) { }
  public virtual void OnFlowClosed(Flows flow) { }
  public virtual void OnTOSReacceptanceNeeded() { }
}

public class SessionInfo {
  readonly Session s;
  internal SessionInfo(Session s) { this.s = s; }
  public Guid GetUserId() { return new Guid(s?.ProfileId); }
  public string GetTicket() { return s?.Ticket ?? ""; }
  public string GetSessionId() { return s?.Id ?? ""; }
  public bool IsExpired() { return s == null || s.Expired; }
}

public class Guid {
  readonly System.Guid g;
  public Guid() { }
  internal Guid(string s) { System.Guid.TryParse(s, out g); }
  public string GetString() { return g.ToString(); }
  internal bool IsValid() { return g != System.Guid.Empty; }
}

public class UsProfile { public string nameOnPlatform; public Guid profileId; }
public class UplayProfile { public string avatarUrl; public UsProfile usProfile; }

public class ErrorDetails {
  public int code;
  public string description = "";
  IntPtr ptr;
  public static HandleRef getCPtr(ErrorDetails obj) { return obj == null ? new HandleRef(null, IntPtr.Zero) : H.Ref(obj, ref obj.ptr); }
}

public abstract class FutureBase {
  internal readonly Job job;
  internal FutureBase(Job job) { this.job = job; }
  public bool IsProcessing() { return job.State == 0; }
  public bool HasSucceeded() { return job.State == 1; }
  public bool HasFailed() { return job.State == 2; }
  public ErrorDetails GetError() { return job.Error ?? new ErrorDetails(); }
}
public class FutureVoid : FutureBase { internal FutureVoid(Job job) : base(job) { } }
public class FutureUplayProfile : FutureBase {
  internal FutureUplayProfile(Job job) : base(job) { }
  public UplayProfile GetResult() { return job.Result as UplayProfile; }
}
public class FutureString : FutureBase {
  public FutureString(IntPtr cPtr, bool cMemoryOwn) : base(H.Get<Job>(cPtr) ?? new Job()) { }
  public string GetResult() { return job.Result as string; }
}

public class Color {
  public byte a, r, g, b;
  public Color(byte a, byte r, byte g, byte b) { this.a = a; this.r = r; this.g = g; this.b = b; }
}

public class SkinConfig {
  Color highlight;
  IntPtr ptr;
  public void SetHighlightColor(Color color) { highlight = color; }
  public Color GetHighlightColor() { return highlight; }
  public static HandleRef getCPtr(SkinConfig obj) { return obj == null ? new HandleRef(null, IntPtr.Zero) : H.Ref(obj, ref obj.ptr); }
}

}
