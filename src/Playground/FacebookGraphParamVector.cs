/*
 * Wraps a native vector of graph parameters and extends StdVectorFacebookGraphParam. The wrapper
 * keeps its own handle to the derived type. The base receives the pointer after it is converted by
 * FacebookGraphParamVector_SWIGUpcast, so each level holds a handle of its own.
 */
namespace Playground {

using System;
using System.Runtime.InteropServices;

public class FacebookGraphParamVector : StdVectorFacebookGraphParam {
  private HandleRef swigCPtr;

  internal FacebookGraphParamVector(IntPtr cPtr, bool cMemoryOwn) : base(PlaygroundPINVOKE.FacebookGraphParamVector_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public FacebookGraphParamVector() : this(PlaygroundPINVOKE.new_FacebookGraphParamVector__SWIG_0(), true) {
  }

  public FacebookGraphParamVector(int iSize) : this(PlaygroundPINVOKE.new_FacebookGraphParamVector__SWIG_1(iSize), true) {
  }

  internal static HandleRef getCPtr(FacebookGraphParamVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FacebookGraphParamVector() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // swigCMemOwn is inherited from the base and is cleared before the native delete, and
        // base.Dispose runs last, still inside the lock.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PlaygroundPINVOKE.delete_FacebookGraphParamVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
}

}
