/*
 * Wraps a native account record holding a token, an id, an email and a birthday, so managed code
 * reads and writes those fields through PlaygroundPINVOKE calls on the stored native pointer. Each
 * public constructor creates the native object and takes ownership of it. Dispose, whether called
 * directly or from the finalizer, deletes that object once and then clears the pointer. Calls that
 * can fail on the native side are followed by a check that rethrows any exception the native code
 * left pending.
 */
namespace Playground {

using System;
using System.Runtime.InteropServices;

public class FacebookAccountInfo : IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper. HandleRef keeps the wrapper reachable while a call
  /// that uses the pointer runs. The pointer is zero after Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose deletes the native object. When false, this wrapper only borrows a pointer
  /// that another owner frees.
  /// </summary>
  protected bool swigCMemOwn;

  internal FacebookAccountInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Each of the overloads below maps to its own native constructor, and the shorter overloads take
  /// fewer fields. The birthday is passed as its wrapper's native pointer. The pending check turns
  /// a failure during native construction into a managed exception.
  /// </summary>
  public FacebookAccountInfo(string token, string firstPartyId, string email, DateTime birthday) : this(PlaygroundPINVOKE.new_FacebookAccountInfo__SWIG_0(token, firstPartyId, email, DateTime.getCPtr(birthday)), true) {
    if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
  }

  public FacebookAccountInfo(string token, string firstPartyId, string email) : this(PlaygroundPINVOKE.new_FacebookAccountInfo__SWIG_1(token, firstPartyId, email), true) {
    if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
  }

  public FacebookAccountInfo(string token, string firstPartyId) : this(PlaygroundPINVOKE.new_FacebookAccountInfo__SWIG_2(token, firstPartyId), true) {
    if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
  }

  public FacebookAccountInfo(string token) : this(PlaygroundPINVOKE.new_FacebookAccountInfo__SWIG_3(token), true) {
    if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unlike the other constructors, this native call is not followed by a pending-exception check.
  /// </summary>
  public FacebookAccountInfo() : this(PlaygroundPINVOKE.new_FacebookAccountInfo__SWIG_4(), true) {
  }

  /// <summary>
  /// Lets a null wrapper be passed to native code as a zero pointer.
  /// </summary>
  internal static HandleRef getCPtr(FacebookAccountInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FacebookAccountInfo() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock keeps concurrent Dispose calls from deleting the same native object twice. Clearing
    // swigCPtr makes later calls do nothing.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PlaygroundPINVOKE.delete_FacebookAccountInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public string token {
    set {
      // The value is written straight into the native field, and nothing is cached on the managed
      // side.
      PlaygroundPINVOKE.FacebookAccountInfo_token_set(swigCPtr, value);
      if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = PlaygroundPINVOKE.FacebookAccountInfo_token_get(swigCPtr);
      if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string firstPartyId {
    set {
      PlaygroundPINVOKE.FacebookAccountInfo_firstPartyId_set(swigCPtr, value);
      if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = PlaygroundPINVOKE.FacebookAccountInfo_firstPartyId_get(swigCPtr);
      if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string email {
    set {
      PlaygroundPINVOKE.FacebookAccountInfo_email_set(swigCPtr, value);
      if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = PlaygroundPINVOKE.FacebookAccountInfo_email_get(swigCPtr);
      if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public DateTime birthday {
    set {
      PlaygroundPINVOKE.FacebookAccountInfo_birthday_set(swigCPtr, DateTime.getCPtr(value));
    } 
    get {
      IntPtr cPtr = PlaygroundPINVOKE.FacebookAccountInfo_birthday_get(swigCPtr);
      // A zero pointer becomes null. Otherwise the result does not own its native object, so it is
      // only valid while this account object is alive and not disposed.
      DateTime ret = (cPtr == IntPtr.Zero) ? null : new DateTime(cPtr, false);
      return ret;
    } 
  }

}

}
