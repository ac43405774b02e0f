using System;
using System.Drawing;

namespace ESRI.ArcGIS.Desktop.AddIns
{
    public abstract partial class MultiItem
    {
        public partial class Item
        {
            /// <summary>
            /// Makes the GDI bitmap of Image once and keeps it until ReleaseBitmap; 0 without an image.
            /// </summary>
            internal int GetHBitmap()
            {
                if (_hBitmap == IntPtr.Zero && _image != null)
                {
                    using (Bitmap pBitmap = new Bitmap(_image))
                    {
                        _hBitmap = pBitmap.GetHbitmap();
                    }
                }
                return _hBitmap.ToInt32();
            }
        }
    }
}
