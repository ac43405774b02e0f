/*
 * Loads small test add-in classes through Module1's native entry points, calling them the way the
 * host does. Each test builds a NativeBlock whose loader slot names a test type by assembly path
 * and full name, calls entry points with pointers into that block, and reads the created add-in
 * back from its target slot. The test add-ins record what reaches them, so the tests check both
 * the values written through out pointers and the calls the add-in received. Hooks travel on
 * AddInEntryPointManager.AddInHookStack during a load, and results are HRESULTs: 0 for success,
 * E_POINTER for a null out pointer and E_FAIL when an add-in's constructor throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.esriSystem;
using ArcMap;
using Xunit;
using AddInButton = ESRI.ArcGIS.Desktop.AddIns.Button;
using AddInComboBox = ESRI.ArcGIS.Desktop.AddIns.ComboBox;

namespace Tests.Framework
{
    /// <summary>
    /// Jobs F1-F6 through Module1's entry points, with native blocks laid out as the host's side
    /// lays them out: target handle at 256 and loader at 260 (button, tool, combo box; events
    /// interface at 268), extension at 132/136/140, dockable window and multi-item at 196/200/204.
    /// </summary>
    public unsafe class EntryPointTests
    {
        #region Add-in classes
        /// <summary>
        /// OnUpdate sets Enabled false and Checked true, so F1 can see both through the entry
        /// points: InternalGetEnabled false and a checked flag of -1.
        /// </summary>
        public class TestButton : AddInButton
        {
            public int m_iClicks;
            public object HookSeen { get { return Hook; } }
            protected override void OnUpdate() { Enabled = false; Checked = true; }
            protected internal override void OnClick() { m_iClicks++; }
        }

        /// <summary>
        /// Its constructor throws, which shows how failures are reported: false from
        /// TryLoadButtonTarget, and E_FAIL from InitializeExtension when the block is laid out as
        /// an extension.
        /// </summary>
        public class FailingButton : AddInButton
        {
            public FailingButton() { throw new InvalidOperationException("broken add-in"); }
        }

        /// <summary>
        /// Each handler appends one line, so F2 can check the order of the events and how the entry
        /// points map their arguments.
        /// </summary>
        public class TestTool : Tool
        {
            public readonly List<string> m_aEvents = new List<string>();
            protected internal override void OnActivate() { m_aEvents.Add("activate"); }
            protected override void OnMouseDown(MouseEventArgs arg) { m_aEvents.Add("down " + arg.Button + " " + arg.Shift + " " + arg.X + "," + arg.Y); }
            protected override void OnMouseMove(MouseEventArgs arg) { m_aEvents.Add("move " + arg.X + "," + arg.Y); }
            protected override void OnMouseUp(MouseEventArgs arg) { m_aEvents.Add("up " + arg.Button); }
            protected override void OnKeyDown(KeyEventArgs arg) { m_aEvents.Add("keydown " + arg.KeyCode + " " + arg.Shift); }
            protected override void OnKeyUp(KeyEventArgs arg) { m_aEvents.Add("keyup " + arg.KeyCode); }
            protected internal override void OnDoubleClick() { m_aEvents.Add("dblclick"); }
            protected internal override void OnRefresh(int hDC) { m_aEvents.Add("refresh " + hDC); }
            /// <summary>
            /// Returning true here and from OnDeactivate is what F2 sees as -1 in iHandled and
            /// iComplete.
            /// </summary>
            protected internal override bool OnContextMenu(int x, int y) { m_aEvents.Add("menu " + x + "," + y); return true; }
            protected internal override bool OnDeactivate() { m_aEvents.Add("deactivate"); return true; }
        }

        /// <summary>
        /// Records each call so F3 can check the selection cookie, the edit text and how focus
        /// flags are read.
        /// </summary>
        public class TestComboBox : AddInComboBox
        {
            public readonly List<string> m_aEvents = new List<string>();
            protected internal override void OnEnter() { m_aEvents.Add("enter"); }
            protected internal override void OnSelChange(int cookie) { m_aEvents.Add("sel " + cookie); }
            protected internal override void OnEditChange(string editString) { m_aEvents.Add("edit " + editString); }
            protected internal override void OnFocus(bool focus) { m_aEvents.Add("focus " + focus); }
        }

        /// <summary>
        /// The flags record OnStartup, OnShutdown and Dispose, so F4 can check that initializing
        /// starts the extension and that releasing it both shuts it down and disposes it.
        /// </summary>
        public class TestExtension : Extension
        {
            public bool m_bStarted, m_bShutdown, m_bDisposed;
            public object HookSeen { get { return Hook; } }
            protected internal override void OnStartup() { m_bStarted = true; }
            protected internal override void OnShutdown() { m_bShutdown = true; }
            protected override void Dispose(bool disposing) { m_bDisposed = true; }
        }

        /// <summary>
        /// OnCreateChild hands out the control's handle, which F5 expects back from
        /// GetDockableWindowHwnd. Dispose disposes the control, so the release can be seen through
        /// IsDisposed.
        /// </summary>
        public class TestWindow : DockableWindow
        {
            public readonly UserControl m_pControl = new UserControl();
            public object HookSeen { get { return Hook; } }
            protected override IntPtr OnCreateChild() { return m_pControl.Handle; }
            protected override void Dispose(bool disposing) { m_pControl.Dispose(); }
        }

        public class FailingWindow : DockableWindow
        {
            public FailingWindow() { throw new InvalidOperationException("no window"); }
        }

        /// <summary>
        /// OnPopup builds two items: A, with a message, a check and a 16x16 bitmap, and B, disabled
        /// and starting a group, whose own click handler marks the click handled. m_pPictured keeps
        /// A so F6 can dispose it.
        /// </summary>
        public class TestMultiItem : MultiItem
        {
            public readonly List<string> m_aClicks = new List<string>();
            public Item m_pPictured;
            protected override void OnPopup(ItemCollection items)
            {
                m_pPictured = new Item { Caption = "A", Message = "first", Checked = true, Image = new Bitmap(16, 16) };
                items.Add(m_pPictured);
                Item pHandled = new Item { Caption = "B", Enabled = false, BeginGroup = true };
                pHandled.OnClick += (s, e) => { m_aClicks.Add("handler B"); e.Handled = true; };
                items.Add(pHandled);
            }
            protected override void OnClick(Item item) { m_aClicks.Add("OnClick " + item.Caption); }
        }

        public class FailingMultiItem : MultiItem
        {
            /// <summary>
            /// Counts constructor runs in a static field, so the no-retry check expects exactly
            /// one.
            /// </summary>
            public static int s_iCreated;
            public FailingMultiItem() { s_iCreated++; throw new InvalidOperationException("no items"); }
        }
        #endregion

        /// <summary>
        /// HRESULTs held as signed ints: E_POINTER is 0x80004003 and E_FAIL 0x80004005.
        /// </summary>
        private const int E_POINTER = -2147467261;
        private const int E_FAIL = -2147467259;

        /// <summary>
        /// A block with an empty target slot and the loader of T at iTarget + 4.
        /// </summary>
        private static NativeBlock Block<T>(int iTarget)
        {
            NativeBlock b = new NativeBlock();
            // The target slot starts empty; the entry points put the created add-in there, and
            // Target reads it back.
            b.Slot(iTarget, null);
            b.Slot(iTarget + 4, new RefImplType(typeof(T).Assembly.Location, typeof(T).FullName));
            // The slot after the loader is cleared too; for an extension or a dockable window the
            // entry points put an AddInDispatch there (140, 204).
            b.Slot(iTarget + 8, null);
            return b;
        }

        /// <summary>
        /// The text a name or caption getter returns, freed as the host frees it.
        /// </summary>
        private static string TextOf(int iResult, char* pText)
        {
            // The getter must succeed before the pointer is read.
            Assert.Equal(0, iResult);
            // The text is copied into a managed string before SysFreeString releases the native
            // buffer; freeing it first would mean reading freed memory.
            string s = new string(pText);
            Module1.SysFreeString(pText);
            return s;
        }

        private static T WithHook<T>(object pHook, Func<T> fn)
        {
            // The hook stays on the stack while fn runs, and the finally pops it even when the
            // load throws, so the hook cannot leak into later tests.
            AddInEntryPointManager.AddInHookStack.Push(pHook);
            try
            {
                return fn();
            }
            finally
            {
                AddInEntryPointManager.AddInHookStack.Pop();
            }
        }

        [Fact]
        public void F1_ButtonLoadsOnceUpdatesAndClicks()
        {
            using (NativeBlock b = Block<TestButton>(256))
            {
                object pHook = new object();
                Assert.True(WithHook(pHook, () => Module1.TryLoadButtonTarget((ButtonData*)b.P)));
                TestButton pButton = (TestButton)Module1.GetButton((ButtonHandle*)(b.P + 256));
                char* pText;
                // Name and caption are written into the block at offsets 8 and 36, where the
                // getters read them.
                b.Text(8, "Tests_TestButton");
                b.Text(36, "Test");
                Assert.Equal("Tests_TestButton", TextOf(Module1.GetButtonName((ButtonData*)b.P, &pText), pText));
                Assert.Equal("Test", TextOf(Module1.GetButtonCaption((ButtonData*)b.P, &pText), pText));
                Assert.Same(pHook, pButton.HookSeen);
                // Both values come from TestButton.OnUpdate: Enabled false here and, below, a
                // checked flag of -1, the VARIANT_BOOL for true.
                Assert.False(pButton.InternalGetEnabled());
                short iChecked;
                Assert.Equal(0, Module1.GetButtonChecked((ButtonData*)b.P, &iChecked));
                Assert.Equal(-1, iChecked);
                Assert.Equal(0, Module1.InvokeButtonClick((CCWButton*)b.P));
                Assert.Equal(1, pButton.m_iClicks);
                // A second load returns true and leaves the same object in slot 256, so the button
                // is built once.
                Assert.True(Module1.TryLoadButtonTarget((ButtonData*)b.P));
                Assert.Same(pButton, b.Target(256));
            }
        }

        [Fact]
        public void F2_ToolReceivesActivationMouseKeysAndDeactivation()
        {
            using (NativeBlock b = Block<TestTool>(256))
            {
                Assert.True(Module1.TryLoadToolTarget((ToolData*)b.P));
                // Mouse, key and other events go through the events interface at 268; activation
                // goes through the start of the block.
                CCWTool* pEvents = (CCWTool*)(b.P + 268);
                short iHandled, iComplete;
                Module1.InvokeToolActivate((CCWTool*)b.P);
                // The arguments are button, shift, x and y: button 1 arrives as Left with shift 2
                // at (10, 20), and button 2 in the mouse-up arrives as Right.
                Module1.InvokeToolMouseDown(pEvents, 1, 2, 10, 20);
                Module1.InvokeToolMouseMove(pEvents, 0, 0, 11, 21);
                Module1.InvokeToolMouseUp(pEvents, 2, 0, 12, 22);
                Module1.InvokeToolKeyDown(pEvents, (int)Keys.A, 1);
                Module1.InvokeToolKeyUp(pEvents, (int)Keys.A, 0);
                Module1.InvokeToolDoubleClick(pEvents);
                Module1.InvokeToolRefresh(pEvents, 5);
                Assert.Equal(0, Module1.InvokeToolContextMenu(pEvents, 3, 4, &iHandled));
                Assert.Equal(0, Module1.InvokeToolDeactivate(pEvents, &iComplete));
                Assert.Equal(new[] { "activate", "down Left 2 10,20", "move 11,21", "up Right", "keydown A 1", "keyup A", "dblclick", "refresh 5", "menu 3,4", "deactivate" },
                    ((TestTool)Module1.GetTool((NullHandle*)(b.P + 256))).m_aEvents);
                Assert.Equal(-1, iHandled);
                Assert.Equal(-1, iComplete);
            }
        }

        [Fact]
        public void F3_ComboBoxReceivesEnterSelectionEditAndFocus()
        {
            using (NativeBlock b = Block<TestComboBox>(256))
            {
                Assert.True(Module1.TryLoadComboBoxTarget((ComboBoxData*)b.P));
                CCWComboBox* pEvents = (CCWComboBox*)(b.P + 268);
                Module1.ComboBoxOnEnter(pEvents);
                Module1.InvokeComboSelChange(pEvents, 7);
                // fixed pins the literal so its characters can be passed as a native string.
                fixed (char* s = "abc")
                {
                    Module1.InvokeComboEditChange(pEvents, s);
                }
                // -1, the VARIANT_BOOL for true, arrives as True, while 1 arrives as False, so 1
                // is not read as focused.
                Module1.InvokeComboFocus(pEvents, -1);
                Module1.InvokeComboFocus(pEvents, 1);
                Assert.Equal(new[] { "enter", "sel 7", "edit abc", "focus True", "focus False" },
                    ((TestComboBox)Module1.GetComboBox((ComboBoxHandle*)(b.P + 256))).m_aEvents);
            }
        }

        [Fact]
        public void F4_ExtensionStartsKeepsStateAndShutsDown()
        {
            using (NativeBlock b = Block<TestExtension>(132))
            {
                // VT_I4 hook value 42 in a VARIANT at 512.
                *(short*)(b.P + 512) = 3;
                *(int*)(b.P + 520) = 42;
                // The VARIANT's value sits 8 bytes after its type, at 520. InitializeExtension
                // passes it on as the hook, so HookSeen is 42.
                Assert.Equal(0, Module1.InitializeExtension((CCWExtension*)b.P, (tagVARIANT*)(b.P + 512)));
                TestExtension pExtension = (TestExtension)b.Target(132);
                Assert.True(pExtension.m_bStarted);
                Assert.Equal(42, pExtension.HookSeen);
                // Initialization also puts an AddInDispatch in the slot at 140.
                Assert.IsType<AddInDispatch>(b.Target(140));
                // The state interface is the block's second pointer, at offset 4.
                CCWExtension* pState = (CCWExtension*)(b.P + 4);
                esriExtensionState eState;
                Assert.Equal(0, Module1.GetExtensionState(pState, &eState));
                Assert.Equal(esriExtensionState.esriESEnabled, eState);
                Assert.Equal(0, Module1.SetExtensionState(pState, esriExtensionState.esriESUnavailable));
                Module1.GetExtensionState(pState, &eState);
                Assert.Equal(esriExtensionState.esriESUnavailable, eState);
                // The unknown state 99 is accepted with 0 but read back as Disabled.
                Assert.Equal(0, Module1.SetExtensionState(pState, (esriExtensionState)99));
                Module1.GetExtensionState(pState, &eState);
                Assert.Equal(esriExtensionState.esriESDisabled, eState);
                // Release shuts down and disposes the extension, then clears slots 132 and 136.
                Assert.Equal(0, Module1.ReleaseExtension((CCWExtension*)b.P));
                Assert.True(pExtension.m_bShutdown && pExtension.m_bDisposed);
                Assert.Null(b.Target(132));
                Assert.Null(b.Target(136));
            }
        }

        [Fact]
        public void F5_DockableWindowLoadsWithHookGivesChildAndReleases()
        {
            using (NativeBlock b = Block<TestWindow>(196))
            {
                object pHook = new object();
                // The load runs with the hook pushed and a null second argument; 0 means the
                // window was created.
                Assert.Equal(0, WithHook(pHook, () => Module1.LoadDockableWindow((CCWDockableWindow*)b.P, null)));
                TestWindow pWindow = (TestWindow)b.Target(196);
                Assert.Same(pHook, pWindow.HookSeen);
                Assert.IsType<AddInDispatch>(b.Target(204));
                uint hWnd;
                Assert.Equal(0, Module1.GetDockableWindowHwnd((CCWDockableWindow*)b.P, &hWnd));
                // The handle is compared as a 32-bit value on both sides.
                Assert.Equal(pWindow.m_pControl.Handle.ToInt32(), (int)hWnd);
                Assert.Equal(0, Module1.ReleaseDockableWindow((CCWDockableWindow*)b.P));
                // Release disposes the window, whose Dispose disposes the control, then clears
                // slots 196 and 204.
                Assert.True(pWindow.m_pControl.IsDisposed);
                Assert.Null(b.Target(196));
                Assert.Null(b.Target(204));
            }
        }

        [Fact]
        public void F6_MultiItemPopupBuildsItemsAndClickGoesToHandlerFirst()
        {
            using (NativeBlock b = Block<TestMultiItem>(196))
            {
                CCWMultiItem* p = (CCWMultiItem*)b.P;
                int iCount;
                short iFlag;
                uint hBitmap;
                // No separate load is called: asking for the count loads the multi-item and runs
                // OnPopup.
                Assert.Equal(0, Module1.GetItemCount(p, null, &iCount));
                Assert.Equal(2, iCount);
                TestMultiItem pMulti = (TestMultiItem)Module1.GetMultiItemTarget((MultiItemHandle*)(b.P + 196));
                Assert.Equal("A", pMulti.InternalGetItemCaption(0));
                Assert.Equal("first", pMulti.InternalGetItemMessage(0));
                // The flags are VARIANT_BOOLs: A is checked (-1), B is disabled (0) and begins a
                // group (-1), and A does not begin one (0).
                Module1.GetItemChecked(p, 0, &iFlag);
                Assert.Equal(-1, iFlag);
                Module1.GetItemEnabled(p, 1, &iFlag);
                Assert.Equal(0, iFlag);
                Module1.GetItemBeginGroup(p, 1, &iFlag);
                Assert.Equal(-1, iFlag);
                Module1.GetItemBeginGroup(p, 0, &iFlag);
                Assert.Equal(0, iFlag);
                // A's bitmap gives a non-zero handle; B has no image, so it gets 0 with success.
                Assert.Equal(0, Module1.GetItemBitmap(p, 0, &hBitmap));
                Assert.NotEqual(0u, hBitmap);
                Assert.Equal(0, Module1.GetItemBitmap(p, 1, &hBitmap));
                Assert.Equal(0u, hBitmap);
                char* pText;
                b.Text(140, "Test multi-item");
                Assert.Equal("Test multi-item", TextOf(Module1.GetMultiItemCaption(p, &pText), pText));
                // B's handler sets Handled, so OnClick is not called for B; A has no handler and
                // reaches OnClick.
                Module1.HandleItemClick(p, 1);
                Module1.HandleItemClick(p, 0);
                Assert.Equal(new[] { "handler B", "OnClick A" }, pMulti.m_aClicks);
                // The second popup frees the first one's bitmap; disposing an item frees its own.
                Assert.Equal(0, Module1.GetItemCount(p, null, &iCount));
                Assert.Equal(2, iCount);
                Assert.Equal(0, Module1.GetItemBitmap(p, 0, &hBitmap));
                Assert.NotEqual(0u, hBitmap);
                // m_pPictured now refers to the second popup's item A, so this Dispose frees the
                // bitmap that popup made.
                pMulti.m_pPictured.Dispose();
            }
        }

        [Fact]
        public void NullOutPointersGiveEPointer()
        {
            using (NativeBlock b = Block<TestTool>(256))
            {
                // Each call gets a null out pointer and returns E_POINTER, including the calls
                // made as a button, window, extension or multi-item while the block's loader names
                // TestTool.
                Assert.Equal(E_POINTER, Module1.GetButtonChecked((ButtonData*)b.P, null));
                Assert.Equal(E_POINTER, Module1.InvokeToolDeactivate((CCWTool*)(b.P + 268), null));
                Assert.Equal(E_POINTER, Module1.InvokeToolContextMenu((CCWTool*)(b.P + 268), 0, 0, null));
                Assert.Equal(E_POINTER, Module1.GetDockableWindowHwnd((CCWDockableWindow*)b.P, null));
                Assert.Equal(E_POINTER, Module1.GetExtensionState((CCWExtension*)b.P, null));
                Assert.Equal(E_POINTER, Module1.GetItemCount((CCWMultiItem*)b.P, null, null));
                Assert.Equal(E_POINTER, Module1.GetItemChecked((CCWMultiItem*)b.P, 0, null));
            }
        }

        [Fact]
        public void FailingLoadsGiveEFailOrFalseAndAreReported()
        {
            // The listener gathers trace output so the failure report can be searched; the finally
            // removes it so later tests do not write into it.
            StringListener pListener = new StringListener();
            Trace.Listeners.Add(pListener);
            try
            {
                using (NativeBlock b = Block<FailingButton>(256))
                {
                    Assert.False(Module1.TryLoadButtonTarget((ButtonData*)b.P));
                    Assert.Contains("broken add-in", pListener.m_sText);
                    // The report carries the constructor's own message rather than the reflection
                    // wrapper's type name.
                    Assert.DoesNotContain("TargetInvocationException", pListener.m_sText);
                }
            }
            finally
            {
                Trace.Listeners.Remove(pListener);
            }
            using (NativeBlock b = Block<FailingWindow>(196))
            {
                Assert.Equal(E_FAIL, Module1.LoadDockableWindow((CCWDockableWindow*)b.P, null));
            }
            using (NativeBlock b = Block<FailingMultiItem>(196))
            {
                int iCount;
                Assert.Equal(E_FAIL, Module1.GetItemCount((CCWMultiItem*)b.P, null, &iCount));
                // A failed load is not retried on the next popup.
                Assert.Equal(0, Module1.GetItemCount((CCWMultiItem*)b.P, null, &iCount));
                Assert.Equal(1, FailingMultiItem.s_iCreated);
                // The repeated call returns 0 with a count of 0, and the constructor ran once.
                Assert.Equal(0, iCount);
            }
            using (NativeBlock b = Block<FailingButton>(132))
            {
                // Laid out as an extension, a type whose constructor throws gives E_FAIL here as
                // well.
                Assert.Equal(E_FAIL, Module1.InitializeExtension((CCWExtension*)b.P, (tagVARIANT*)(b.P + 512)));
            }
        }

        /// <summary>
        /// Write and WriteLine append to one string, WriteLine adding a newline, so Contains can
        /// search everything traced.
        /// </summary>
        private class StringListener : TraceListener
        {
            public string m_sText = "";
            public override void Write(string message) { m_sText += message; }
            public override void WriteLine(string message) { m_sText += message + "\n"; }
        }
    }
}
