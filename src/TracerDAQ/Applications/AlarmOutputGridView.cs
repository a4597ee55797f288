using System.Windows.Forms;
using System.Linq;

namespace TracerDAQ.Applications
{
	///<summary>
	///<para>Alarm output DataGridView subclass.</para>
	///<para></para>
	///</summary>
    public class AlarmOutputGridView : AlarmGridViewBase
    {
        #region constLiterals
        //columns
        public const string AlarmOutputNumberColumnName = "AlarmOutputNumberColumn";
        public const string DaqDeviceColumnName = "DaqDeviceColumn";
        public const string ChannelTypeColumnName = "ChannelTypeColumn";
        public const string NormalLevelColumnName = "NormalLevelColumn";
        public const string WarningLevelColumnName = "WarningLevelColumn";
        public const string AlarmLevelColumnName = "AlarmLevelColumn";
        #endregion

        private int m_numberOfAlarms;

        #region constructors
        public AlarmOutputGridView()
        {
		}
		#endregion
		
		#region helper functions
		/// <summary>
		/// Processes the given dialog key.
		/// </summary>
        /// <param name='keyData'>
        /// The key to process.
        /// </param>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            System.Windows.Forms.Keys key = keyData & Keys.KeyCode;

            //we need to disable certain operations while editing 
            //enter key moves us one cell right or one row down and back to the first column
            //if we are at the last column and row
            if (IsNavigationKey(keyData))
            {
                return base.ProcessDialogKey(keyData);
            }
            if (key == Keys.Return)
            {
                // Unlike the input grid, the masked key code is passed here, so modifiers do not
                // reach the move helpers.
                return HandleEnterKey(key);
            }

            //these columns are numeric textBoxes, so they have a special check to prevent the user from other key presses
            if (CurrentCell.OwningColumn.Name == NormalLevelColumnName || CurrentCell.OwningColumn.Name == WarningLevelColumnName || 
                CurrentCell.OwningColumn.Name == AlarmLevelColumnName)
            {
                if (!IsValidKey(key))
                {
                    return true;
                }
            }
            //but we need still need the default operations to occur
            return base.ProcessDialogKey(keyData);
        }

        //process certain keys
        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            //we need to disable certain operations while editing 
            //enter key moves us one cell right or one row down and back to the first column
            //if we are at the last column and row
            if (IsNavigationKey(e.KeyCode))
            {
                return base.ProcessDataGridViewKey(e);
            }
            if (e.KeyCode == Keys.Return)
            {
                return HandleEnterKey(e.KeyData);
            }

            //these columns are numeric textBoxes, so they have a special check to prevent the user from other key presses
            if (CurrentCell.OwningColumn.Name == NormalLevelColumnName || CurrentCell.OwningColumn.Name == WarningLevelColumnName ||
                 CurrentCell.OwningColumn.Name == AlarmLevelColumnName)
            {
                // Full key data is checked, so digits held with Shift or Ctrl are swallowed in the
                // level columns.
                if (!IsValidKey(e.KeyData))
                {
                    return true;
                }
            }
            //but we need still need the default operations to occur
            return base.ProcessDataGridViewKey(e);
        }
        #endregion


        #region properties
        public int NumberOfAlarms
        {
            get
            {
                return m_numberOfAlarms;
            }
            set
            {
                m_numberOfAlarms = value;
            }
        }

        #endregion
    }
}
