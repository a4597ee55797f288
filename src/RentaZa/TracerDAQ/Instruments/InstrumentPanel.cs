/*
 * Panel that lets an enclosing Instrument handle key messages first and keeps arrow keys from
 * counting as preprocessed, so they reach normal dispatch.
 */
namespace RentaZa.TracerDAQ.Instruments
{
	using System.Windows.Forms;

    public class InstrumentPanel : Panel
    {
		/// <summary>
		/// When the parent is an Instrument, its ProcessKeyMessage decides first, and standard
		/// handling runs only if it returns false.
		/// </summary>
		protected override bool ProcessKeyMessage(ref Message m)
		{
			if ((this.Parent != null) && this.Parent is Instrument)
			{
				bool keyResult = false;
				Instrument instrument = this.Parent as Instrument;

				keyResult = instrument.ProcessKeyMessage(ref m);

				if (!keyResult)
				{
					return base.ProcessKeyMessage(ref m);
				}
				else
				{
					return keyResult;
				}
			}
			else
			{
				return base.ProcessKeyMessage(ref m);
			}
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
		}

		/// <summary>
		/// base.PreProcessMessage always runs, but when WParam is 37 to 40 its result is discarded
		/// and false is returned. The WParam test applies to whatever message arrives, not only key
		/// messages.
		/// </summary>
		public override bool PreProcessMessage(ref Message msg)
		{
			bool preProcessMessage = base.PreProcessMessage(ref msg);

			System.IntPtr key = msg.WParam;
			{
				if (key.ToInt32() >= 37 && key.ToInt32() <= 40) // arrow keys
				{
					return false;
				}
			}
			
			return preProcessMessage;
		}
    }
}
