/*
 * Wraps a native set of feature switches that are turned on or off and queried by FeatureSwitchId,
 * which is cast to int for each native call. A FeatureSwitch made with the public constructor owns
 * its native object, and Dispose or the finalizer frees that object once.
 */
namespace Playground {

using System;
using System.Runtime.InteropServices;

public class FeatureSwitch : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal FeatureSwitch(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public FeatureSwitch() : this(PlaygroundPINVOKE.new_FeatureSwitch(), true) {
  }

  internal static HandleRef getCPtr(FeatureSwitch obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FeatureSwitch() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PlaygroundPINVOKE.delete_FeatureSwitch(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Sets the switch to enableState explicitly. The one-argument overload calls a separate native
  /// entry point, and neither call checks for a pending exception afterwards.
  /// </summary>
  public void Enable(FeatureSwitchId feature, bool enableState) {
    PlaygroundPINVOKE.FeatureSwitch_Enable__SWIG_0(swigCPtr, (int)feature, enableState);
  }

  public void Enable(FeatureSwitchId feature) {
    PlaygroundPINVOKE.FeatureSwitch_Enable__SWIG_1(swigCPtr, (int)feature);
  }

  /// <summary>
  /// The state is read from the native object on every call rather than held here.
  /// </summary>
  public bool IsEnabled(FeatureSwitchId switchID) {
    bool ret = PlaygroundPINVOKE.FeatureSwitch_IsEnabled(swigCPtr, (int)switchID);
    return ret;
  }
}

}
