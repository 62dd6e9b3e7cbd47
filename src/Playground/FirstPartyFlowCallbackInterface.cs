/*
 * Wraps a native flow-callback object with the same ownership rules: Dispose deletes it only when
 * owned and then zeroes the handle. Its three notifications pass only the handle and, unlike the
 * data callbacks, check no pending exception afterward.
 */
namespace Playground {
using System;
using System.Runtime.InteropServices;

public class FirstPartyFlowCallbackInterface : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose frees the native object. It is set false before deletion.
  /// </summary>
  protected bool swigCMemOwn;

  internal FirstPartyFlowCallbackInterface(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FirstPartyFlowCallbackInterface obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FirstPartyFlowCallbackInterface() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock keeps the finalizer's Dispose from racing an explicit one.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PlaygroundPINVOKE.delete_FirstPartyFlowCallbackInterface(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual void OnFirstPartyProcessing() {
    PlaygroundPINVOKE.FirstPartyFlowCallbackInterface_OnFirstPartyProcessing(swigCPtr);
  }

  public virtual void OnFirstPartyIdle() {
    PlaygroundPINVOKE.FirstPartyFlowCallbackInterface_OnFirstPartyIdle(swigCPtr);
  }

  public virtual void UpdateFromPresentation() {
    PlaygroundPINVOKE.FirstPartyFlowCallbackInterface_UpdateFromPresentation(swigCPtr);
  }

}

}
