/*
 * Wraps a native client object behind a HandleRef and sends graph requests through
 * PlaygroundPINVOKE, returning a FutureString that owns its native result. Dispose and the
 * finalizer share one path, and that path frees the native object only when this wrapper owns it.
 */
namespace Playground {

using System;
using System.Runtime.InteropServices;

public class FacebookClient : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal FacebookClient(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper becomes a zero handle, so callers may pass null straight through to native
  /// code.
  /// </summary>
  internal static HandleRef getCPtr(FacebookClient obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FacebookClient() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is cleared before the delete, so a repeated Dispose cannot free the same
          // object twice.
          swigCMemOwn = false;
          PlaygroundPINVOKE.delete_FacebookClient(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public FutureString GraphRequest(string graphPath, FacebookGraphParamVector parameters, FacebookHttpType httpType, StringVector permissionsNeed) {
    FutureString ret = new FutureString(PlaygroundPINVOKE.FacebookClient_GraphRequest(swigCPtr, graphPath, FacebookGraphParamVector.getCPtr(parameters), (int)httpType, StringVector.getCPtr(permissionsNeed)), true);
    // A native error is left pending during the call and is rethrown here once the call returns.
    if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
