using System;
using System.Windows.Forms;
using System.Drawing;


namespace TracerDAQ.Applications
{
    public class AlarmGridViewBase : DataGridView
    {

        #region constructor
        public AlarmGridViewBase()
        {
            // Showing the scrollbar and re-showing it whenever it hides keeps the grid width
            // stable as rows are added or removed.
            this.VerticalScrollBar.Visible = true;
            this.VerticalScrollBar.VisibleChanged += new EventHandler(this.VerticalScrollBarVisibleChanged);
            this.MultiSelect = false;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        }
        #endregion


        #region events
        //keeps the vertical scrollbar shown on the right side of the grid whenever it would be hidden
        private void VerticalScrollBarVisibleChanged(object sender, EventArgs e)
        {
            if (!this.VerticalScrollBar.Visible)
            {
                // yOffset is computed but the new position uses xOffset for both the right inset
                // and the top.
                int yOffset = SystemInformation.CaptionHeight;
                int xOffset = SystemInformation.BorderSize.Width;
                this.VerticalScrollBar.Location = new Point(this.ClientRectangle.Width - this.VerticalScrollBar.Width - xOffset, xOffset);
                this.VerticalScrollBar.Size = new Size(this.VerticalScrollBar.Width, this.ClientRectangle.Height - xOffset);
                this.VerticalScrollBar.Show();
            }
        }
        #endregion


        #region helper funtions
        //if an arrow key, delete or backspace was pressed/
        protected bool IsNavigationKey(Keys key)
        {
            // Callers pass either full key data or a bare key code; keys combined with modifiers
            // do not match here.
            if ((key == Keys.Down) || (key == Keys.Up) || (key == Keys.Left) || (key == Keys.Right) || (key == Keys.Next) || (key == Keys.Prior) || (key == Keys.Home) || (key == Keys.End) || (key == Keys.Escape) || (key == Keys.Delete) || (key == Keys.Escape) || (key == Keys.Back))
            {
                return true;
            }
            return false;
        }

        //returns if a valid numerical keys for the textBox was pressed.
        protected virtual bool IsValidKey(Keys key)
        {
            // Allows digits, keypad digits, minus signs, decimal points and Backspace; every other
            // key is rejected.
            if (((key < Keys.D0) || (key > Keys.D9)) && ((key < Keys.NumPad0) || (key > Keys.NumPad9)) && 
                (key != Keys.Decimal) && (key != Keys.Subtract) && (key != Keys.OemMinus) && (key != Keys.OemPeriod) && (key != Keys.Back))
            {
                return false;
            }
            return true;
        }

        //when the enter key is pressed, depending on where we are in the table, we move the selector down or move to the right
        protected bool HandleEnterKey(Keys key)
        {
            // Enter moves right within a row, down at the last column, and up at the last cell of
            // the last row.
            if (((this.CurrentCell.ColumnIndex) == (Columns.Count -1)))
            {
                if (CurrentCell.RowIndex == Rows.Count - 1)
                {
                    return ProcessUpKey(key);
                }
                return ProcessDownKey(key);
            }
            return ProcessRightKey(key);
        }
        #endregion
    }
}
