using System.Windows.Forms;
using System.Linq;

namespace TracerDAQ.Applications
{
	///<summary>
	///<para>Alarm input DataGridView subclass.</para>
	///<para></para>
	///</summary>
    public class AlarmInputGridView : AlarmGridViewBase
    {
        #region constLiterals
        //columns
        public const string NumberColumnName = "NumberColumn";
        public const string SourceColumnName = "SourceColumn";
        public const string ConditionColumnName = "ConditionColumn";
        public const string AlarmRangeColumnName = "AlarmRangeColumn";
        public const string AlarmLevelColumnName = "AlarmLevelColumn";
        public const string WarningLevelColumnName = "WarningColumn";
        public const string DurationColumnName = "DurationColumn";
        public const string NotificationColumnName = "NotificationColumn";
        public const string ColorSelectColumnName = "ColorSelectColumn";
        public const string AlarmColorColumnName = "AlarmColorColumn";
        #endregion


        #region constructors
        public AlarmInputGridView()
        {
		}
		#endregion
		
		
		#region public methods
		/// <summary>
		/// Paints the given cell.
		/// </summary>
		/// <param name='e'>
		/// Used by event handler or raising events.
		/// </param>
		protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
		{
			base.OnCellPainting (e);
		}
		#endregion
		
		
		#region event handles
		/// <summary>
		/// Handles a change of a cell value.
		/// </summary>
		protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
		{
			base.OnCellValueChanged(e);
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
            // Modifier bits are stripped so the Return and valid-key checks test only the key
            // code.
            System.Windows.Forms.Keys key = keyData & Keys.KeyCode;
            
            //we need to disable certain operations while editing 
            //enter key moves us one cell right or one row down and back to the first column
            //if we are at the last column and row
            if (IsNavigationKey(keyData))
            {
                return base.ProcessDialogKey(keyData);
            }
            // Enter is taken over before the column check so it never reaches the default grid
            // handling.
            if (key == Keys.Return)
            {
                return HandleEnterKey(keyData);
            }
            //these columns are numeric textBoxes, so they have a special check to prevent the user from other key presses
            if (CurrentCell.OwningColumn.Name == AlarmLevelColumnName || CurrentCell.OwningColumn.Name == WarningLevelColumnName ||
                 CurrentCell.OwningColumn.Name == DurationColumnName)
            {
                if (!IsValidKey(key))
                {
                    return true;
                }
            }
            //but we need still need the default operations to occur
            return base.ProcessDialogKey(keyData);
        }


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
            if (CurrentCell.OwningColumn.Name == AlarmLevelColumnName || CurrentCell.OwningColumn.Name == WarningLevelColumnName ||
                 CurrentCell.OwningColumn.Name == DurationColumnName)
            {
                // KeyData keeps modifier bits, so a shifted digit fails IsValidKey and is blocked
                // in these columns.
                if (!IsValidKey(e.KeyData))
                {
                    return true;
                }
            }
            //but we need still need the default operations to occur
            return base.ProcessDataGridViewKey(e);
        }

        /// <summary>
        /// Only Duration rejects minus; the alarm and warning level columns still accept negative
        /// values.
        /// </summary>
        protected override bool IsValidKey(Keys key)
        {
            //we have an additional check for DurationColumn because that column can't accept a negative sign
            if (key == Keys.Subtract || key == Keys.OemMinus)
            {
                // Applies to both minus keys, from the keypad and from the main keyboard.
                if (CurrentCell.OwningColumn.Name == DurationColumnName)
                {
                    return false;
                }
            }
            return base.IsValidKey(key);
        }
        #endregion
    }
}
