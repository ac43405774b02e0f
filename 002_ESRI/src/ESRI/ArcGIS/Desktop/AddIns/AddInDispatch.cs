/*
 * Exposes a managed add-in to COM through a native dispatch pointer by wrapping it in a reflection
 * proxy. DispatchInterface marshals one of two objects. If the add-in already implements IReflect,
 * it marshals the add-in itself. Otherwise it marshals this wrapper, whose IReflect members answer
 * every lookup from the add-in's type and redirect invocations aimed at the wrapper onto the
 * add-in. The native pointer is created on first access and cached until Dispose runs Cleanup,
 * which frees it through the same marshaler and drops the add-in reference.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.CustomMarshalers;

namespace ESRI.ArcGIS.Desktop.AddIns
{
  internal partial class AddInDispatch : IReflect, IDisposable
  {
    /// <summary>
    /// The wrapped add-in; it becomes the real target of InvokeMember calls and is released by
    /// Cleanup.
    /// </summary>
    private object m_addin;
    /// <summary>
    /// The type whose fields, methods, properties and members are reported on the add-in's behalf.
    /// </summary>
    private Type m_addinType;
    /// <summary>
    /// Cached native pointer; IntPtr.Zero means it has not been created yet or was already cleaned
    /// up.
    /// </summary>
    private IntPtr m_dispatchPtr;
    private ICustomMarshaler m_marshaler;

    public IntPtr DispatchInterface
    {
      get
      {
        // Created lazily; later reads return the cached pointer, so the same native object is
        // reused.
        if (m_dispatchPtr == IntPtr.Zero)
        {
          if (m_marshaler == null)
          {
            // The marshaler is kept so that Cleanup frees the pointer with the same instance that
            // created it.
            m_marshaler = ExpandoToDispatchExMarshaler.GetInstance("IReflect");
          }
          // An add-in that already implements IReflect answers calls itself; otherwise this
          // wrapper stands in and forwards to it.
          if (typeof(IReflect).IsAssignableFrom(m_addin.GetType()))
          {
            m_dispatchPtr = m_marshaler.MarshalManagedToNative(m_addin);
          }
          else
          {
            m_dispatchPtr = m_marshaler.MarshalManagedToNative(this);
          }
        }
        return m_dispatchPtr;
      }
    }

    private void Cleanup()
    {
      if (m_dispatchPtr != IntPtr.Zero)
      {
        ICustomMarshaler marshaler = m_marshaler;
        if (marshaler != null)
        {
          marshaler.CleanUpNativeData(m_dispatchPtr);
        }
        // Zeroed so that a second Cleanup, for example from a repeated Dispose, skips freeing the
        // pointer again.
        m_dispatchPtr = IntPtr.Zero;
      }
      m_marshaler = null;
      m_addin = null;
    }

    FieldInfo IReflect.GetField(string name, BindingFlags bindingAttr)
    {
      return m_addinType.GetField(name, bindingAttr);
    }

    FieldInfo[] IReflect.GetFields(BindingFlags bindingAttr)
    {
      return m_addinType.GetFields(bindingAttr);
    }

    MemberInfo[] IReflect.GetMember(string name, BindingFlags bindingAttr)
    {
      return m_addinType.GetMember(name, bindingAttr);
    }

    MemberInfo[] IReflect.GetMembers(BindingFlags bindingAttr)
    {
      return m_addinType.GetMembers(bindingAttr);
    }

    MethodInfo IReflect.GetMethod(string name, BindingFlags bindingAttr, Binder binder, Type[] types, ParameterModifier[] modifiers)
    {
      return m_addinType.GetMethod(name, bindingAttr, binder, types, modifiers);
    }

    MethodInfo IReflect.GetMethod(string name, BindingFlags bindingAttr)
    {
      return m_addinType.GetMethod(name, bindingAttr);
    }

    MethodInfo[] IReflect.GetMethods(BindingFlags bindingAttr)
    {
      return m_addinType.GetMethods(bindingAttr);
    }

    PropertyInfo[] IReflect.GetProperties(BindingFlags bindingAttr)
    {
      return m_addinType.GetProperties(bindingAttr);
    }

    PropertyInfo IReflect.GetProperty(string name, BindingFlags bindingAttr)
    {
      return m_addinType.GetProperty(name, bindingAttr);
    }

    PropertyInfo IReflect.GetProperty(string name, BindingFlags bindingAttr, Binder binder, Type returnType, Type[] types, ParameterModifier[] modifiers)
    {
      return m_addinType.GetProperty(name, bindingAttr, binder, returnType, types, modifiers);
    }

    object IReflect.InvokeMember(string name, BindingFlags invokeAttr, Binder binder, object target, object[] args, ParameterModifier[] modifiers, CultureInfo culture, string[] namedParameters)
    {
      // Calls arriving through the dispatch pointer name this wrapper as their target. Swapping in
      // the add-in makes the reflection call run on the real object, while any other target passes
      // through unchanged.
      object invokeTarget = target == this ? m_addin : target;
      return m_addinType.InvokeMember(name, invokeAttr, binder, invokeTarget, args, modifiers, culture, namedParameters);
    }

    Type IReflect.UnderlyingSystemType
    {
      get { return m_addinType; }
    }

    /// <summary>
    /// Cleanup runs regardless of the disposing flag.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      Cleanup();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
