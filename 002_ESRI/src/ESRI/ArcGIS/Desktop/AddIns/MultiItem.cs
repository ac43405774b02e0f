/*
 * Serves as the base for a menu whose entries are rebuilt each time it pops up. The host calls
 * InternalOnPopup, which frees the previous items' bitmap handles and hands the subclass an empty
 * ItemCollection through OnPopup. It then freezes the filled collection into a read-only list and
 * returns its count. The host then reads captions, states and bitmaps by index, and reports clicks
 * through InternalOnItemClick. A click goes first to the Item's own OnClick event and only falls
 * back to the subclass's OnClick when no handler marks it handled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ESRI.ArcGIS.Desktop.AddIns
{
    public abstract partial class MultiItem : IDisposable
    {
        #region Private Data
        /// <summary>
        /// Holds the top of AddInEntryPointManager.AddInHookStack at construction time, or null if
        /// the stack was empty.
        /// </summary>
        private object _hook;
        /// <summary>
        /// Holds the frozen items from the last popup. The index passed to every Internal getter
        /// refers to this list.
        /// </summary>
        private ReadOnlyCollection<Item> _items;
        /// <summary>
        /// This is non-null only while OnPopup is filling it, and IndexOf consults it during that
        /// window.
        /// </summary>
        private ItemCollection _itemsOnPopup;
        #endregion

        #region Internal Functions
        /// <summary>
        /// Returns the count the host may index. For example, 3 items added in OnPopup give a
        /// result of 3, with valid indices 0..2. _items is null for the whole of OnPopup, so the
        /// index-based getters must not be called until this method returns.
        /// </summary>
        internal int InternalOnPopup()
        {
            if (_items != null)
            {
                foreach (Item item in _items)
                {
                    // Each previous bitmap handle is freed here, so a handle lives only until the
                    // next popup.
                    item.ReleaseBitmap();
                }
            }
            _itemsOnPopup = new ItemCollection();
            _items = null;

            OnPopup(_itemsOnPopup);
            ItemCollection tmpItems = this._itemsOnPopup;
            // When the collection is null, the method returns 0 and _items stays null.
            if (tmpItems == null)
            {
                return 0;
            }
            // AsReadOnly wraps the same list rather than copying it, so a subclass that kept the
            // collection passed to OnPopup can still change what the host sees.
            ReadOnlyCollection<Item> rdItems = tmpItems.AsReadOnly();
            _items = rdItems;
            _itemsOnPopup = null;

            return rdItems.Count;
        }

        /// <summary>
        /// These getters index _items directly, so an index outside 0..count-1, or any call before
        /// a popup has finished, throws.
        /// </summary>
        internal string InternalGetItemCaption(int index)
        {
            return _items[index].Caption;
        }

        internal string InternalGetItemMessage(int index)
        {
            return _items[index].Message;
        }

        internal bool InternalGetItemChecked(int index)
        {
            return _items[index].Checked;
        }

        internal bool InternalGetItemEnabled(int index)
        {
            return _items[index].Enabled;
        }

        internal bool InternalGetItemSeparator(int index)
        {
            // The host asks for a separator flag, and the item answers with its BeginGroup value.
            return _items[index].BeginGroup;
        }

        internal int InternalGetItemBitmap(int index)
        {
            // The handle comes from the item's GetHBitmap and is returned as an int.
            return _items[index].GetHBitmap();
        }

        internal void InternalOnItemClick(int index)
        {
            // Handled starts false, so only a handler that sets it true suppresses the subclass's
            // OnClick(Item).
            HandledEventArgs args = new HandledEventArgs();
            args.Handled = false;
            _items[index].FireClick(args);
            if (!args.Handled)
            {
                OnClick(_items[index]);
            }
        }
        #endregion

        protected MultiItem()
        {
            _hook = null;
            _items = null;
            _itemsOnPopup = null;

            // Peek leaves the hook on the stack. The hook is captured once here, and Hook returns
            // that same object afterwards.
            if (AddInEntryPointManager.AddInHookStack.Count > 0)
                _hook = AddInEntryPointManager.AddInHookStack.Peek();
        }

        ~MultiItem()
        {
            Dispose(false);
        }

        private void ReleaseItems()
        {
            if (_items != null)
            {
                _items = null;
            }
        }

        #region Overridable Functions
        /// <summary>
        /// Subclasses add Item objects to the given collection here; adding none yields a count of
        /// 0.
        /// </summary>
        protected virtual void OnPopup(ItemCollection items) { }

        protected virtual void OnClick(Item item) { }
        #endregion

        #region Properties & Methods
        protected object Hook
        {
            get
            {
                return _hook;
            }
        }

        /// <summary>
        /// Searches the frozen list first, then the collection still being filled during OnPopup,
        /// and returns -1 when neither exists.
        /// </summary>
        protected int IndexOf(Item item)
        {
            ReadOnlyCollection<Item> items = _items;
            if (items != null)
            {
                return items.IndexOf(item);
            }
            ItemCollection itemsOnPopup = _itemsOnPopup;
            if (itemsOnPopup != null)
            {
                return itemsOnPopup.IndexOf(item);
            }
            return -1;
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Both branches drop the reference to the item list; the finalizer path reaches it through
        /// ReleaseItems.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                if (_items != null)
                {
                    _items = null;
                }
            }
            else
            {
                ReleaseItems();
            }
        }

        public void Dispose()
        {
            // After an explicit Dispose the finalizer is suppressed, so Dispose(false) does not
            // run again later.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Nested Classes
        public partial class Item: IDisposable
        {
            private bool _enabled;
            private bool _checked;
            private bool _beginGroup;
            private string _caption;
            private string _message;
            private System.Drawing.Image _image = null;
            private object _tag;
            private EventHandler<HandledEventArgs> _onClick;
            /// <summary>
            /// Holds a GDI bitmap handle, where IntPtr.Zero means none is held. ReleaseBitmap,
            /// DeleteBitmap and Dispose each pass it to Module1.DeleteObject and then zero it, so a
            /// repeated call does nothing.
            /// </summary>
            private IntPtr _hBitmap = IntPtr.Zero;

            #region Constructor
            /// <summary>
            /// New items start enabled, unchecked, not beginning a group, and with no image.
            /// </summary>
            public Item()
            {
                _hBitmap = IntPtr.Zero;
                this._enabled = true;
                this._checked = false;
                this._beginGroup = false;
                this._image = null;
            }
            #endregion

            #region Destructor
            ~Item()
            {
                Dispose(false);
            }
            #endregion

            #region Private Functions
            private void DeleteBitmap()
            {
                if (_hBitmap != IntPtr.Zero)
                {
                    Module1.DeleteObject(_hBitmap);
                    _hBitmap = IntPtr.Zero;
                }
            }
            #endregion


            #region Properties & Methods
            public bool Enabled
            {
                // MarshalAs U1 marshals the bool as a single byte across interop.
                [return: MarshalAs(UnmanagedType.U1)]
                get
                {
                    return this._enabled;
                }
                [param: MarshalAs(UnmanagedType.U1)]
                set
                {
                    this._enabled = value;
                }
            }

            public bool Checked
            {
                [return: MarshalAs(UnmanagedType.U1)]
                get
                {
                    return this._checked;
                }
                [param: MarshalAs(UnmanagedType.U1)]
                set
                {
                    this._checked = value;
                }
            }

            public bool BeginGroup
            {
                [return: MarshalAs(UnmanagedType.U1)]
                get
                {
                    return this._beginGroup;
                }
                [param: MarshalAs(UnmanagedType.U1)]
                set
                {
                    this._beginGroup = value;
                }
            }

            public string Caption
            {
                get
                {
                    return this._caption;
                }
                set
                {
                    this._caption = value;
                }
            }

            public string Message
            {
                get
                {
                    return this._message;
                }
                set
                {
                    this._message = value;
                }
            }

            public Image Image
            {
                get
                {
                    return this._image;
                }
                set
                {
                    this._image = value;
                }
            }

            public object Tag
            {
                get
                {
                    return this._tag;
                }
                set
                {
                    this._tag = value;
                }
            }
            #endregion

            #region EventHandler
            public event EventHandler<HandledEventArgs> OnClick
            {
                // Synchronized locks on the Item instance, so concurrent adds and removes do not
                // lose handlers. Delegate.Combine and Delegate.Remove each build a new delegate
                // rather than changing the old one.
                [MethodImpl(MethodImplOptions.Synchronized)]
                add
                {
                    this._onClick = (EventHandler<HandledEventArgs>)Delegate.Combine(this._onClick, value);
                }
                [MethodImpl(MethodImplOptions.Synchronized)]
                remove
                {
                    this._onClick = (EventHandler<HandledEventArgs>)Delegate.Remove(this._onClick, value);
                }
            }
            #endregion

            internal void ReleaseBitmap()
            {
                if (_hBitmap != IntPtr.Zero)
                {
                    Module1.DeleteObject(_hBitmap);
                    _hBitmap = IntPtr.Zero;
                }
            }

            internal void FireClick(HandledEventArgs args)
            {
                // The delegate is copied to a local, so a handler removed between the null check
                // and the call cannot cause a null invocation.
                EventHandler<HandledEventArgs> handler = this._onClick;
                if (handler != null)
                    handler(this, args);
            }

            /// <summary>
            /// Both branches free the handle in the same way; the finalizer reaches this method
            /// with false.
            /// </summary>
            protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    if (_hBitmap != IntPtr.Zero)
                    {
                        Module1.DeleteObject(_hBitmap);
                        _hBitmap = IntPtr.Zero;
                    }
                }
                else
                {
                    DeleteBitmap();
                }
            }

            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// The constructor is internal, so subclasses obtain instances only as the argument to
        /// OnPopup.
        /// </summary>
        [DefaultMember("Item")]
        public class ItemCollection: List<Item>
        {
            internal ItemCollection() { }
        }
        #endregion
    }
}
