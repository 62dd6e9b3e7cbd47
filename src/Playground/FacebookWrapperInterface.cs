/*
 * Lets a managed subclass implement a native Facebook wrapper interface. Calling a public method
 * from C# forwards the call to the native object, and native code calling the interface is routed
 * back into overridden C# methods. The public constructor creates the native object.
 * SwigDirectorConnect then uses reflection to find which of the eight virtual methods the runtime
 * type overrides, builds a delegate for each override, and registers them with a GCHandle to this
 * object. Each static SwigDirector callback turns that handle back into the instance and calls the
 * virtual method. Pointer arguments are wrapped without taking ownership.
 */
namespace Playground {

using System;
using System.Runtime.InteropServices;

public class FacebookWrapperInterface : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing pointer without calling SwigDirectorConnect, so no overrides are registered
  /// for wrappers built this way.
  /// </summary>
  internal FacebookWrapperInterface(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// SwigDirectorConnect has to run after the native object exists, because it passes swigCPtr to
  /// the connect call.
  /// </summary>
  public FacebookWrapperInterface() : this(PlaygroundPINVOKE.new_FacebookWrapperInterface(), true) {
    SwigDirectorConnect();
  }

  /// <summary>
  /// GCHandle.Alloc makes a normal handle that keeps obj from being collected. Its IntPtr form is
  /// what native code stores and passes back as ptr in each callback.
  /// </summary>
  internal static IntPtr ObjToIntPtr(FacebookWrapperInterface obj) {
    System.Runtime.InteropServices.GCHandle gch = System.Runtime.InteropServices.GCHandle.Alloc(obj);
    return GCHandle.ToIntPtr(gch);
  }

  /// <summary>
  /// Reverses ObjToIntPtr. The handle is not freed here, so the same pointer serves every callback.
  /// The as cast yields null if the target is not this type.
  /// </summary>
  internal static FacebookWrapperInterface IntPtrToObj(IntPtr ptr) {
    GCHandle gch = GCHandle.FromIntPtr(ptr);
    return gch.Target as FacebookWrapperInterface;
  }

  internal static HandleRef getCPtr(FacebookWrapperInterface obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FacebookWrapperInterface() {
    Dispose();
  }

  /// <summary>
  /// Follows the same pattern as the other wrappers: delete the native object once if it is owned,
  /// clear the pointer, and skip the finalizer.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PlaygroundPINVOKE.delete_FacebookWrapperInterface(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Each public virtual method gives the default behaviour of calling the native implementation
  /// directly. A subclass override of it is what SwigDirectorConnect detects and registers.
  /// </summary>
  public
 virtual void Init(string facebookApplicationId) {
    PlaygroundPINVOKE.FacebookWrapperInterface_Init(swigCPtr, facebookApplicationId);
    if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Of these methods, only Init and GraphRequest are followed by a pending-exception check.
  /// </summary>
  public
  virtual void Uninit() {
    PlaygroundPINVOKE.FacebookWrapperInterface_Uninit(swigCPtr);
  }

  public
 virtual void BindDataCallback(FirstPartyDataCallbackInterface dataCallbackInterface) {
    // Only the callback's native pointer crosses over. A null callback becomes a zero pointer
    // through getCPtr.
    PlaygroundPINVOKE.FacebookWrapperInterface_BindDataCallback(swigCPtr, FirstPartyDataCallbackInterface.getCPtr(dataCallbackInterface));
  }

  public
 virtual void BindFlowCallback(FirstPartyFlowCallbackInterface flowCallbackInterface) {
    PlaygroundPINVOKE.FacebookWrapperInterface_BindFlowCallback(swigCPtr, FirstPartyFlowCallbackInterface.getCPtr(flowCallbackInterface));
  }

  public
  virtual void Login(FirstPartyEnvironment environment, bool signInAnotherUser) {
    // The enum crosses the boundary as its int value.
    PlaygroundPINVOKE.FacebookWrapperInterface_Login(swigCPtr, (int)environment, signInAnotherUser);
  }

  public
  virtual void GetToken(bool forceRefresh) {
    PlaygroundPINVOKE.FacebookWrapperInterface_GetToken(swigCPtr, forceRefresh);
  }

  public
  virtual void CancelGetToken() {
    PlaygroundPINVOKE.FacebookWrapperInterface_CancelGetToken(swigCPtr);
  }

  public
 virtual void GraphRequest(string graphPath, FacebookGraphParamVector parameters, FacebookHttpType httpType, StringVector permissionsNeed) {
    PlaygroundPINVOKE.FacebookWrapperInterface_GraphRequest(swigCPtr, graphPath, FacebookGraphParamVector.getCPtr(parameters), (int)httpType, StringVector.getCPtr(permissionsNeed));
    if (PlaygroundPINVOKE.SWIGPendingException.Pending) throw PlaygroundPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each delegate is stored in a field rather than a local, so it stays reachable while native
  /// code holds its function pointer. Methods that are not overridden leave their delegate null in
  /// the connect call.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("Init", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateFacebookWrapperInterface_0(SwigDirectorInit);
    if (SwigDerivedClassHasMethod("Uninit", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateFacebookWrapperInterface_1(SwigDirectorUninit);
    if (SwigDerivedClassHasMethod("BindDataCallback", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateFacebookWrapperInterface_2(SwigDirectorBindDataCallback);
    if (SwigDerivedClassHasMethod("BindFlowCallback", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateFacebookWrapperInterface_3(SwigDirectorBindFlowCallback);
    if (SwigDerivedClassHasMethod("Login", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateFacebookWrapperInterface_4(SwigDirectorLogin);
    if (SwigDerivedClassHasMethod("GetToken", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateFacebookWrapperInterface_5(SwigDirectorGetToken);
    if (SwigDerivedClassHasMethod("CancelGetToken", swigMethodTypes6))
      swigDelegate6 = new SwigDelegateFacebookWrapperInterface_6(SwigDirectorCancelGetToken);
    if (SwigDerivedClassHasMethod("GraphRequest", swigMethodTypes7))
      swigDelegate7 = new SwigDelegateFacebookWrapperInterface_7(SwigDirectorGraphRequest);
    PlaygroundPINVOKE.FacebookWrapperInterface_director_connect(swigCPtr, ObjToIntPtr(this), swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7);
  }

  /// <summary>
  /// GetMethod with the exact parameter types returns the most-derived declaration on the runtime
  /// type. For a subclass that overrides Login, DeclaringType is that subclass, so the result is
  /// true. For Uninit left alone, DeclaringType is FacebookWrapperInterface, and IsSubclassOf
  /// returns false because a type is not its own subclass.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(FacebookWrapperInterface));
    return hasDerivedMethod;
  }

  /// <summary>
  /// These parameter types pick the exact overload during reflection. They must match the public
  /// method signatures, with enums given as their enum types rather than int.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] { typeof(string) };
  public delegate void SwigDelegateFacebookWrapperInterface_0(IntPtr ptr, string facebookApplicationId);
  /// <summary>
  /// MonoPInvokeCallback marks these static methods as reverse P/Invoke entry points, which
  /// ahead-of-time compiled Mono targets such as iOS require. Because the callbacks are static, ptr
  /// carries the instance.
  /// </summary>
  [global::MonoTouch.MonoPInvokeCallbackAttribute(typeof(SwigDelegateFacebookWrapperInterface_0))]
  private static void SwigDirectorInit(IntPtr ptr, string facebookApplicationId) {
    FacebookWrapperInterface.IntPtrToObj(ptr).Init(facebookApplicationId);
  }

  private static Type[] swigMethodTypes1 = new Type[] {  };
  public delegate void SwigDelegateFacebookWrapperInterface_1(IntPtr ptr);
  [global::MonoTouch.MonoPInvokeCallbackAttribute(typeof(SwigDelegateFacebookWrapperInterface_1))]
  private static void SwigDirectorUninit(IntPtr ptr) {
    FacebookWrapperInterface.IntPtrToObj(ptr).Uninit();
  }

  private static Type[] swigMethodTypes2 = new Type[] { typeof(FirstPartyDataCallbackInterface) };
  public delegate void SwigDelegateFacebookWrapperInterface_2(IntPtr ptr, IntPtr dataCallbackInterface);
  [global::MonoTouch.MonoPInvokeCallbackAttribute(typeof(SwigDelegateFacebookWrapperInterface_2))]
  private static void SwigDirectorBindDataCallback(IntPtr ptr, IntPtr dataCallbackInterface) {
    // A zero pointer becomes null. Otherwise the wrapper is built with cMemoryOwn false, so
    // disposing it never deletes the native callback.
    FacebookWrapperInterface.IntPtrToObj(ptr).BindDataCallback((dataCallbackInterface == IntPtr.Zero) ? null : new FirstPartyDataCallbackInterface(dataCallbackInterface, false));
  }

  private static Type[] swigMethodTypes3 = new Type[] { typeof(FirstPartyFlowCallbackInterface) };
  public delegate void SwigDelegateFacebookWrapperInterface_3(IntPtr ptr, IntPtr flowCallbackInterface);
  [global::MonoTouch.MonoPInvokeCallbackAttribute(typeof(SwigDelegateFacebookWrapperInterface_3))]
  private static void SwigDirectorBindFlowCallback(IntPtr ptr, IntPtr flowCallbackInterface) {
    FacebookWrapperInterface.IntPtrToObj(ptr).BindFlowCallback((flowCallbackInterface == IntPtr.Zero) ? null : new FirstPartyFlowCallbackInterface(flowCallbackInterface, false));
  }

  private static Type[] swigMethodTypes4 = new Type[] { typeof(FirstPartyEnvironment), typeof(bool) };
  public delegate void SwigDelegateFacebookWrapperInterface_4(IntPtr ptr, int environment, bool signInAnotherUser);
  [global::MonoTouch.MonoPInvokeCallbackAttribute(typeof(SwigDelegateFacebookWrapperInterface_4))]
  private static void SwigDirectorLogin(IntPtr ptr, int environment, bool signInAnotherUser) {
    // The int from native code is cast back to the enum with no range check, so an unknown value
    // arrives as an unnamed enum value.
    FacebookWrapperInterface.IntPtrToObj(ptr).Login((FirstPartyEnvironment)environment, signInAnotherUser);
  }

  private static Type[] swigMethodTypes5 = new Type[] { typeof(bool) };
  public delegate void SwigDelegateFacebookWrapperInterface_5(IntPtr ptr, bool forceRefresh);
  [global::MonoTouch.MonoPInvokeCallbackAttribute(typeof(SwigDelegateFacebookWrapperInterface_5))]
  private static void SwigDirectorGetToken(IntPtr ptr, bool forceRefresh) {
    FacebookWrapperInterface.IntPtrToObj(ptr).GetToken(forceRefresh);
  }

  private static Type[] swigMethodTypes6 = new Type[] {  };
  public delegate void SwigDelegateFacebookWrapperInterface_6(IntPtr ptr);
  [global::MonoTouch.MonoPInvokeCallbackAttribute(typeof(SwigDelegateFacebookWrapperInterface_6))]
  private static void SwigDirectorCancelGetToken(IntPtr ptr) {
    FacebookWrapperInterface.IntPtrToObj(ptr).CancelGetToken();
  }

  private static Type[] swigMethodTypes7 = new Type[] { typeof(string), typeof(FacebookGraphParamVector), typeof(FacebookHttpType), typeof(StringVector) };
  public delegate void SwigDelegateFacebookWrapperInterface_7(IntPtr ptr, string graphPath, IntPtr parameters, int httpType, IntPtr permissionsNeed);
  [global::MonoTouch.MonoPInvokeCallbackAttribute(typeof(SwigDelegateFacebookWrapperInterface_7))]
  private static void SwigDirectorGraphRequest(IntPtr ptr, string graphPath, IntPtr parameters, int httpType, IntPtr permissionsNeed) {
    // Both containers are wrapped as borrowing wrappers, so the native side keeps ownership of
    // them after the call.
    FacebookWrapperInterface.IntPtrToObj(ptr).GraphRequest(graphPath, new FacebookGraphParamVector(parameters, false), (FacebookHttpType)httpType, new StringVector(permissionsNeed, false));
  }

  /// <summary>
  /// One delegate field for each overridable method, numbered like the swigMethodTypes arrays and
  /// the connect call arguments.
  /// </summary>
  private SwigDelegateFacebookWrapperInterface_0 swigDelegate0;
  private SwigDelegateFacebookWrapperInterface_1 swigDelegate1;
  private SwigDelegateFacebookWrapperInterface_2 swigDelegate2;
  private SwigDelegateFacebookWrapperInterface_3 swigDelegate3;
  private SwigDelegateFacebookWrapperInterface_4 swigDelegate4;
  private SwigDelegateFacebookWrapperInterface_5 swigDelegate5;
  private SwigDelegateFacebookWrapperInterface_6 swigDelegate6;
  private SwigDelegateFacebookWrapperInterface_7 swigDelegate7;

}

}
