using System;

namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>Represents an instance of a memo.</summary>
    /// <seealso cref="Memo(System.Int32,System.String,System.String)"/>
    /// <seealso cref="Memo(System.Int32,RentaZa.TracerDAQ.Instruments.MemoType,System.DateTime)"/>    
    /// <seealso cref="Memo(System.Int32,RentaZa.TracerDAQ.Instruments.MemoType,System.DateTime,System.String,System.String)"/>        
    public class Memo
    {
        /// <summary>
        /// Scan position at which the memo was recorded.
        /// </summary>
        internal int scanCount = 0;
        internal MemoType memoType = MemoType.User;
        internal DateTime dateTime = DateTime.MinValue;
        internal string label = "";
        internal string comment = "";

        /// <summary>Constructs and initializes a memo.</summary>
        /// <param name="scanCount">Scan count.</param>
        /// <param name="label">Label.</param>
        /// <param name="comment">Comment.</param>
        public Memo(int scanCount, string label, string comment)
        {
            this.scanCount = scanCount;
            this.label = label;
            this.comment = comment;
        }

        /// <summary>Constructs and initializes a memo.</summary>
        /// <param name="scanCount">Scan count</param>
        /// <param name="memoType">Memo type.</param>
        /// <param name="dateTime">Date and time.</param>
        public Memo(int scanCount, MemoType memoType, DateTime dateTime)
        {
            this.scanCount = scanCount;
            this.memoType = memoType;
            this.dateTime = dateTime;

            switch (memoType)
            {
                case MemoType.DaqStart:
                    label = "DAQ Start";
                    break;

                case MemoType.DaqPause:
                    label = "DAQ Pause";
                    break;

                case MemoType.DaqResume:
                    label = "DAQ Resume";
                    break;

                case MemoType.DaqArm:
                    label = "DAQ Arm";
                    break;

                case MemoType.DaqError:
                    label = "DAQ Error";
                    break;

                case MemoType.DaqStop:
                    label = "DAQ Stop";
                    break;

                case MemoType.DaqTrig:
                    label = "DAQ Trig";
                    break;

                case MemoType.DaqTimeout:
                    label = "DAQ Timeout";
                    break;

                case MemoType.LogStart:
                    label = "LOG Start";
                    break;

                case MemoType.LogStop:
                    label = "LOG Stop";
                    break;
            }

            // System memos never carry a comment.
            comment = String.Empty;
        }

        /// <summary>Constructor overload.</summary>
        /// <param name="scanCount">Scan count.</param>
        /// <param name="label">Label.</param>
        /// <param name="memoType">Memo type.</param>
        /// <param name="comment">Comment.</param>
        /// <param name="dateTime">Date and time.</param>
        /// <remarks>
        /// The constructor recreates a memo from a memo file.
        /// </remarks>
        public Memo(int scanCount, MemoType memoType, DateTime dateTime, string label, string comment)
        {
            this.scanCount = scanCount;
            this.memoType = memoType;
            this.dateTime = dateTime;
            this.label = label;
            this.comment = comment;
        }
    }

    /// <summary>
    /// Holds one annotation: ticks, memo type and label.
    /// </summary>
    public class FileAnnotations
    {
        internal long Ticks;
        internal MemoType MemoType;
        internal string Label;
    }
}
