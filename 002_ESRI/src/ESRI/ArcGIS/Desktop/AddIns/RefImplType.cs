using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Desktop.AddIns
{
    /// <summary>
    /// The hooks of the entry points being served; add-in classes read the top one while they are
    /// constructed.
    /// </summary>
    public static class AddInEntryPointManager
    {
        private static readonly Stack<object> s_pHookStack = new Stack<object>();

        public static Stack<object> AddInHookStack
        {
            get { return s_pHookStack; }
        }
    }

    /// <summary>
    /// Names the add-in class behind one entry point (its assembly file and full class name) and
    /// creates it on request.
    /// </summary>
    public class RefImplType
    {
        private readonly string m_sAssemblyPath;
        private readonly string m_sClassName;
        private bool m_bLoadAttempted;

        public RefImplType(string sAssemblyPath, string sClassName)
        {
            m_sAssemblyPath = sAssemblyPath;
            m_sClassName = sClassName;
        }

        public bool IsLoadAttempted
        {
            get { return m_bLoadAttempted; }
        }

        /// <summary>
        /// Creates the class with hook on top of the hook stack; a native hook pointer is turned into
        /// its object first, a zero pointer or null leaves the stack as the caller set it. A failing
        /// constructor arrives as TargetInvocationException.
        /// </summary>
        public T Load<T>(object hook) where T : class
        {
            m_bLoadAttempted = true;
            if (hook is IntPtr)
            {
                IntPtr pHook = (IntPtr)hook;
                hook = pHook == IntPtr.Zero ? null : Marshal.GetObjectForIUnknown(pHook);
            }
            if (hook != null)
            {
                AddInEntryPointManager.AddInHookStack.Push(hook);
            }
            try
            {
                Type pType = Assembly.LoadFrom(m_sAssemblyPath).GetType(m_sClassName, true);
                return (T)Activator.CreateInstance(pType);
            }
            finally
            {
                if (hook != null)
                {
                    AddInEntryPointManager.AddInHookStack.Pop();
                }
            }
        }
    }
}
