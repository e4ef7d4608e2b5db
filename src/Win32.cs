namespace Intuit.Tax.Installers.Setup
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Text;
    using System.Drawing;

    /// <summary>
    /// Win32 Helper methods and Interop calls
    /// </summary>
    internal class Win32
    {
        #region Window and device context functions
        /// <summary> Win32 </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetWindowDC(IntPtr handle);

        /// <summary> Win32 </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr ReleaseDC(IntPtr handle, IntPtr hDC);

        /// <summary> Win32 </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary> Win32 </summary>
        [DllImport("Gdi32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        /// <summary> Win32 </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int GetClassName(IntPtr hwnd, char[] className, int maxCount);

        /// <summary> Wnd32 </summary>
        [DllImport("User32.dll", CharSet=CharSet.Auto)]
        public static extern IntPtr GetWindow(IntPtr hwnd, int uCmd);

        /// <summary> Win32 </summary>
        [DllImport("User32.dll", CharSet=CharSet.Auto)]
        public static extern bool IsWindowVisible(IntPtr hwnd);

        // <summary> Win32 </summary>
        [DllImport("user32", CharSet=CharSet.Auto)]
        public static extern int GetClientRect(IntPtr hwnd, ref RECT lpRect);

        /// <summary> Win32 </summary>
        [DllImport("user32", CharSet=CharSet.Auto)]
        public static extern int GetClientRect(IntPtr hwnd, [In, Out] ref Rectangle rect);

        /// <summary> Win32 </summary>
        [DllImport("user32", CharSet=CharSet.Auto)]
        public static extern bool MoveWindow(IntPtr hwnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

        /// <summary> Win32 </summary>
        [DllImport("user32", CharSet=CharSet.Auto)]
        public static extern bool UpdateWindow(IntPtr hwnd);

        /// <summary> Win32 </summary>
        [DllImport("user32", CharSet=CharSet.Auto)]
        public static extern bool InvalidateRect(IntPtr hwnd, ref RECT rect, bool bErase);

        /// <summary> Win32 </summary>
        [DllImport("user32", CharSet=CharSet.Auto)]
        public static extern bool ValidateRect(IntPtr hwnd, ref RECT rect);

        /// <summary>
        /// [UI] Gets the rectangle (left, top, right, bottom) of the window that encloses this screen space.
        /// </summary>
        /// <param name="hWnd">Handle of window.</param>
        /// <param name="rect">The receiving rectangle.</param>
        /// <returns>True if success, false otherwise.</returns>
        [DllImport("user32.dll", CharSet=CharSet.Auto)]
        static internal extern bool GetWindowRect(IntPtr hWnd, [In, Out] ref RECT rect);

        #endregion

        #region Win32 Mutexes (for mutex checking)
        /// <summary>
        /// Access mask for OpenMutexA: 0x000F0000 | 0x00100000 | 0x00000001 = 0x001F0001, which is
        /// standard rights plus synchronize plus query state.
        /// </summary>
        public const int STANDARD_RIGHTS_REQUIRED = 0x000F0000;
        public const int SYNCHRONIZE = 0x00100000;
        public const int MUTANT_QUERY_STATE = 0x00000001;
        public const int MUTEX_ALL_ACCESS = (STANDARD_RIGHTS_REQUIRED | SYNCHRONIZE | MUTANT_QUERY_STATE);

        /// <summary>
        /// Win32 - Opens a named mutex.
        /// </summary>
        /// <param name="dwDesiredAccess">The access level desired (use the constants).</param>
        /// <param name="bInheritHandle">True if you want your process to inherit this handle.</param>
        /// <param name="lpName">The name of the mutex.</param>
        /// <returns>The handle if it exists, zero otherwise.</returns>
        [DllImport("kernel32.dll", SetLastError=true)]
        public static extern Int32 OpenMutexA(Int32 dwDesiredAccess, Int32 bInheritHandle, String lpName);

        /// <summary>
        /// Win32 - Closes an open handle.
        /// </summary>
        /// <param name="hObject">The object you're closing.</param>
        /// <returns>Non-zero if successful, zero otherwise.</returns>
        [DllImport("kernel32.dll", SetLastError=true)]
        public static extern Int32 CloseHandle(Int32 hObject);
        #endregion

        #region Win32 Messages
        public const int WM_NCCALCSIZE = 0x83;
        public const int WM_WINDOWPOSCHANGING = 0x46;
        public const int WM_PAINT = 0x000F;
        public const int WM_CREATE = 0x0001;
        public const int WM_NCCREATE = 0x0081;
        public const int WM_NCPAINT = 0x0085;
        /// <summary>
        /// WM_PRINT asks a window to draw itself into the device context passed in wParam, with the
        /// PRF_* flags passed in lParam.
        /// </summary>
        public const int WM_PRINT = 0x0317;
        public const int WM_DESTROY = 0x0002;
        public const int WM_SHOWWINDOW = 0x0018;
        public const int WM_SHARED_MENU = 0x01E2;
        #endregion

        /// <summary> NCCALCSIZE_PARAMS </summary>
        public struct NCCALCSIZE_PARAMS
        {
            /// <summary> RECT </summary>
            public RECT rgc;
            /// <summary> WINDOWPOS </summary>
            public WINDOWPOS wndpos;
        }

        /// <summary> WINDOWPOS </summary> 
        public struct WINDOWPOS
        {
            /// <summary> handle </summary>
            public IntPtr hwnd;
            /// <summary> handle </summary>
            public IntPtr hwndAfter;
            /// <summary> Left </summary>
            public int x;
            /// <summary> Top </summary>
            public int y;
            /// <summary> Width </summary>
            public int cx;
            /// <summary> Height </summary>
            public int cy;
            /// <summary> Flags </summary>
            public uint flags;
        } 

        // <summary> RECT </summary>
        public struct RECT 
        {
            /// <summary> Left </summary>
            public int Left;
            /// <summary> Top </summary>
            public int Top;
            /// <summary> Right </summary>
            public int Right;
            /// <summary> Bottom </summary>
            public int Bottom;
        }

        #region GetWindow values and constants (for GetNextWindow)
        /// <summary>Win32 enum</summary>
        public const int GW_HWNDFIRST    = 0;
        /// <summary>Win32 enum</summary>
        public const int GW_HWNDLAST     = 1;
        /// <summary>Win32 enum</summary>
        public const int GW_HWNDNEXT     = 2;
        /// <summary>Win32 enum</summary>
        public const int GW_HWNDPREV     = 3;
        /// <summary>Win32 enum</summary>
        public const int GW_OWNER        = 4;
        /// <summary>Win32 enum</summary>
        public const int GW_CHILD        = 5;
        #endregion

        #region Win32 Statics and declares
        /// <summary>
        /// [UI] Get screenshot of a Control.
        /// </summary>
        /// <param name="control">The control to get a screenshot of.</param>
        /// <param name="bitmap">A bmp handle to set.</param>
        public static void GetControlScreenshot(Control control, ref Bitmap bitmap)
        {
            // Returns without touching the bitmap argument, so the caller keeps what it passed in,
            // including null. A zero width or height would make the Bitmap constructor throw.
            if (control == null ||
                control.Handle == IntPtr.Zero ||
                control.Width < 1 ||
                control.Height < 1)
            {
                return;
            }

            // The previous bitmap is disposed here, so the caller must hold no other live
            // reference to it. The new bitmap belongs to the caller, who must dispose it.
            if (bitmap != null)
            {
                bitmap.Dispose();
            }

            // Sized to the full control bounds rather than the client area, because PRF_NONCLIENT
            // also draws borders and the title area.
            bitmap = new Bitmap(control.Width, control.Height);
            Graphics g = Graphics.FromImage(bitmap);

            // 0x4 | 0x2 = 0x6 draws the client and non-client areas. Without PRF_CHILDREN, child
            // controls are not drawn. Without PRF_ERASEBKGND, the background is not erased first.
            int flags = unchecked((int)(PRF_CLIENT | PRF_NONCLIENT));
            IntPtr lParam = new IntPtr(flags);
            // While the HDC is held, g must not be used for drawing.
            IntPtr hDC = g.GetHdc();

            // SendMessage blocks until the control has handled WM_PRINT, so the bitmap is complete
            // when it returns.
            Win32.SendMessage(control.Handle, WM_PRINT, hDC, lParam);

            // The HDC must be released before g is disposed.
            g.ReleaseHdc(hDC);
            g.Dispose();
        }

        /// <summary> Handle to a window </summary>
        /// <param name="hWnd"> IntPtr </param>
        /// <param name="Msg"> Msg </param>
        /// <param name="wParam"> IntPtr </param>
        /// <param name="lParam"> IntPtr </param>
        /// <returns> IntPtr </returns>
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary> Send Message to window </summary>
        /// <param name="hWnd"> IntPtr </param>
        /// <param name="Msg"> Msg </param>
        /// <param name="wParam"> IntPtr </param>
        /// <param name="lParam"> StringBuilder </param>
        /// <returns> Handle to window </returns>
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg,
            IntPtr wParam, [Out] StringBuilder lParam);

        #region Win32 Window Style Constants
        /// <summary>
        /// GWL_WNDPROC is a negative index because it selects the window procedure, not a byte
        /// offset into extra window memory. HC_ACTION and WH_CALLWNDPROC are the hook code and hook
        /// type for a call-window-procedure hook.
        /// </summary>
        public const int GWL_WNDPROC      = (-4);
        public const int HC_ACTION        = 0;
        public const int WH_CALLWNDPROC   = 4;
        #endregion

        #region Win32 Print Constants
        /// <summary>
        /// Each PRF flag is a separate bit, so they combine with |. Because they are Int64, a
        /// combination must be narrowed before it can go into IntPtr(int).
        /// </summary>
        public const Int64 PRF_NONCLIENT  = 0x00000002L;
        public const Int64 PRF_CLIENT     = 0x00000004L;
        public const Int64 PRF_ERASEBKGND = 0x00000008L;
        public const Int64 PRF_CHILDREN   = 0x00000010L;
        public const Int64 PRF_OWNED      = 0x00000020L;
        #endregion
        #endregion
    }
}
