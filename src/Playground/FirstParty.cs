/*
 * Exposes a native static entry point for Facebook init, login, token and Graph requests. Each
 * static method forwards its arguments to a matching native function, converting wrappers to
 * native pointers and enums to ints. The facebookWrapperInterface property reads and writes one
 * native slot that holds the wrapper implementation. Instances only manage a native object's
 * lifetime, and none of the operations take an instance.
 */
namespace Playground {

using System;
using System.Runtime.InteropServices;

public class FirstParty : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal FirstParty(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Creates an owned native object, although every other public member is static.
  /// </summary>
  public FirstParty() : this(PlaygroundPINVOKE.new_FirstParty(), true) {
  }

  internal static HandleRef getCPtr(FirstParty obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FirstParty() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PlaygroundPINVOKE.delete_FirstParty(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Only the callback's native pointer is passed. This method does not keep the managed object,
  /// and null is sent as a zero pointer.
  /// </summary>
  public static void BindDataCallback(FirstPartyDataCallbackInterface dataCallbackInterface) {
    PlaygroundPINVOKE.FirstParty_BindDataCallback(FirstPartyDataCallbackInterface.getCPtr(dataCallbackInterface));
  }

  public static void BindFlowCallback(FirstPartyFlowCallbackInterface flowCallbackInterface) {
    PlaygroundPINVOKE.FirstParty_BindFlowCallback(FirstPartyFlowCallbackInterface.getCPtr(flowCallbackInterface));
  }

  /// <summary>
  /// Only InitFacebook and FacebookGraphRequest check for a pending native exception afterwards.
  /// </summary>
  public static void InitFacebook(string facebookApplicationId) {
    PlaygroundPINVOKE.FirstParty_InitFacebook(facebookApplicationId);
    if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void UninitFacebook() {
    PlaygroundPINVOKE.FirstParty_UninitFacebook();
  }

  public static void LoginToFacebook(FirstPartyEnvironment environment, bool signInAnotherUser) {
    // The environment enum is passed as its int value.
    PlaygroundPINVOKE.FirstParty_LoginToFacebook((int)environment, signInAnotherUser);
  }

  public static void GetFacebookToken(bool forceRefresh) {
    PlaygroundPINVOKE.FirstParty_GetFacebookToken(forceRefresh);
  }

  public static void CancelGetFacebookToken() {
    PlaygroundPINVOKE.FirstParty_CancelGetFacebookToken();
  }

  public static void FacebookGraphRequest(string graphPath, FacebookGraphParamVector parameters, FacebookHttpType httpType, StringVector permissionsNeed) {
    PlaygroundPINVOKE.FirstParty_FacebookGraphRequest(graphPath, FacebookGraphParamVector.getCPtr(parameters), (int)httpType, StringVector.getCPtr(permissionsNeed));
    if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The setter stores the wrapper's native pointer, or zero for null. The getter builds a new
  /// non-owning wrapper on each read, so two reads return different objects, and disposing one
  /// never deletes the native implementation. The returned wrapper is a plain
  /// FacebookWrapperInterface built without SwigDirectorConnect, not the subclass instance that was
  /// set.
  /// </summary>
  public static FacebookWrapperInterface facebookWrapperInterface {
    set {
      PlaygroundPINVOKE.FirstParty_facebookWrapperInterface_set(FacebookWrapperInterface.getCPtr(value));
    } 
    get {
      IntPtr cPtr = PlaygroundPINVOKE.FirstParty_facebookWrapperInterface_get();
      FacebookWrapperInterface ret = (cPtr == IntPtr.Zero) ? null : new FacebookWrapperInterface(cPtr, false);
      return ret;
    } 
  }

}

}
