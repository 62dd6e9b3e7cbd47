/*
 * Wraps a native callback object behind a handle. It forwards login, token and graph-request
 * outcomes through PlaygroundPINVOKE and rethrows any exception the native side left pending after
 * each call. Dispose, whether called directly or from the finalizer, releases the native object
 * only when this wrapper owns it.
 */
namespace Playground {
using System;
using System.Runtime.InteropServices;

public class FirstPartyDataCallbackInterface : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose deletes the native object. It is cleared before the delete so the object is
  /// released at most once.
  /// </summary>
  protected bool swigCMemOwn;

  internal FirstPartyDataCallbackInterface(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FirstPartyDataCallbackInterface obj) {
    // A null wrapper maps to a zero handle, so the native side receives a null pointer instead of
    // a dereference failing here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FirstPartyDataCallbackInterface() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock serializes an explicit Dispose with the finalizer's call, so the ownership check
    // and reset cannot interleave.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PlaygroundPINVOKE.delete_FirstPartyDataCallbackInterface(swigCPtr);
        }
        // The handle is zeroed even when not owned, so a repeated Dispose skips both branches.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Finalization is suppressed after cleanup so the finalizer does not run Dispose again.
      GC.SuppressFinalize(this);
    }
  }

  public virtual void OnLoginToFacebookSucceeded(FacebookAccountInfo accountInfo) {
    PlaygroundPINVOKE.FirstPartyDataCallbackInterface_OnLoginToFacebookSucceeded(swigCPtr, FacebookAccountInfo.getCPtr(accountInfo));
    // A native call can record an exception instead of throwing across the boundary. It is checked
    // after the call returns and rethrown on the managed side.
    if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void OnLoginToFacebookFailed(ErrorDetails error) {
    PlaygroundPINVOKE.FirstPartyDataCallbackInterface_OnLoginToFacebookFailed(swigCPtr, ErrorDetails.getCPtr(error));
    if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void OnGetFacebookTokenSucceeded(string token) {
    PlaygroundPINVOKE.FirstPartyDataCallbackInterface_OnGetFacebookTokenSucceeded(swigCPtr, token);
    if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void OnGetFacebookTokenFailed(ErrorDetails error) {
    PlaygroundPINVOKE.FirstPartyDataCallbackInterface_OnGetFacebookTokenFailed(swigCPtr, ErrorDetails.getCPtr(error));
    if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void OnFacebookGraphRequestSucceeded(string response) {
    PlaygroundPINVOKE.FirstPartyDataCallbackInterface_OnFacebookGraphRequestSucceeded(swigCPtr, response);
    if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void OnFacebookGraphRequestFailed(ErrorDetails error) {
    PlaygroundPINVOKE.FirstPartyDataCallbackInterface_OnFacebookGraphRequestFailed(swigCPtr, ErrorDetails.getCPtr(error));
    if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
