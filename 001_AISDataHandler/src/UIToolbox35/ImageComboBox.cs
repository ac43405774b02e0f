using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
namespace UIToolbox35
{
    /// <summary>ComboBox that draws an image beside each item.</summary>
    public class ImageComboBox : ComboBox
    {
        private ImageList imageList;

        /// <summary>Gets/sets the ImageList used to provide the images for the collection items.</summary>
        public ImageList ImageList
        {
            get { return imageList; }
            set { imageList = value; }
        }

        // Used to show Tooltips as a result of the ComboBox being chopped off in sizing.
        private ToolTip m_pToolTip = new System.Windows.Forms.ToolTip();

        /// <summary>Initializes a new instance of the ImageComboBox.</summary>
        public ImageComboBox()
        {
            // OwnerDrawFixed is what makes the control call OnDrawItem for each item.
            this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        }

        protected override void OnMouseHover(EventArgs e)
        {
            // Shows the selected item's full text, for when the box is too narrow to display it.
            if (this.SelectedIndex >= 0)
                m_pToolTip.Show(this.Items[this.SelectedIndex].ToString(), this);
            base.OnMouseHover(e);
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            m_pToolTip.Hide(this);
            base.OnMouseLeave(e);
        }
        protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs ea)
        {
            ea.DrawBackground();
            ea.DrawFocusRectangle();
            ImageComboBoxItem currItem;
            // ImageList must be set before any item is drawn; it is read here, outside the try.
            Size imgSize = imageList.ImageSize;
            Rectangle bounds = ea.Bounds;
            // One brush for this draw, disposed once the item is drawn.
            SolidBrush pBrush = new SolidBrush(ea.ForeColor);

            try //Somtimes the ImageComboBoxItems are not created.
            {
                // Items that aren't ImageComboBoxItem, such as plain strings, fail this cast and
                // are drawn as text by the catch; index -1 draws the control's Text instead.
                currItem = (ImageComboBoxItem)Items[ea.Index];

                if (currItem.ImageIndex != -1)  // only draw the image if we were asked to
                {
                    imageList.Draw(ea.Graphics, bounds.Left, bounds.Top, currItem.ImageIndex);

                    // Text starts 2 pixels past the image, e.g. at 18 for a 16-pixel-wide image.
                    ea.Graphics.DrawString(currItem.Text, ea.Font,
                        pBrush,
                        bounds.Left + imgSize.Width + 2, bounds.Top);
                }
                else          // otherwise draw the item text as usual
                {
                    ea.Graphics.DrawString(currItem.Text, ea.Font,
                        pBrush, bounds.Left, bounds.Top);
                }
            }
            catch
            {
                if (ea.Index != -1)// otherwise draw the item text as usual
                    ea.Graphics.DrawString(this.Items[ea.Index].ToString(), ea.Font,
                        pBrush, bounds.Left, bounds.Top);
                else
                    ea.Graphics.DrawString(this.Text, ea.Font,
                        pBrush, bounds.Left, bounds.Top);
            }
            pBrush.Dispose();
            base.OnDrawItem(ea);
        }
    }

    /// <summary>Class that represents the ComboBox items.</summary>
    public class ImageComboBoxItem
    {
        private string _text;
        private int _imageIndex;

        /// <summary>Gets/sets the text to be displayed in the item.</summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>Gets/sets the index of the image to be displayed in the item.</summary>
        public int ImageIndex
        {
            get { return _imageIndex; }
            set { _imageIndex = value; }
        }

        /// <summary>Initiializes a new instance of ImageComboBoxItem.</summary>
        public ImageComboBoxItem() : this("") { }

        /// <summary>Initiializes a new instance of ImageComboBoxItem.</summary>
        public ImageComboBoxItem(string text) : this(text, -1) { }

        /// <summary>Initiializes a new instance of ImageComboBoxItem.</summary>
        public ImageComboBoxItem(string text, int imageIndex)
        {
            _text = text;
            _imageIndex = imageIndex;
        }

        /// <summary>Returns the Text field to convert instances to the string seen in the combo box.</summary>
        public override string ToString()
        {
            // Returning the text lets the combo box and the hover tooltip show it.
            return _text;
        }
    }

}
