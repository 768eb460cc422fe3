/*
 * Builds a phone keypad as a user control: one button per entry of a fixed key table, placed in a
 * grid whenever the control is resized. A click becomes a KeyPressed or Clear event. Buttons are
 * added in table order, so a button's index in Controls decides its grid cell, and its text
 * decides which event fires.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VVM.Controls
{
    public class KeyPressedEventArgs : EventArgs
    {
        public KeyPressedEventArgs(string key)
        {
            Key = key;
        }

        /// <summary>
        /// The digit pressed.
        /// </summary>
        public string Key { get; private set; }
    }

    /// <summary>
    /// A phone keypad: the digit keys raise KeyPressed, the clear key raises Clear.
    /// </summary>
    public class KeyPad : UserControl
    {
        private const string ClearKey = "C";
        /// <summary>
        /// The order sets the layout: index i goes to column i % 3 and row i / 3. So "C", at index
        /// 9, lands bottom-left, "0" lands bottom-middle, and the bottom-right cell stays empty.
        /// </summary>
        private static readonly string[] _keys = { "1", "2", "3", "4", "5", "6", "7", "8", "9", ClearKey, "0" };

        public event EventHandler<EventArgs> Clear;
        public event EventHandler<KeyPressedEventArgs> KeyPressed;

        public KeyPad()
        {
            foreach (string key in _keys)
            {
                Button button = new Button();
                button.Text = key;
                button.Click += new EventHandler(Key_Click);
                Controls.Add(button);
            }
        }

        /// <summary>
        /// Lays the keys out in four rows of three.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            int width = Width / 3;
            int height = Height / 4;
            // Every child is placed by its index, so a control added after the eleven keys would
            // be put in further cells of the grid.
            for (int i = 0; i < Controls.Count; i++)
                Controls[i].Bounds = new Rectangle(i % 3 * width, i / 3 * height, width, height);
        }

        private void Key_Click(object sender, EventArgs e)
        {
            string key = ((Button)sender).Text;
            // The clicked button's own text is the key, so "C" raises only Clear, never
            // KeyPressed.
            if (key == ClearKey)
            {
                if (Clear != null)
                    Clear(this, EventArgs.Empty);
            }
            else if (KeyPressed != null)
                KeyPressed(this, new KeyPressedEventArgs(key));
        }
    }
}
