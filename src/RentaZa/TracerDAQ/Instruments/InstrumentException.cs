using System;

namespace RentaZa.TracerDAQ.Instruments
{
	/// <summary>
	/// Class InstrumentException describes the exception thrown by a Instrument objects.
	/// </summary>
	internal class InstrumentException : Exception
	{

		#region Class Data

		private int m_ErrorType;
		private int m_ErrorCode;
		private ErrorAction m_ErrorAction;

		private string m_ErrorMessage = new string('\0', 256);

		#endregion

		#region Object Constructor

		/// <summary>
		/// Class InstrumentException constructor.
		/// </summary>
		/// <param name="type">The error type</param>
		/// <param name="code">The error code</param>
		/// <param name="message">The error message</param>
		/// <param name="action">The error action</param>
		public InstrumentException(InstrumentErrorCodeType type, int code, string message, ErrorAction action)
		{
			m_ErrorType = (int)type;
			m_ErrorCode = code;
			m_ErrorMessage = message;
			m_ErrorAction = action;
		}

		#endregion

		#region Object Properties or Accessors

		/// <summary>
		/// Property ErrorCode gets the error code.
		/// </summary>
		public int ErrorCode
		{
			get { return m_ErrorCode; }
		}
		/// <summary>
		/// Property ErrorType gets the error type.
		/// </summary>
		public int ErrorType
		{
			get { return m_ErrorType; }
		}
		/// <summary>
		/// Property ErrorMessage gets the error message.
		/// </summary>
		public string ErrorMessage
		{
			get { return m_ErrorMessage; }
		}
		/// <summary>
		/// Property ErrorAction gets the error action.
		/// </summary>
		public ErrorAction ErrorAction
		{
			get { return m_ErrorAction; }
		}

		#endregion
	}

}
