/*
 * Unloads the native hooks library on request: clears the stored register and unregister pointers,
 * frees the module handle if one is held, then nulls the handle.
 */
using Microsoft.VisualC;
using System.Runtime.InteropServices;

namespace Matrox.PowerDesk.Hooks
{
    public partial class HookProxy
    {

        private static unsafe HINSTANCE__* m_hmodExtHandler;

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool UnloadHooksLibrary()
        {
            m_pfnRegisterHooks = null;
            m_pfnUnregisterHooks = null;
            // Repeated calls free nothing twice, because the handle is nulled after freeing and
            // the method still returns true.
            if (HookProxy.m_hmodExtHandler != null)
            {
                Module.FreeLibrary(HookProxy.m_hmodExtHandler);
                HookProxy.m_hmodExtHandler = null;
            }
            return true;
        }

        public HookProxy()
        {
        }

        static unsafe HookProxy()
        {
            m_hmodExtHandler = null;
        }
    }
}
