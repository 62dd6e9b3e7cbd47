/*
 * Wraps a native key/value parameter used to build graph request parameter lists. Each wrapper
 * keeps a HandleRef and an ownership flag. The public constructors create a native instance and
 * own it, while the internal constructor adopts an existing pointer with the ownership the caller
 * chooses. The key and value properties read and write the native fields directly and rethrow any
 * pending native exception after each call.
 */
namespace Playground {

using System;
using System.Runtime.InteropServices;

public class FacebookGraphParam : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal FacebookGraphParam(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public FacebookGraphParam() : this(PlaygroundPINVOKE.new_FacebookGraphParam__SWIG_0(), true) {
  }

  /// <summary>
  /// Unlike the parameterless constructor, this one checks for a pending native exception after
  /// construction and throws it.
  /// </summary>
  public FacebookGraphParam(string key, string value) : this(PlaygroundPINVOKE.new_FacebookGraphParam__SWIG_1(key, value), true) {
    if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
  }

  internal static HandleRef getCPtr(FacebookGraphParam obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FacebookGraphParam() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PlaygroundPINVOKE.delete_FacebookGraphParam(swigCPtr);
        }
        // The handle is zeroed even when the wrapper does not own it, so later Dispose calls do
        // nothing and the wrapper no longer refers to native memory.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public string key {
    set {
      PlaygroundPINVOKE.FacebookGraphParam_key_set(swigCPtr, value);
      if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      // Each get goes into native code, and the result is not cached on the managed side.
      string ret = PlaygroundPINVOKE.FacebookGraphParam_key_get(swigCPtr);
      if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string value {
    set {
      PlaygroundPINVOKE.FacebookGraphParam_value_set(swigCPtr, value);
      if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = PlaygroundPINVOKE.FacebookGraphParam_value_get(swigCPtr);
      if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
